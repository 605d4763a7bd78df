/*
 * Asset made from Unity's Create menu that bundles arrays of game objects, collection data and
 * shop building data.
 */
using UnityEngine;

namespace DTO
{
    [CreateAssetMenu(fileName = "GameObjArray")]
    public class GameObjArray : ScriptableObject
    {
        public GameObject[] Objects;
        public ColectionData[] AllColDate;
        public ShopBuildingData[] AllBuildData;
    }
}
