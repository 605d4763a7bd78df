/*
 * The base asset for every collectible item: names in two languages, price, icon, type tag, prefab
 * and level. Subclasses extend its info text.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Colections/ColectionData", fileName = "ColectionData")]
public class ColectionData : ScriptableObject
{
    public string Name;

    public string engName;

    public int Cost;

    public Sprite image;

    public string Type;

    public GameObject Prefab;

    public Colections colections;

    public int TypeObj;

    public int Lvl;

    /// <summary>
    /// Every language other than RU falls back to the English name.
    /// </summary>
    public virtual string InitializeInfo(LangModel.Lang lang)
    {
        if (lang == LangModel.Lang.RU)
        {
            return Name + "\n";
        }
        else
        {
            return engName + "\n";
        }
    }
}
