/*
 * Shows a ColectionData entry's localized description and cost. Buy spends Money.money to create a
 * copy of the entry's Colections prefab and place it in the scene's Inventory.
 */
using UnityEngine;
using TMPro;
public class ColectShop : MonoBehaviour
{
    [SerializeField] private ColectionData colectionData;

    private Inventory inventory;
    
    [SerializeField] private TMP_Text text;
    [SerializeField] private TMP_Text ButText;

    private LangModel.Lang lang;
    private void OnEnable()
    {
        Localize();
        LangModel.LanguageChanged += Localize;
    }
    private void OnDisable()
    {
        LangModel.LanguageChanged -= Localize;
    }

    private void Awake()
    {
        // An Inventory must already exist in the scene when this object wakes.
        inventory = FindFirstObjectByType<Inventory>();
    }
    private void Start()
    {
        ButText.text = $"{colectionData.Cost}";
    }
    private void Localize()
    {
        lang = LangModel.Language;
        text.text = colectionData.InitializeInfo(lang);
    }
    public void Buy()
    {
        if (Money.money >= colectionData.Cost)
        {
            GameObject obj = Instantiate(colectionData.colections.gameObject, new Vector3(0, -20, 0), Quaternion.identity);
            // Money is deducted only when AddData accepts the item. Otherwise the new instance is
            // destroyed and the balance stays the same.
            if (inventory.AddData(obj.GetComponent<Colections>()))
                Money.money -= colectionData.Cost;
            else
            {
                Destroy(obj);
            }
        }
    }
}
