/*
 * Serializable surface description: an ID string and separate clip sets for walking, running and
 * stealth movement, each exposed read-only. AttractiveZone reuses the nested Sounds type for its
 * alarm clips.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [System.Serializable]
    public class SurfaceData
    {
        [System.Serializable]
        public class Sounds
        {
            public AudioClip[] Clips;
        }

        [SerializeField]
        private string m_SurfaceID;
        
        [SerializeField]
        private Sounds m_Walk;

        [SerializeField]
        private Sounds m_Run;

        [SerializeField]
        private Sounds m_Stealth;

        public string SurfaceID => m_SurfaceID;

        public Sounds WalkSounds => m_Walk;

        public Sounds RunSounds => m_Run;

        public Sounds StealthSounds => m_Stealth;
    }
}
