/*
 * Short quick-info banner that shows a header and a description when the player takes an inventory
 * item, a pickup is collected or security is deactivated. Each message activates the banner, fills
 * both texts, restarts its tween sequence and sets a countdown. OnUpdate runs the countdown down
 * by frame time until the banner deactivates itself. Subscriptions made at initialization are
 * removed at deinitialization.
 */
namespace Game.GUI
{
	using Game.Localization;
	using Game.Settings;
	using UnityEngine;
	using UnityEngine.UI;
	using Game.Gameplay;

	public class HUDQuickInfo : GUIBehaviour
	{
		[SerializeField] 
		private AudioClip m_Sound;

		private Text m_Text;
		private Text m_TextDescription;
		private TweenSequence m_Sequence;
		private float m_SelfDeactivationTime;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Text              = this.GetComponentInChildren<Text>("Text", true);
			m_TextDescription   = this.GetComponentInChildren<Text>("TextDescription", true);
			m_Sequence          = GetComponentInChildren<TweenSequence>(true);

			Messages.Subscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemTaken);
			Messages.Subscribe(MessageID.Pickup.Collected, this, OnWishItemTaken);
			Messages.Subscribe(MessageID.Security.Deactivated, this, OnSecurityDeactivated);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();

			Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemTaken);
			Messages.Unsubscribe(MessageID.Pickup.Collected, this, OnWishItemTaken);
			Messages.Unsubscribe(MessageID.Security.Deactivated, this, OnSecurityDeactivated);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			m_SelfDeactivationTime -= Time.deltaTime;

			// For example, a 3 s message reaches zero after 3 s of frame time. A new message while
			// showing resets the countdown to its own duration.
			if (m_SelfDeactivationTime > 0)
			{
				return;
			}

			SetActive(false);
		}

		private void OnInventoryItemTaken(object sender, object data)
		{
			ShowItemMessage(data as ItemSettings, 40000);
		}

		private void OnWishItemTaken(object sender, object data)
		{
			Pickup pickup = data as Pickup;

			ShowItemMessage(pickup.Settings, 7002);
		}

		private void OnPlayerBusted(object sender, object data)
		{
			ShowTextMessage(50000, 0);
		}

		private void OnSecurityDeactivated(object senser, object data)
		{
			// The message data must be a boxed float timeout, which is inserted into the
			// description text through FormatWith.
			float securityTimeout   = (float)data;
			string header           = LocalizationManager.GetText(50002);
			string description      = LocalizationManager.GetText(50003).FormatWith(securityTimeout);

			ShowTextMessage(header, description, 7.0f);
		}

		private void ShowItemMessage(ItemSettings settings, int descriptionID, float duration = 3.0f)
		{
			ShowTextMessage(settings.NameID, descriptionID, duration);

			// Only item messages play the sound; text-only messages are silent.
			this.Frontend.AudioSource.PlayOneShot(m_Sound);
		}

		private void ShowTextMessage(int headerID, int descriptionID, float duration = 3.0f)
		{
			ShowTextMessage(LocalizationManager.GetText(headerID), LocalizationManager.GetText(descriptionID), duration);
		}

		private void ShowTextMessage(string header, string description, float duration = 3.0f)
		{
			m_SelfDeactivationTime = duration;
			SetActive(true);

			m_Text.text             = header;
			m_TextDescription.text  = description;
			// An empty description hides its row, so only the header shows.
			m_TextDescription.gameObject.SetActive(!description.IsNullOrEmpty());

			m_Sequence.BeginSequence();
		}
	}
}
