using UnityEngine;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// Sets the AI's animation parameters by hash on the agent's Animator, which is looked up in
    /// the children on first use.
    /// </summary>
    public class AnimController : MonoBehaviour
    {
        private Animator m_Animator;

        private Animator Animator
        {
            get
            {
                if (m_Animator == null)
                    m_Animator = GetComponentInChildren<Animator>(true);
                return m_Animator;
            }
        }

        public void SetBool(int nameHash, bool value)
        {
            this.Animator.SetBool(nameHash, value);
        }

        public void SetFloat(int nameHash, float value)
        {
            this.Animator.SetFloat(nameHash, value);
        }

        public void SetTrigger(int nameHash)
        {
            this.Animator.SetTrigger(nameHash);
        }

        /// <summary>
        /// Lowers the move parameters that AIState.SetMoveAnim raises: a bool goes false and a
        /// float (the speed) to zero.
        /// </summary>
        public void StopMove(AnimParamMap map)
        {
            Lower(map.Move);
            Lower(map.MoveAlerted);
        }

        /// <summary>
        /// A bool goes false and a float to zero; a trigger needs no reset.
        /// </summary>
        public void Lower(AnimParamInfo info)
        {
            if (!info.IsValid())
                return;

            switch (info.Type)
            {
                case AnimatorControllerParameterType.Bool:
                    SetBool(info.NameHash, false);
                    break;

                case AnimatorControllerParameterType.Float:
                    SetFloat(info.NameHash, 0.0f);
                    break;
            }
        }
    }
}
