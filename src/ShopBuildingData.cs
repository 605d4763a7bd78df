using UnityEngine;

/// <summary>
/// Shop and upgrade data of one building level; NextData is the next level, null at the last one.
/// </summary>
[CreateAssetMenu(menuName = "Building/ShopBuildingData", fileName = "ShopBuildingData")]
public class ShopBuildingData : ScriptableObject
{
    public string Name;
    public string engName;
    public int Cost;
    public int TimeConstruction;
    public int Type;
    public int Lvl;
    public string AddType;
    public int UpgradeCost;
    public ShopBuildingData NextData;
    public GameObject PrefabBuilding;

    /// <summary>
    /// RU gives Name; any other language gives engName.
    /// </summary>
    public virtual string InitializeInfo(LangModel.Lang lang)
    {
        if (lang == LangModel.Lang.RU)
        {
            return $"{Name}\n\nЦена: {Cost}\nВремя строительства: {TimeConstruction}";
        }
        else
        {
            return $"{engName}\n\nCost: {Cost}\nTime Construction: {TimeConstruction}";
        }
    }
}
