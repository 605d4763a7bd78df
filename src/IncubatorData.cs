/*
 * An incubator asset with a multiplier on each egg's hatching time, and two first-use dialog steps
 * shown once while isFirst is set.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Building/IncubatorData", fileName = "IncubatorData")]
public class IncubatorData : ShopBuildingData
{
    public float SpeedMultiple;
    [Header(" Dialogs")]
    public string StartText;
    public Sprite StartSprite;
    public string StartText2;
    public Sprite StartSprite2;
    public bool isFirst;

}
