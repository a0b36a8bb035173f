/*
 * Rate-us dialog with two choices: rate now, which calls RateUsManager.RateUs, or later, which
 * calls RateUsManager.Postpone. In both cases the dialog closes right after the manager call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    using Game.Gameplay;
    using Game.Marketing;

    public class RateUsView:View
    {
        Button m_ButtonLater;
        Button m_ButtonRateUs;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_ButtonLater = this.GetComponentInChildren<Button>("ButtonLater", true);
            m_ButtonRateUs = this.GetComponentInChildren<Button>("ButtonRateUs", true);

            m_ButtonRateUs.onClick.AddListener(OnButtonRateUsClicked);
            m_ButtonLater.onClick.AddListener(OnButtonLaterClicked);
        }

        /// <summary>
        /// The null checks let deinitialization skip any button that was never found.
        /// </summary>
        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            if(m_ButtonLater != null)
                m_ButtonLater.onClick.RemoveAllListeners();

            if (m_ButtonRateUs != null)
                m_ButtonRateUs.onClick.RemoveAllListeners();
        }

        void OnButtonRateUsClicked()
        {
            RateUs();
        }

        void OnButtonLaterClicked()
        {
            Postpone();
        }

        void Postpone()
        {
            RateUsManager.Postpone();
           
            Close();
        }

        void RateUs()
        {
            RateUsManager.RateUs();
            
            Close();
        }
    }
}
