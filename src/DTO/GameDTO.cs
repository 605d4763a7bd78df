/*
 * Serializable save record; a new instance starts with 350 money at position (-40, 1, 0), plus
 * cage and incubator arrays.
 */
using System;

namespace DTO
{
    [Serializable]
    public class GameDTO
    {
        public string Date;
        public int money = 350;
        public string texture;
        public float x = -40f, y = 1f, z = 0f;
        
        public KletkaDTO[] KletkaDTOs;
        public IncubatorDTO[] IncubatorDTOs;
    }
}
