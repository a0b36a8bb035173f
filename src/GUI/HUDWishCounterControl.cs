/*
 * Keeps the HUD wish counter in step with gameplay. A player spawn writes the current count, the
 * target count and the progress fill. Each pickup refreshes the current count and the fill and
 * plays the TweenSequence. Once the gameplay director reports that the game can be finished, every
 * child Text is recoloured and the exit icon appears, and a flag keeps that from running twice.
 * Clicking the control opens the pause view and, while the inventory tutorial hint is still
 * playing, marks that tutorial done and hides the hint.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Gameplay;

namespace Game.GUI
{
    /// <summary>
    /// HUD wish counter display.
    /// </summary>
    public class HUDWishCounterControl : HUDControl, IPointerClickHandler
    {
        private Text m_TextCurrent;
        private Text m_TextMax;
        private TweenSequence m_TweenSequence;
        private TweenTransforms m_TweenTutorial;
        private Image m_IconExit;
        private Image m_ImageProgress;
        /// <summary>
        /// Set the first time CanFinishGame is true so the finished styling is applied once.
        /// Nothing in this control resets it.
        /// </summary>
        private bool m_IsFinished;

        [SerializeField]
        private Color m_FinishedColor = Color.green;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_TextCurrent       = this.GetComponentInChildren<Text>("TextCurrent");
            m_TextMax           = this.GetComponentInChildren<Text>("TextMax");
            m_TweenSequence     = this.GetComponent<TweenSequence>();
            m_IconExit          = this.GetComponentInChildren<Image>("IconExit", true);
            m_ImageProgress     = this.GetComponentInChildren<Image>("ImageFill", true);
            m_TweenTutorial     = this.GetComponentInChildren<TweenTransforms>("ImageHint", true);
            // The hint starts hidden and is shown and started only while the saved inventory
            // tutorial flag is unset.
            m_TweenTutorial.gameObject.SetActive(false);

            if (!UserSettings.GetIsInventoryTutorialDone())
            {
                m_TweenTutorial.gameObject.SetActive(true);
                m_TweenTutorial.Begin();
            }
            // OnDeinitialize removes these two subscriptions with the same message and handler
            // pairs, so keep both places in step.
            Messages.Subscribe(MessageID.Pickup.Collected, this, OnPickupCollected);
            Messages.Subscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            Messages.Unsubscribe(MessageID.Pickup.Collected, this, OnPickupCollected);
            Messages.Unsubscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Frontend.Show<PauseView>();

            // The tutorial is ended only while its tween reports it is not done. After it has
            // finished, a click leaves the saved flag as it was.
            if (m_TweenTutorial != null && !m_TweenTutorial.isDone)
            {
                UserSettings.SetIsInventoryTutorialDone(true);
                m_TweenTutorial.Stop();
                m_TweenTutorial.gameObject.SetActive(false);
            }
        }

        private void OnPickupCollected(object sender, object data)
        {
            var director = Frontend.GameplayDirector;
            m_TextCurrent.text = director.Player.WishesFulfilled.ToString();
            m_TweenSequence.BeginSequence();
            m_ImageProgress.fillAmount = director.GetWishesProgress();

            // The counter and fill update on every pickup. The early returns hold back the
            // finished styling until CanFinishGame is true, and then let it run only once.
            if (!Frontend.GameplayDirector.CanFinishGame())
                return;

            if (m_IsFinished)
                return;

            m_IsFinished = true;

            // The children are fetched at this moment, so the colour covers every Text under the
            // control, TextCurrent and TextMax included.
            var texts = GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = m_FinishedColor;
            }
            m_IconExit.gameObject.SetActive(true);
        }

        private void OnPlayerSpawned(object sender, object data)
        {
            var director = Frontend.GameplayDirector;
            m_TextCurrent.text = director.Player.WishesFulfilled.ToString();
            // Only a spawn writes the target count; pickups leave TextMax unchanged.
            m_TextMax.text = director.MinWishesToFulfill.ToString();
            m_ImageProgress.fillAmount = director.GetWishesProgress();
        }
    }
}
