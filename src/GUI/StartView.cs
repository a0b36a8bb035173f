/*
 * Main menu view: start leads to difficulty selection, store leads to the purchases view, and the
 * rate-us button rates at once. The store button is hidden at initialization. The rate-us button
 * shows only while the game is not rated and is refreshed on each open and after rating. OnUpdate
 * handles a raised RateUsManager.CheckRateUsState once: if it is rate-us time it opens the
 * RateUsView dialog and hides the button, and in either case it clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Marketing;

namespace Game.GUI
{
    public class StartView:View
    {
        Button m_ButtonStart;
        Button m_ButtonStore;
        Button m_ButtonRateUs;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_ButtonStart = this.GetComponentInChildren<Button>("ButtonStart", true);
            m_ButtonStore = this.GetComponentInChildren<Button>("ButtonStore", true);
            m_ButtonRateUs = this.GetComponentInChildren<Button>("ButtonRateUs", true);

            m_ButtonStart.onClick.AddListener(OnButtonStartClicked);
            m_ButtonStore.onClick.AddListener(OnButtonStoreClicked);
            m_ButtonRateUs.onClick.AddListener(OnButtonRateUsClicked);

            m_ButtonStore.gameObject.SetActive(false);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            
            SetRateUsButtonVisibility();
        }

        protected override void OnDeinitialize()
        {
            // Listeners are removed before the base deinitialization runs; the null checks skip
            // any button that was never found.
            if (m_ButtonStart != null)
                m_ButtonStart.onClick.RemoveAllListeners();

            if (m_ButtonStore != null)
                m_ButtonStore.onClick.RemoveAllListeners();

            if (m_ButtonRateUs != null)
                m_ButtonRateUs.onClick.RemoveAllListeners();

            base.OnDeinitialize();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if(RateUsManager.CheckRateUsState)
            {
                if(RateUsManager.GetIsRateUsTime())
                {
                    Frontend.ShowDialog<RateUsView>();
                    // Hidden while the dialog offers the same action; the next open sets it again
                    // from GetIsRated.
                    m_ButtonRateUs.gameObject.SetActive(false);
                }
                    
                RateUsManager.CheckRateUsState = false;
            }
        }

        void OnButtonStartClicked()
        {
            Frontend.Show<DifficultySelectionView>();
        }

        void OnButtonStoreClicked()
        {
            Frontend.Show<InAppPuchasesView>();
        }

        void OnButtonRateUsClicked()
        {
            RateUsManager.RateUs();
            SetRateUsButtonVisibility();
        }

        void SetRateUsButtonVisibility()
        {
            m_ButtonRateUs.gameObject.SetActive(!RateUsManager.GetIsRated());
        }
    }
}
