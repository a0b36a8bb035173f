/*
 * HUD take button for the pickup in reach. Show stores the pickup and shows its localized name and
 * icon, plus the wish person's name when it has a wish. A click or the Space key asks the player
 * to take it, and a failed take shows hints for what prevents it. Hiding clears the pickup, which
 * stops Space polling.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using Game.Localization;
	using Game.Settings;
	using System.Collections.Generic;
	using UnityEngine;

	public class HUDPickupControl : HUDButtonControl
	{
		private Pickup m_Pickup;
		private HUDItemInfo m_ItemInfo;
		private AudioSource m_Audio;
		private HUDHintControl m_HintControl;
		private List<IHintItem> m_HintItems = new List<IHintItem>(4);

		public void Show(Pickup pickup)
		{
			m_Pickup = pickup;
			m_Button.gameObject.SetActive(true);

			// A NameID of 0 gives an empty name instead of a lookup.
			string name         = m_Pickup.Settings.NameID != 0 ? LocalizationManager.GetText(m_Pickup.Settings.NameID) : string.Empty;
			Sprite icon         = pickup.Settings.Icon;
			string description  = string.Empty;

			if (pickup.Wish != null)
			{
				description = LocalizationManager.GetText(pickup.Wish.Person.NameID);
			}

			m_ItemInfo.Show(name, description, icon);
			m_HintControl.Hide();
		}

		public void Hide()
		{
			m_Button.gameObject.SetActive(false);
			m_ItemInfo.Hide();
			m_HintControl.Hide();
			OnHide();
		}

		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();

			bool success = this.Frontend.GameplayDirector.Player.TakeItem(m_Pickup);

			if (!success)
			{
				ShowHint();
			}
		}

		protected override void OnHide()
		{
			base.OnHide();

			m_Pickup = null;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (m_Pickup == null)
			{
				return;
			}

			if (Input.GetKeyDown(KeyCode.Space))
			{
				OnButtonClicked();
			}
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ItemInfo      = GetComponentInChildren<HUDItemInfo>(true);
			m_Audio         = GetComponent<AudioSource>();
			m_HintControl   = GetComponentInChildren<HUDHintControl>(true);

			// The button starts hidden until Show enables it.
			m_Button.gameObject.SetActive(false);
		}

		private void ShowHint()
		{
			m_HintItems.Clear();
			GetHintItems(m_HintItems);

			m_HintControl.Show(m_HintItems);
		}

		/// <summary>
		/// Collects, in order, each required item the player lacks, each interactive object
		/// blocking this pickup, and the pickup itself when it cannot be taken yet. Null entries
		/// are skipped.
		/// </summary>
		private void GetHintItems(List<IHintItem> hintItems)
		{
			GameplayDirector gameplay   = this.Frontend.GameplayDirector;

			// A null required-items array is treated as empty.
			foreach (string itemID in m_Pickup.Settings.RequiredItems ?? new string[0])
			{
				if (gameplay.Player.HasInventoryItem(itemID))
				{
					continue;
				}

				InventoryItemSettings settings = SettingsManager.GetSettings<InventoryItemSettings>(itemID);

				m_HintItems.AddNotNull(settings);
			}

			foreach (InteractiveObject io in gameplay.InteractiveObjects)
			{
				if (!io.IsBlockingItem(m_Pickup.Settings))
				{
					continue;
				}

				m_HintItems.AddNotNull(io);
			}

			if (!m_Pickup.CanTake())
			{
				m_HintItems.AddNotNull(m_Pickup);
			}
		}
	}
}
