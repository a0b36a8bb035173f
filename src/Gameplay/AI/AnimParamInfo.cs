using System;
using UnityEngine;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// One Animator parameter by name and kind. It is valid only when named.
    /// </summary>
    [Serializable]
    public class AnimParamInfo
    {
        public string Name;
        public AnimatorControllerParameterType Type = AnimatorControllerParameterType.Bool;

        public int NameHash { get { return Animator.StringToHash(this.Name); } }

        public bool IsValid()
        {
            return !this.Name.IsNullOrEmpty();
        }
    }
}
