/*
 * Lets the player pick a difficulty, stores each pick in UserSettings at once, and leads on to the
 * game start or back to the start view. Each DifficultyItem under the view reports its selection
 * through OnDifficultySelected. LateUpdate moves UI focus back to the item that matches the stored
 * difficulty whenever no object is focused.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

namespace Game.GUI
{
    using Game.Gameplay;
    using Game.Settings;

    public class DifficultySelectionView : View
    {
        DifficultyItem[] m_DifficultyItems;

        Button m_ButtonStart;
        Button m_ButtonBack;

        bool m_IsSelectionSet;


        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The true argument includes inactive children, so items on disabled objects are found
            // and wired too.
            m_DifficultyItems = this.GetComponentsInChildren<DifficultyItem>(true);

            m_ButtonStart = this.GetComponentInChildren<Button>("ButtonStart", true);
            m_ButtonBack = this.GetComponentInChildren<Button>("ButtonBack", true);

            m_ButtonStart.onClick.AddListener(OnStartButtonClicked);
            m_ButtonBack.onClick.AddListener(OnBackButtonClicked);
            foreach (var item in m_DifficultyItems)
                item.Selected = OnDifficultySelected;
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // Selects the item that is already marked and writes its difficulty back to the
            // settings; if several are marked, the last one in the array is the one stored.
            foreach (var item in m_DifficultyItems)
            {
                if (!item.IsSelected)
                    continue;

                item.Select();
                OnDifficultySelected(item);
            }
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            if (m_ButtonStart != null)
                m_ButtonStart.onClick.RemoveAllListeners();

            if (m_ButtonBack != null)
                m_ButtonBack.onClick.RemoveAllListeners();
        }

        void LateUpdate()
        {
            // Runs every frame and leaves focus alone while any object is selected; if no item has
            // the stored difficulty, nothing gets focus.
            var current = EventSystem.current.currentSelectedGameObject;
            if (current != null)
                return;

            var difficulty = UserSettings.GetDifficulty();
            var difficultyItem = Array.Find(m_DifficultyItems, (obj) => obj.Difficulty == difficulty);
            if (difficultyItem == null)
                return;

            difficultyItem.Select();
        }

        void OnDifficultySelected(DifficultyItem item)
        {
            UserSettings.SetDifficulty(item.Difficulty);
        }

        void OnStartButtonClicked()
        {
            (Frontend.Scene as StartScene).StartGame();
            Close();
        }

        void OnBackButtonClicked()
        {
            Frontend.Show<StartView>();
        }
    }
}
