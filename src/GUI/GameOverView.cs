/*
 * Game-over screen whose only button closes it. IsFinished is false while the view is open and
 * becomes true in OnClose, so the end of the screen can be detected by polling.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;

namespace Game.GUI
{
    public class GameOverView : View
    {
        #region Variables

        Button m_Button;

        #endregion

        /// <summary>
        /// False on a new instance, so it also reads as not finished before the first open.
        /// </summary>
        public bool IsFinished
        {
            get; private set;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Button = this.GetComponentInChildren<Button>("Button", true);
            m_Button.onClick.AddListener(OnButtonClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            m_Button.onClick.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            IsFinished = false;
        }

        protected override void OnClose()
        {
            base.OnClose();

            IsFinished = true;
        }

        void OnButtonClicked()
        {
            Close();
        }
    }
}
