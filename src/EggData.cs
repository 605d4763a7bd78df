/*
 * An egg asset with the hatching time, the chicken it hatches into, and a type number that
 * Egg.RandomizeData uses to choose the weight and quality ranges.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Colections/EggData", fileName = "EggData")]
public class EggData : ColectionData
{
    public int SecForHatching;
    public string ChikenType;
    public string engChikenType;

    public int type;

    public GameObject Chiken;

    public override string InitializeInfo(LangModel.Lang lang)
    {
        if (lang == LangModel.Lang.RU)
        {
            return Name + "\n" + ChikenType;
        }
        else
        {
            return engName + "\n" + engChikenType;
        }
    } 
}
