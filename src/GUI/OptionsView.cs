/*
 * In-game options panel that pauses gameplay while open and edits music volume and look
 * sensitivity through the gameplay director. Music volume is applied on every slider change. Look
 * sensitivity is read into its slider on open and written back only in OnClose, along with
 * unpausing. The exit button unpauses and asks the scene to finish the game, and the ghost-mode
 * and HUD buttons are found but hidden at initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game.Settings;
using Game.Attributes;
using Game.Gameplay;

namespace Game.GUI
{
    public class OptionsView : View
    {
        #region Variables

        Slider m_SliderLookSensitivity;
        Slider m_MusicVolume;

        Button m_ButtonBack;
        Button m_ButtonExit;

        /// <summary>
        /// Range for the current control type, fetched on every open so a change of controls gets
        /// its own min and max.
        /// </summary>
        SensitivitySettings m_LookSensitivity;

        Button m_ButtonGhostMode;
        Button m_ButtonShowHUD;

        // holds reference to all hud controls that should be hidden when player wants so
        List<HUDControl> m_HUDControlsToHide = new List<HUDControl>(16);

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_SliderLookSensitivity = this.GetComponentInChildren<Slider>("SliderSensitivity", true);
            m_MusicVolume = this.GetComponentInChildren<Slider>("SliderMusicVolume", true);
            m_ButtonBack = this.GetComponentInChildren<Button>("ButtonBack", true);
            m_ButtonExit = this.GetComponentInChildren<Button>("ButtonExit", true);
            m_ButtonGhostMode = this.GetComponentInChildren<Button>("ButtonGhostMode", true);
            m_ButtonShowHUD = this.GetComponentInChildren<Button>("ButtonHUDVisibility", true);
            
            m_ButtonBack.onClick.AddListener(OnButtonBackClicked);
            m_ButtonExit.onClick.AddListener(OnButtonExitClicked);
            m_MusicVolume.onValueChanged.AddListener(OnMusicVolumeChanged);
            m_ButtonGhostMode.gameObject.SetActive(false);

            m_ButtonShowHUD.gameObject.SetActive(false);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            m_ButtonBack.onClick.RemoveAllListeners();
            m_ButtonExit.onClick.RemoveAllListeners();
            m_MusicVolume.onValueChanged.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            var director = Frontend.GameplayDirector;
            director.Pause(true);
            // Assigning value raises onValueChanged when the value differs, which writes the same
            // volume back to the director.
            m_MusicVolume.value = director.MusicVolume;

            var settings = director.GameSettings;
            // fill values
            m_LookSensitivity = settings.GetLookSensitivity(director.ControlType); 

            // The bounds are set before the value because a Slider clamps its value to its current
            // range: with the default 0 to 1 range, a sensitivity of 3 assigned first would become
            // 1.
            m_SliderLookSensitivity.minValue = m_LookSensitivity.Range.Min;

            m_SliderLookSensitivity.maxValue = m_LookSensitivity.Range.Max;
            m_SliderLookSensitivity.value = director.LookSensitivity;
        }

        protected override void OnClose()
        {
            // Closing is the only place the slider's sensitivity is saved to the director; the
            // pause is lifted first.
            var director = Frontend.GameplayDirector;
            director.Pause(false);

            director.SetLookSensitivity(m_SliderLookSensitivity.value);
            base.OnClose();
        }

        void OnButtonBackClicked()
        {
            Close();
        }

        void OnButtonExitClicked()
        {
            // Unpauses before finishing, because otherwise the pause set in OnOpen is undone only
            // in OnClose.
            var director = Frontend.GameplayDirector;
            director.Pause(false);
            director.Scene.FinishGame(false, true);
        }

        void OnMusicVolumeChanged(float value)
        {
            Frontend.GameplayDirector.MusicVolume = value;
        }
    }
}
