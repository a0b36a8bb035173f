using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// A door: each interaction opens or closes it. The animator bool "open" follows IsOpen.
    /// </summary>
    public class OpenableInteractiveObject : InteractiveObject
    {
        private int m_AnimParamID = Animator.StringToHash("open");

        private Animator m_Animator;

        public bool IsOpen { get; private set; }

        /// <summary>
        /// Opens without an interaction, for guards and scripted NPCs.
        /// </summary>
        public void ForceOpen()
        {
            SetOpen(true);
        }

        public void ForceClose()
        {
            SetOpen(false);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Finds the Animator on this object first, then on its children.
            m_Animator = GetComponentInChildren<Animator>();
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            SetOpen(!IsOpen);
        }

        private void SetOpen(bool open)
        {
            IsOpen = open;
            m_Animator.SetBool(m_AnimParamID, open);
        }
    }
}
