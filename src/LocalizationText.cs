/*
 * Sets a TMP_Text to the text of the LocalizationTable entry matching _localizationKey in the
 * current language, on enable and whenever the language changes.
 */
using System;
using System.Linq;
using UnityEngine;
using TMPro;

public class LocalizationText : MonoBehaviour
{
    [SerializeField] private LocalizationTable _localizationTable;
    public string _localizationKey;
    [SerializeField] private TMP_Text _text;

    private void OnEnable()
    {
        Localize();
        LangModel.LanguageChanged += Localize;
    }
    private void OnDisable()
    {
        LangModel.LanguageChanged -= Localize;
    }
    public void Localize()
    {
        if (_localizationTable == null || _text == null) return;

        // First throws InvalidOperationException when no entry has the key, so every key in use
        // must exist in the table.
        var unit = _localizationTable.table.First(_unit => _unit.key == _localizationKey);

        _text.text = LangModel.Language switch
        {
            LangModel.Lang.EN => unit.en,
            LangModel.Lang.RU => unit.ru,
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
