using System;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// The Animator parameters the AI states drive; an unnamed entry is skipped.
    /// </summary>
    [Serializable]
    public class AnimParamMap
    {
        public AnimParamInfo Move = new AnimParamInfo();
        public AnimParamInfo MoveAlerted = new AnimParamInfo();
        public AnimParamInfo IdleAlerted = new AnimParamInfo();
        public AnimParamInfo Attack = new AnimParamInfo();
    }
}
