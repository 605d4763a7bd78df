/*
 * Base class for placed buildings: it accepts one item, only while its slot is empty and only when
 * the item's data Type equals the building data's AddType.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buildings : MonoBehaviour
{
    public ShopBuildingData buildingData;
    public Colections colectionData;

    public virtual bool ColectChooseItem(Colections _colectionData)
    {
        if (colectionData == null && _colectionData != null)
        {
            if (_colectionData.data.Type == buildingData.AddType)
            {
                colectionData = _colectionData;
                return true;
            }
        }
        return false;
    }
}
