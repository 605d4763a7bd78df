/*
 * Shows dialog tips raised through the static displayDialogEvent, which carries a localization key
 * and a sprite, and closes them through disabeDialogEvent. The instance subscribes while enabled
 * and feeds its Animator "state" parameter a running count of open tips.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogManager : MonoBehaviour
{
    [SerializeField] private LocalizationText messageText;
    [SerializeField] private Image Image;

    private Animator anim;

    [Header(" Dialogs")]
    [SerializeField] private string StartText;
    [SerializeField] private Sprite StartSprite;
    
    public static System.Action<string, Sprite> displayDialogEvent;
    public static System.Action disabeDialogEvent;

    private bool Active;
    private int clickCount = 0;
    private int activeTips;
    private void Start()
    {
        anim = GetComponent<Animator>();
        // OnEnable runs before Start, so this invoke already reaches displayTip. anim is assigned
        // first because displayTip uses it.
        displayDialogEvent.Invoke(StartText, StartSprite);
    }
    private void Update()
    {
        if (Active)
        {
            if (Input.GetMouseButtonDown(0))
            {
                clickCount++;
                // While a tip is active, every second left click closes it and resets the count.
                if (clickCount == 2)
                {
                    disabeDialogEvent.Invoke();
                    clickCount = 0;
                }
            }
        }
        
    }
    private void OnEnable()
    {
        displayDialogEvent += displayTip;
        disabeDialogEvent += disableTip;
    }
    private void OnDisable()
    {
        displayDialogEvent -= displayTip;
        disabeDialogEvent -= disableTip;
    }
    private void displayTip(string message, Sprite image)
    {
        messageText._localizationKey = message;
        messageText.Localize();
        Image.sprite = image;
        Active = true;
        // The counter goes up here and down in disableTip, so one open tip sets state 1 and
        // closing it returns state to 0.
        anim.SetInteger("state", ++activeTips);
    }
    private void disableTip()
    {
        Active = false;
        anim.SetInteger("state", --activeTips);
    }
    public void Change()
    {
        LangModel.ChangeLanguage();
    }
}
