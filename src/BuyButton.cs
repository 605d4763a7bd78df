/*
 * Shows a shop entry's localized description from buildingData.InitializeInfo, rebuilt on enable
 * and on every language switch, and sets the cost label once in Start.
 */
using UnityEngine;
using TMPro;
public class BuyButton : MonoBehaviour
{
    [SerializeField] private TMP_Text text;
    [SerializeField] private TMP_Text ButText;
    [SerializeField] private ShopBuildingData buildingData;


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
    private void Localize()
    {
        lang = LangModel.Language;
        text.text = buildingData.InitializeInfo(lang);
    }
    private void Start()
    {
        ButText.text = $"{buildingData.Cost}";
    }
}
