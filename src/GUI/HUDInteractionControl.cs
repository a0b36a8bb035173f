/*
 * HUD use button for the interactive object the player is near. Show stores the object and player
 * and shows the object's name and icon through HUDItemInfo. A click or the Space key calls
 * Interact, hides the control when the interaction succeeds and is finished, and otherwise shows a
 * hint about what blocks it. Hiding clears the stored object and player, which also stops Space
 * polling.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using Game.Settings;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDInteractionControl : HUDButtonControl
	{
		[SerializeField]
		private float m_TextFadeDuration = 0.25f;

		private InteractiveObject m_Interaction;
		private HUDHintControl m_HintControl;
		private HUDItemInfo m_ItemInfo;
		private Player m_Player;
		private Image m_ImageUse;

		/// <summary>
		/// Reused buffer for the hint list passed to HUDHintControl; it is cleared before each use.
		/// </summary>
		private List<IHintItem> m_HintItems = new List<IHintItem>();

		public void Show(InteractiveObject interaction, Player player)
		{
			m_Interaction       = interaction;
			m_Player            = player;
			m_Button.gameObject.SetActive(true);

			m_ItemInfo.Show(interaction.ItemName, null, interaction.Icon);
			m_HintControl.Hide();

			Show();
		}

		public void Hide()
		{
			IMountObject mount = m_Interaction as IMountObject;

			// A mount that still holds the player keeps the button and item info visible, so the
			// call is ignored.
			if (mount != null && mount.IsPlayerInside)
			{
				return;
			}

			m_Button.gameObject.SetActive(false);
			m_ItemInfo.Hide();

			OnHide();
			m_HintControl.Hide();
		}

		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();

			// A successful but unfinished interaction keeps the control up for further use. Only a
			// failed one looks for a hint.
			bool success = m_Interaction.Interact(m_Player);

			if (success)
			{
				if (m_Interaction.IsFinished)
				{
					Hide();
				}

				return;
			}

			TryShowHint();
		}

		protected override void OnShow()
		{
			base.OnShow();

			if (m_Interaction == null)
			{
				return;
			}

			bool useIcon = GetShowUseIcon();

			m_ImageUse.gameObject.SetActive(useIcon);
		}

		/// <summary>
		/// The use icon is hidden only when the held item is the activation item and the
		/// interaction finishes after activation. For example, holding item "A" on an object that
		/// needs "A" and finishes after it hides the icon. No held item, an empty ID or a different
		/// item shows it.
		/// </summary>
		private bool GetShowUseIcon()
		{
			IPlayerItem heldItem = m_Player.HoldingItem;

			if (heldItem == null)
			{
				return true;
			}

			if (heldItem.ItemID.IsNullOrEmpty())
			{
				return true;
			}

			string activationItemID = m_Interaction.ActivationItemID;

			if (activationItemID.IsNullOrEmpty())
			{
				return true;
			}

			if (!m_Interaction.FinishAfterActivation)
			{
				return true;
			}

			return activationItemID != heldItem.ItemID;
		}

		protected override void OnHide()
		{
			base.OnHide();

			m_Interaction   = null;
			m_Player        = null;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (m_Interaction == null)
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

			m_ImageUse      = this.GetComponentInChildren<Image>("ImageUse", true);
			m_HintControl   = GetComponentInChildren<HUDHintControl>(true);
			m_ItemInfo      = GetComponentInChildren<HUDItemInfo>(true);
		}

		private void ShowImage(bool isUse)
		{
			m_ImageUse.gameObject.SetActive(isUse);
		}

		private void TryShowHint()
		{
			// Nothing and Attempts give no hint. ActivationItems shows the required item's
			// settings, WaitingForWinish shows the object itself, and OtherObjects lists each
			// blocker that is not finished yet.
			InteractiveObject.EBlockingType blockingType    = m_Interaction.GetBlockingType();

			if (blockingType == InteractiveObject.EBlockingType.Nothing)
			{
				return;
			}

			if (blockingType == InteractiveObject.EBlockingType.Attempts)
			{
				return;
			}

			if (blockingType == InteractiveObject.EBlockingType.ActivationItems)
			{
				InventoryItemSettings settings = SettingsManager.GetSettings<InventoryItemSettings>(m_Interaction.ActivationItemID);

				if (settings == null)
				{
					return;
				}

				m_HintControl.Show(settings);
				return;
			}

			if (blockingType == InteractiveObject.EBlockingType.WaitingForWinish)
			{
				m_HintItems.Clear();
				m_HintItems.Add(m_Interaction);

				m_HintControl.Show(m_HintItems);
				return;
			}

			if (blockingType == InteractiveObject.EBlockingType.OtherObjects)
			{
				m_HintItems.Clear();

				foreach (InteractiveObject io in m_Interaction.BlockersInfo.Objects)
				{
					if (io.IsFinished)
					{
						continue;
					}

					m_HintItems.Add(io);
				}

				m_HintControl.Show(m_HintItems);
			}
		}
	}
}
