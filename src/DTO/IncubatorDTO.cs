/*
 * Serializable incubator record holding its egg, position, type, level, hatching flag, and timer
 * and durection values.
 */
using System;

namespace DTO
{
    [Serializable]
    public class IncubatorDTO
    {
        public EggDTO EggDTO;
        public float x;
        public float y;
        public float z;
        public bool isHatching;
        public int Type;
        public int Lvl;
        
        public float timer, durection;
    }
}
