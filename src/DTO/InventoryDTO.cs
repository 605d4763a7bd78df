/*
 * Serializable inventory records: a ten-slot array of items, each with type, level and position;
 * EggDTO extends the item with dirt, integrity, weight and cost fields.
 */
using System;
using UnityEngine;

namespace DTO
{
    [Serializable]
    public class InventoryDTO
    {
        public ColectionsDTO[] inventory = new ColectionsDTO[10];
    }

    [Serializable]
    public class ColectionsDTO
    {
        public int Type;
        public int Lvl;
        public float x, y, z;
    }

    [Serializable]
    public class EggDTO : ColectionsDTO
    {
        public bool isDirty;
        public bool isIntegrity;
        public int Weight;
        public int EggCost;
    }
}
