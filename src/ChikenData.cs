/*
 * A chicken asset that holds the egg-laying chance, food and water use per cycle (Gluttony),
 * health, and the prefabs for the bird and its egg. Its info text adds the chicken type in the
 * chosen language.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Colections/ChikenData", fileName = "ChikenData")]
public class ChikenData : ColectionData
{
    public float EggChance;
    public string ChikenType;
    public string engChikenType;
    public int MaxHP;
    public float Gluttony;
    public GameObject Chiken;
    public GameObject Egg;
    public EggData eggData;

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
