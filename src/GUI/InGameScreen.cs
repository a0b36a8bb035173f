using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;
using Game.Settings;
using Game.Localization;

namespace Game.GUI
{
    /// <summary>
    /// HUD screen component.
    /// </summary>
    public class InGameScreen : MonoBehaviour, IScreenController
    {
        private HUDHideControl m_HUDHideControl;
        private HUDMessageControl m_HUDMessageControl;
        private HUDPauseControl m_HUDPauseControl;
        private HUDInteractionControl m_HUDInteractionControl;
        private HUDDropControl m_HUDDropControl;
        private HUDAttackControl m_HUDAttackControl;
        private HUDTrapEscapeControl m_HUDTrapEscapeControl;
        private HUDCrosshairControl m_HUDCrosshairControl;
        private HUDPickupControl m_HUDPickupControl;
        private HUDWishCounterControl m_HUDWishCounter;
        private HUDLivesControl m_HUDLivesControl;
        private HUDAlertControl m_HUDAlertControl;

        /// <summary>
        /// Holds the behaviours hidden by HideActiveControls so ShowHiddenControls can show them
        /// again and then empty the list.
        /// </summary>
        private List<GUIBehaviour> m_ItemsToHide = new List<GUIBehaviour>(8);
        private List<GUIBehaviour> m_IgnoredBehaviours = new List<GUIBehaviour>(4);
        /// <summary>
        /// Guards Update so that key input is ignored until Frontend and the controls are set.
        /// </summary>
        private bool m_IsInitialized;

        public Frontend Frontend { get; private set; }

        /// <summary>
        /// The frontend passes itself in. Child controls are searched including inactive ones, so
        /// controls disabled in the scene are still cached.
        /// </summary>
        void IScreenController.Initialize(Frontend frontend)
        {
            Frontend        = frontend;
            
            m_HUDHideControl        = GetComponentInChildren<HUDHideControl>(true);
            m_HUDMessageControl     = GetComponentInChildren<HUDMessageControl>(true);
            m_HUDPauseControl       = GetComponentInChildren<HUDPauseControl>(true);
            m_HUDInteractionControl = GetComponentInChildren<HUDInteractionControl>(true);
            m_HUDDropControl        = GetComponentInChildren<HUDDropControl>(true);
            m_HUDAttackControl      = GetComponentInChildren<HUDAttackControl>(true);
            m_HUDTrapEscapeControl  = GetComponentInChildren<HUDTrapEscapeControl>(true);
            m_HUDCrosshairControl   = GetComponentInChildren<HUDCrosshairControl>(true);
            m_HUDPickupControl      = GetComponentInChildren<HUDPickupControl>(true);
            m_HUDWishCounter        = GetComponentInChildren<HUDWishCounterControl>(true);
            m_HUDLivesControl       = GetComponentInChildren<HUDLivesControl>(true);
            m_HUDAlertControl       = GetComponentInChildren<HUDAlertControl>(true);

            // The interaction and hide prompts start hidden until a matching enter message
            // arrives; the controls that stay on screen during play are shown.
            m_HUDInteractionControl.Hide();
            m_HUDHideControl.Hide();

            m_HUDPauseControl.Show();
            m_HUDWishCounter.Show();
            m_HUDLivesControl.Show();
            m_HUDAlertControl.Show();

            // Each subscription here has a matching Unsubscribe in Deinitialize, so a handler
            // added here must also be added there.
            Messages.Subscribe(MessageID.Player.Spawned,               this, OnPlayerSpawned);
            Messages.Subscribe(MessageID.Player.Respawned,             this, OnPlayerRespawned);
            Messages.Subscribe(MessageID.Player.Catched,               this, OnPlayerCatched);
            Messages.Subscribe(MessageID.HidingPlace.AreaEnter,        this, OnHidingPlaceAreaEnter);
            Messages.Subscribe(MessageID.HidingPlace.AreaLeave,        this, OnHidingPlaceAreaLeave);
            Messages.Subscribe(MessageID.Game.Message,                 this, OnMessageReceived);
            Messages.Subscribe(MessageID.HUD.PauseMenuRequest,         this, OnPauseMenuRequest);
            Messages.Subscribe(MessageID.HUD.DropItemRequest,          this, OnDropItemRequest);
            Messages.Subscribe(MessageID.InteractiveObject.Enter,      this, OnInteractionEnter);
            Messages.Subscribe(MessageID.InteractiveObject.Activated,  this, OnInteractionActivated);
            Messages.Subscribe(MessageID.InteractiveObject.Leave,      this, OnInteractionLeave);
            Messages.Subscribe(MessageID.Pickup.Enter,                 this, OnPickupEnter);
            Messages.Subscribe(MessageID.Pickup.Leave,                 this, OnPickupLeave);
            Messages.Subscribe(MessageID.Player.ItemTaken,             this, OnItemTaken);
            Messages.Subscribe(MessageID.Player.ItemDropped,           this, OnItemDropped);
            Messages.Subscribe(MessageID.Enemy.KnockedDown,            this, OnEnemyKnockedDown);
            Messages.Subscribe(MessageID.Weapon.Armed,                 this, OnWeaponArmed);
            Messages.Subscribe(MessageID.Weapon.Disarmed,              this, OnWeaponDisarmed);
            Messages.Subscribe(MessageID.Trap.Triggered,               this, OnTrapTriggered);           

            // Set last so Update acts only after every control and subscription is in place.
            m_IsInitialized = true;
        }

        void IScreenController.Deinitialize()
        {
            Messages.Unsubscribe(MessageID.Player.Spawned,                 this, OnPlayerSpawned);
            Messages.Unsubscribe(MessageID.Player.Respawned,               this, OnPlayerRespawned);
            Messages.Unsubscribe(MessageID.Player.Catched,                 this, OnPlayerCatched);
            Messages.Unsubscribe(MessageID.HidingPlace.AreaEnter,          this, OnHidingPlaceAreaEnter);
            Messages.Unsubscribe(MessageID.HidingPlace.AreaLeave,          this, OnHidingPlaceAreaLeave);
            Messages.Unsubscribe(MessageID.Game.Message,                   this, OnMessageReceived);
            Messages.Unsubscribe(MessageID.HUD.PauseMenuRequest,           this, OnPauseMenuRequest);
            Messages.Unsubscribe(MessageID.HUD.DropItemRequest,            this, OnDropItemRequest);
            Messages.Unsubscribe(MessageID.InteractiveObject.Enter,        this, OnInteractionEnter);
            Messages.Unsubscribe(MessageID.InteractiveObject.Activated,    this, OnInteractionActivated);
            Messages.Unsubscribe(MessageID.InteractiveObject.Leave,        this, OnInteractionLeave);
            Messages.Unsubscribe(MessageID.Pickup.Enter,                   this, OnPickupEnter);
            Messages.Unsubscribe(MessageID.Pickup.Leave,                   this, OnPickupLeave);
            Messages.Unsubscribe(MessageID.Player.ItemTaken,               this, OnItemTaken);
            Messages.Unsubscribe(MessageID.Player.ItemDropped,             this, OnItemDropped);
            Messages.Unsubscribe(MessageID.Enemy.KnockedDown,              this, OnEnemyKnockedDown);
            Messages.Unsubscribe(MessageID.Weapon.Armed,                   this, OnWeaponArmed);
            Messages.Unsubscribe(MessageID.Weapon.Disarmed,                this, OnWeaponDisarmed);
            Messages.Unsubscribe(MessageID.Trap.Triggered, this, OnTrapTriggered);
        }

        void Update()
        {
            if (!m_IsInitialized)
                return;

            if (Input.GetKeyDown(KeyCode.I))
            {
                Frontend.Show<PauseView>();
            }
        }

        /// <summary>
        /// Handles player spawned.
        /// </summary>
        private void OnPlayerSpawned(object sender, object data)
        {
            ShowDefaultHUDControls(data as Player);
        }

        /// <summary>
        /// Handles player checkpoint respawned
        /// </summary>
        private void OnPlayerRespawned(object sender, object data)
        {
            ShowDefaultHUDControls(data as Player);
        }

        /// <summary>
        /// Handles enter to hiding area event.
        /// </summary>
        private void OnHidingPlaceAreaEnter(object sender, object data)
        {
            // The hiding place arrives as the message sender, not as the data.
            m_HUDHideControl.Show(sender as IHidingPlace);
        }

        /// <summary>
        /// Handles leave from hiding area event.
        /// </summary>
        private void OnHidingPlaceAreaLeave(object sender, object data)
        {
            m_HUDHideControl.Hide();
        }

        /// <summary>
        /// Handles HUD message received.
        /// </summary>
        private void OnMessageReceived(object sender, object data)
        {
            // If the data is not a MessageSettings, the as cast passes null on to the message
            // control.
            m_HUDMessageControl.Show(data as MessageSettings);
        }

        /// <summary>
        /// Handles pause menu request.
        /// </summary>
        private void OnPauseMenuRequest(object sender, object data)
        {
            ShowPauseMenu();
        }

        /// <summary>
        /// Handles drop item request.
        /// </summary>
        private void OnDropItemRequest(object sender, object data)
        {
            // The drop button is hidden when the ItemDropped message arrives, not here.
            Frontend.GameplayDirector.Player.DropItem();
        }

        /// <summary>
        /// Handles interaction enter event.
        /// </summary>
        private void OnInteractionEnter(object sender, object data)
        {
            // The message carries the player as data and the interactive object as sender.
            var player = data as Player;
            m_HUDInteractionControl.Show(sender as InteractiveObject, player);

            // While the player is hidden, only the interaction prompt is shown and the crosshair
            // is left as it is.
            if (player.IsHidden)
                return;

            m_HUDCrosshairControl.ShowInteraction(true);
        }

        /// <summary>
        /// Handles interaction activated event.
        /// </summary>
        private void OnInteractionActivated(object sender, object data)
        {
            var obj = sender as InteractiveObject;
            // An object with no activation text produces no HUD message.
            if (obj.ActivationText.IsNullOrEmpty())
                return;

            m_HUDMessageControl.Show(obj.ActivationText, 3);
        }

        /// <summary>
        /// Handles interaction leave event.
        /// </summary>
        private void OnInteractionLeave(object sender, object data)
        {
            m_HUDInteractionControl.Hide();

            var player = data as Player;
            // This mirrors OnInteractionEnter: while the player is hidden, the crosshair state is
            // not reset.
            if (player.IsHidden)
                return;

            m_HUDCrosshairControl.ShowInteraction(false);
        }

        /// <summary>
        /// Handles pickup enter event.
        /// </summary>
        private void OnPickupEnter(object sender, object data)
        {
            // Unlike interactions, pickups set the crosshair state whether or not the player is
            // hidden.
            m_HUDCrosshairControl.ShowInteraction(true);
            m_HUDPickupControl.Show(sender as Pickup);
        }

        /// <summary>
        /// Handles pickup leave event.
        /// </summary>
        private void OnPickupLeave(object sender, object data)
        {
            m_HUDCrosshairControl.ShowInteraction(false);
            m_HUDPickupControl.Hide();
        }

        /// <summary>
        /// Handles item taken event.
        /// </summary>
        private void OnItemTaken(object sender, object data)
        {
            var item = data as IStorableItem;
            // The drop button appears only when the data is not an IStorableItem, null included. A
            // storable item leaves the button as it was.
            if (item != null)
                return;

            m_HUDDropControl.Show();
        }

        /// <summary>
        /// Handles item dropped event.
        /// </summary>
        private void OnItemDropped(object sender, object data)
        {
            m_HUDDropControl.Hide();
        }

        /// <summary>
        /// Handles enemies knock down message.
        /// </summary>
        private void OnEnemyKnockedDown(object sender, object data)
        {
            // The data must be a boxed int; any other type throws InvalidCastException when it is
            // unboxed here.
            var count = (int)data;
            var settings = Frontend.GameplayDirector.GameSettings;
            var singular = LocalizationManager.GetText(settings.Texts.EnemyKnockedDownTextID);
            // The localized text serves as a pattern that FormatWith fills with the count.
            var text = singular.FormatWith(count);
            m_HUDMessageControl.Show(text, 5);
        }

        /// <summary>
        /// Handles weapon armed message.
        /// </summary>
        private void OnWeaponArmed(object sender, object data)
        {
        }

        /// <summary>
        /// Handles weapon disarmed message.
        /// </summary>
        private void OnWeaponDisarmed(object sender, object data)
        {
        }

        /// <summary>
        /// Handles trap triggered event.
        /// </summary>
        private void OnTrapTriggered(object sender, object data)
        {
            // The trap arrives as the sender.
            m_HUDTrapEscapeControl.TrapTriggered(sender as Trap);
        }

        /// <summary>
        /// Handles player catched event.
        /// </summary>
        private void OnPlayerCatched(object sender, object data)
        {
            // Hides every visible frontend behaviour and then empties the list, so
            // ShowHiddenControls restores none of them. The next spawn or respawn brings back only
            // the default set.
            HideActiveControls(null);
            m_ItemsToHide.Clear();
        }

        /// <summary>
        /// Shows pause menu.
        /// </summary>
        private void ShowPauseMenu()
        {
            Frontend.Show<OptionsView>();
        }

        /// <summary>
        /// Hides active HUD controls.
        /// </summary>
        private void HideActiveControls(List<GUIBehaviour> ignored)
        {
            // The loop skips null or destroyed entries, inactive ones and any in the ignored list,
            // and records each remaining behaviour before hiding it. SafeCount is evaluated again
            // on each pass.
            var behaviours = Frontend.Behaviours;
            for (int i = 0; i < behaviours.SafeCount(); i++)
            {
                var behaviour = behaviours[i];
                if (behaviour == null)
                    continue;

                // Only behaviours that are active and enabled are recorded, so a later restore
                // does not show anything that was already hidden.
                if (!behaviour.isActiveAndEnabled)
                    continue;

                if (ignored != null && ignored.Contains(behaviour))
                    continue;

                m_ItemsToHide.Add(behaviour);
                behaviour.Hide();
            }
        }

        /// <summary>
        /// Shows previously hidden HUD controls.
        /// </summary>
        private void ShowHiddenControls()
        {
            // Shows the controls in the order they were hidden, then clears the list so a second
            // call does nothing.
            for (int i = 0; i < m_ItemsToHide.SafeCount(); i++)
            {
                var item = m_ItemsToHide[i];
                item.Show();
            }
            m_ItemsToHide.Clear();
        }

        /// <summary>
        /// Shows default HUD controls.
        /// </summary>
        private void ShowDefaultHUDControls(Player player)
        {
            // Shows the controls kept on screen during play. The hide, message, drop, attack and
            // trap-escape controls are left as they are.
            m_HUDPauseControl.Show();
            m_HUDCrosshairControl.ShowBasic(true);
            m_HUDLivesControl.Show();
            m_HUDWishCounter.Show();
            m_HUDPickupControl.Show();
            m_HUDInteractionControl.Show();
            m_HUDAlertControl.Show();
        }
    }
}
