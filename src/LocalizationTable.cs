/*
 * Editor-created asset holding an array of keyed entries, each with Russian and English text,
 * which LocalizationText searches by key.
 */
using UnityEngine;

[CreateAssetMenu
    (
        fileName = "LocalizationTable",
        menuName = "Localization/LocalizationTable",
        order = 51
    )
]
public class LocalizationTable : ScriptableObject
{
   [System.Serializable]
   public class LocalizationUnit
   {
      public string key;
      [Multiline]
      public string ru;
      [Multiline]
      public string en;
   }

   public LocalizationUnit[] table;
}
