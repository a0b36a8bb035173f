/*
 * Dialog view that resolves its close button and two text labels by child name when initialized,
 * and closes itself when the button is clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.GUI
{
    public class PurchaseRestoreView : View
    {
        private Button     m_ButtonClose;
        private Text       m_TextHeader;
        private Text       m_TextDescription;

        public PurchaseRestoreView()
        {}

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The lookup uses the child name ButtonClode, so the button object under this view
            // must carry exactly that name.
            m_ButtonClose = this.GetComponentInChildren<Button>("ButtonClode", true);
            m_TextHeader = this.GetComponentInChildren<Text>("TextHeader", true);
            m_TextDescription = this.GetComponentInChildren<Text>("TextDescription", true);

            m_ButtonClose.onClick.AddListener(OnButtonCloseClicked);
        }

        #region Private_Methods

        void OnButtonCloseClicked()
        {
            Close();
        }

        #endregion
    }
}
