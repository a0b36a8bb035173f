/*
 * Pause screen. Opening it pauses gameplay through the director and shows the inventory and
 * wishlist panels, and closing it reverses both. The back button closes the view. The child
 * controls are looked up once in OnInitialize, and OnOpen and OnClose use them without null
 * checks, so the lookups must succeed before the view opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Game.Gameplay;

namespace Game.GUI
{
    public class PauseView : View
    {
        #region Private_Variables

        /*Private variables*/
        private Button              m_ButtonBack;
        private InventoryControl    m_Inventory;
        private HUDWishListControl  m_Wishlist;

        #endregion

        #region Constructors

        /*Public constructor*/
        public PauseView(){}

        #endregion

        #region Protected_Methods

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_ButtonBack = this.GetComponentInChildren<Button>("ButtonBack", true);
            // The true flag makes Unity also search inactive children, so the panels are found
            // even while their GameObjects are disabled.
            m_Inventory = GetComponentInChildren<InventoryControl>(true);
            m_Wishlist = GetComponentInChildren<HUDWishListControl>(true);

            m_ButtonBack.onClick.AddListener(OnButtonBackClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            // RemoveAllListeners drops every listener on this button, not only the one added in
            // OnInitialize.
            m_ButtonBack.onClick.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            GameplayDirector director = Frontend.GameplayDirector;

            director.Pause(true);

            m_Inventory.Show();
            m_Wishlist.Show();
        }

        /// <summary>
        /// Mirrors OnOpen in reverse: gameplay is unpaused and the panels are hidden first, and the
        /// base close runs last.
        /// </summary>
        protected override void OnClose()
        {
            GameplayDirector director = Frontend.GameplayDirector;

            director.Pause(false);

            m_Inventory.Hide();
            m_Wishlist.Hide();

            base.OnClose();
        }

        #endregion

        #region Private_Methods

        void OnButtonBackClicked()
        {
            Close();
        }

        void OnButtonExitClicked()
        {
            GameplayDirector director = Frontend.GameplayDirector;

            // The pause is cleared first, so FinishGame on the current scene, cast to GameScene,
            // runs with gameplay unpaused.
            director.Pause(false);

            (Frontend.Scene as GameScene).FinishGame(false, true);
        }

        void OnMusicVolumeChanged(float value)
        {
            Frontend.GameplayDirector.MusicVolume = value;
        }

        #endregion
    }
}
