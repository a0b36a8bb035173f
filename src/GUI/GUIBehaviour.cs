using UnityEngine;

namespace Game.GUI
{
    /// <summary>
    /// Base of every view and HUD control. The Frontend initializes it; OnUpdate runs every frame
    /// while it is active and initialized.
    /// </summary>
    public abstract class GUIBehaviour : MonoBehaviour
    {
        public Frontend Frontend { get; private set; }

        public void Show()
        {
            SetActive(true);
            JoinFrontend();
            OnShow();
        }

        public void Hide()
        {
            OnHide();
            SetActive(false);
        }

        internal void Initialize(Frontend frontend)
        {
            Frontend = frontend;
            OnInitialize();
        }

        internal void Deinitialize()
        {
            OnDeinitialize();
        }

        protected void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnDeinitialize()
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        void Awake()
        {
            JoinFrontend();
        }

        void Update()
        {
            if (Frontend != null)
                OnUpdate();
        }

        /// <summary>
        /// A copy made at run time (a pooled item) joins the initialized Frontend above it when it
        /// wakes or is shown.
        /// </summary>
        void JoinFrontend()
        {
            if (Frontend != null)
                return;

            var frontend = GetComponentInParent<Frontend>();
            if (frontend != null && frontend.IsInitialized)
                frontend.Add(this);
        }
    }
}
