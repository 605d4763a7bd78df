/*
 * A food asset with a laying-chance bonus that a coop takes on when fed, and a volume added to the
 * coop's food store. Its info text shows the volume.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Colections/FoodData", fileName = "FoodData")]
public class FoodData : ColectionData
{
    public int ChanceBonus;
    public float volume;

    public override string InitializeInfo(LangModel.Lang lang)
    {
        if (lang == LangModel.Lang.RU)
        {
            return $"{Name}\nОбъём: {volume}";
        }
        else
        {
            return $"{engName}\nVolume: {volume}";
        }
    }
}
