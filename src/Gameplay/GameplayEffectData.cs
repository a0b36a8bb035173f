using System;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    ///  Data link between gameplay effect and its parent
    /// </summary>
    [Serializable]
    public class GameplayEffectData
    {
        public GameplayEffect Effect;
        public Transform Position;
    }
}
