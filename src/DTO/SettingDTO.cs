/*
 * Serializable settings record: resolution and fullscreen choices as ints, a float volume, and the
 * isRus flag.
 */
using System;
using UnityEngine;

namespace DTO
{
    [Serializable]
    public class SettingDTO
    {
        public int ResolutionPreference;
        public int FullscreenPreference;
        public float VolumePreference;
        public bool isRus;
    }
}
