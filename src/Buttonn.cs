/*
 * A sell point. When an object tagged Player enters its trigger, every Egg in the inventory is
 * sold for its EggCost and removed, and a linked object is hidden. The first sale also plays a
 * two-step dialog, and the second text appears when the first dialog is closed.
 */
using UnityEngine;

public class Buttonn : MonoBehaviour
{
    [SerializeField] private Inventory Inventory;
    [Header(" Dialogs")]
    public string StartText;
    public Sprite StartSprite;
    public string StartText2;
    public Sprite StartSprite2;
    public bool isFirst;

    [SerializeField] private GameObject GameObject;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Sell();
            GameObject.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // There is no tag check here, so any collider that leaves the trigger shows the object
        // again.
        GameObject.SetActive(true);
    }

    void DisplayNext()
    {
        // The handler removes itself, so the second text is shown only once.
        DialogManager.disabeDialogEvent -= DisplayNext;
        DialogManager.displayDialogEvent?.Invoke(StartText2, StartSprite2);
    }

    private void Sell()
    {
        if (isFirst)
        {
            DialogManager.displayDialogEvent?.Invoke(StartText, StartSprite);
            DialogManager.disabeDialogEvent += DisplayNext;
            isFirst = false;
        }
        
        Colections[] colections = Inventory.Colections;
        for (int i = 0; i < colections.Length; i++)
        {
            if (colections[i] is Egg egg)
            {
                Money.money += egg.EggCost;
                Inventory.DeleteID(i);
            }
        }
    }
}
