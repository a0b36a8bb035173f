using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// A body hanging in the dungeon. Its animator bool "idle" sways it while the player is in the
    /// zone.
    /// </summary>
    public class HangingBody : MonoBehaviour
    {
        private int m_AnimParamID = Animator.StringToHash("idle");

        private Animator m_Animator;

        public void Idle()
        {
            m_Animator.SetBool(m_AnimParamID, true);
        }

        public void Stop()
        {
            m_Animator.SetBool(m_AnimParamID, false);
        }

        private void Awake()
        {
            // Finds the Animator on this object first, then on its children.
            m_Animator = GetComponentInChildren<Animator>();
        }
    }
}
