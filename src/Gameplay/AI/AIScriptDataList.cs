/*
 * Serializable wrapper holding an array of script step data entries.
 */
using System;
using Game.Attributes;
using UnityEngine;

namespace Game.Gameplay.AI
{
    [Serializable]
    public class AIScriptDataList
    {
        public AIScriptCommandData[] Data;
    }
}
