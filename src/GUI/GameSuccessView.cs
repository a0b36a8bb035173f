/*
 * Fills the success screen from the gameplay director each time it opens: trophies earned by
 * attempt count, whether the secret room was found, and the play time as text. The only button
 * closes the view, and IsFinished turns true in OnClose so the dismissal can be detected by
 * polling.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;
using System;

namespace Game.GUI
{
    public class GameSuccessView : View
    {
        #region Variables

        Button m_Button;

        SimpleToggleItem[] m_Trophies;
        SimpleToggleItem m_SecretRoom;
       
        Text m_PlayTime;

        #endregion

        public bool IsFinished
        {
            get; private set;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // initialize the trophies toggle array
            var container = this.GetComponentInChildren<RectTransform>("Trophies", true);
            // Child toggles under Trophies, in hierarchy order; SetTrophies needs at least three
            // of them. Without an includeInactive argument, inactive toggles are skipped.
            m_Trophies = container.GetComponentsInChildren<SimpleToggleItem>();

            // initialize the secret room toggle
            var secretRoomContainer = this.GetComponentInChildren<RectTransform>("SecretRoom", true);
            m_SecretRoom = secretRoomContainer.GetComponentInChildren<SimpleToggleItem>();

            // basic elements
            m_Button = this.GetComponentInChildren<Button>("Button", true);
            m_PlayTime = this.GetComponentInChildren<Text>("TextPlayTime", true);

            // setting the button
            m_Button.onClick.AddListener(OnButtonClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            // Deinitialization
            m_Button.onClick.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            var manager = Frontend.GameplayDirector;

            // setting all the data
            SetTrophies();
            m_SecretRoom.IsOn = manager.IsSecretRoomDiscovered;

            // convert seconds to time format
            var playTime = DateTime.MinValue.AddSeconds(Frontend.GameplayDirector.PlayTime);
            var elapsedTime = playTime - DateTime.MinValue;

            string elapsedTimeString = string.Empty;
            // Hours appear only when nonzero: 3725 seconds reads "1 hours 2 mins 5 sec", while 125
            // seconds reads "2 mins 5 sec".
            if (elapsedTime.Hours > 0)
                elapsedTimeString += "{0} hours ".FormatWith(elapsedTime.Hours);

            elapsedTimeString += "{0} mins {1} sec".FormatWith(elapsedTime.Minutes, elapsedTime.Seconds);
            m_PlayTime.text = elapsedTimeString;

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

        void SetTrophies()
        {
            // Trophy 0 is always lit, trophy 1 for finishing within two attempts and trophy 2 only
            // on the first attempt; attempt 2 lights the first two trophies, and attempt 3 lights
            // only the first.
            var attempt = Frontend.GameplayDirector.Attempt;

            m_Trophies[0].IsOn = true;
            m_Trophies[1].IsOn = attempt <= 2;
            m_Trophies[2].IsOn = attempt <= 1;
        }
    }
}
