/*
 * Offers a rewarded video for an extra life and reports the outcome through Result, which OnOpen
 * resets to None. The play button hands OnVideoRewardCompleted to AdsManager, and that callback
 * stores the reported result and closes the view. The cancel button only sets Result to Canceled
 * and does not close the view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    using Game.Marketing;
    using Game.Settings;

    public class OfferExtraLifeView : View
    {
        Button m_ButtonPlayAd;
        Button m_ButtonCancel;

        public Game.EAdResult Result
        {
            get; private set;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_ButtonPlayAd = this.GetComponentInChildren<Button>("ButtonPlayAd", true);
            m_ButtonCancel = this.GetComponentInChildren<Button>("ButtonCancel", true);

            m_ButtonPlayAd.onClick.AddListener(OnButtonStartAdClicked);
            m_ButtonCancel.onClick.AddListener(OnButtonExitAdClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            if (m_ButtonCancel != null)
                m_ButtonCancel.onClick.RemoveAllListeners();

            if(m_ButtonPlayAd != null)
                m_ButtonPlayAd.onClick.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // Reset on every open, so the result of an earlier showing is not read again.
            Result = Game.EAdResult.None;
        }

        void OnButtonStartAdClicked()
        {
            AdsManager.ShowRewardedVideo(OnVideoRewardCompleted);
        }

        void OnButtonExitAdClicked()
        {
            Result = Game.EAdResult.Canceled;
        }

        void OnVideoRewardCompleted(Game.EAdResult result)
        {
            Result = result;
            Close();
        }
    }
}
