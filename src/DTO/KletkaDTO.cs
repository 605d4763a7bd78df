/*
 * Serializable cage record: chickens stored as plain item records, plus type, level, food and
 * water volumes, food bonus, position, and umbrella and blanket flags.
 */
using System;
using UnityEngine;

namespace DTO
{
    [Serializable]
    public class KletkaDTO
    {
        public ColectionsDTO[] Chikens;
        public int Type;
        public int Lvl;
        public float CurFoodVol;
        public int FoodBonus;
        public float CurWaterVol;
        public float x, y, z;
        public bool UmbrellaActive;
        public bool BlanketActive;
    }
}
