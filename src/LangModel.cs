/*
 * Holds the current language, EN or RU, and a static event. ChangeLanguage toggles between the two
 * values and then notifies subscribers.
 */
using UnityEngine;
using System;
public static class LangModel
{
    public enum Lang { EN, RU }
    
    public static Lang Language = Lang.EN;
    public static Action LanguageChanged;

    public static void ChangeLanguage()
    {
        Language = Language switch
        {
            Lang.EN => Lang.RU,
            Lang.RU => Lang.EN,
            _ => throw new ArgumentOutOfRangeException()
        };
        LanguageChanged?.Invoke();
    }
}
