/*
 * A coop asset with water and food capacity, the number of chicken slots, a flat laying bonus, and
 * three dialog texts. isFirst guards the first two texts and isEggFirst guards the third. Its info
 * text lists the name, cost, build time and both capacities in the chosen language.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Building/kletka", fileName = "kletka")]
public class KletkaData : ShopBuildingData
{
    public int maxWaterVolume;
    public int maxFoodVolume;
    public int maxChikenCount;
    public int KletkaBonus;
    [Header(" Dialogs")]
    public string StartText;
    public Sprite StartSprite;
    public string StartText2;
    public Sprite StartSprite2;
    public string StartText3;
    public Sprite StartSprite3;
    /// <summary>
    /// Kletka clears these flags on the asset itself, so every coop built from this asset sees the
    /// change.
    /// </summary>
    public bool isFirst;
    public bool isEggFirst;

    public override string InitializeInfo(LangModel.Lang lang)
    {
        if (lang == LangModel.Lang.RU)
        {
            return $"{Name}\n\nЦена: {Cost}\nВремя строительства: {TimeConstruction}" +
                   $"\nВместимость воды: {maxWaterVolume}л\nВместимость еды{maxFoodVolume}";
        }
        else
        {
            return $"{engName}\n\nCost: {Cost}\nTime Construction: {TimeConstruction}" +
                   $"\nWater capacity: {maxWaterVolume}л\nFood capacity{maxFoodVolume}";
        }
    }
} 
