/*
 * Screen controller that, when initialized, keeps the Frontend and its own AudioSource and marks
 * itself initialized; deinitializing does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Localization;
using Game.Gameplay;
using Game.Settings;
using Game.Marketing;

namespace Game.GUI
{
    sealed class StartScreen : MonoBehaviour, IScreenController
    {
        bool m_IsInitialized;

        AudioSource m_Audio;

        Frontend m_Frontend;

        void IScreenController.Initialize(Frontend frontend)
        {
            m_Frontend = frontend;
            m_Audio = this.GetComponent<AudioSource>();
            m_IsInitialized = true;
        }

        void IScreenController.Deinitialize()
        {
        }
    }
}
