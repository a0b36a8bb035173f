/*
 * Shows a hint panel with a localized header and one HUDHintItem per hint. The HUDHintItem
 * children found at initialization form a pool that is cloned when a list needs more entries. Each
 * Show hides all pooled entries, fills the ones it needs, and picks the header by hint count and
 * the first hint's type. It then shows the panel with a sound and a restarted animation.
 */
namespace Game.GUI
{
	using Game.Attributes;
	using Game.Gameplay;
	using Game.Localization;
	using Game.Settings;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDHintControl : HUDControl
	{
		[SerializeField]
		private AudioClip m_Sound;
		[LocalizeID]
		[SerializeField]
		private int m_MissingItemTextIDSingular = 8000;
		[LocalizeID]
		[SerializeField]
		private int m_MissingItemTextIDPlural = 8001;
		[LocalizeID]
		[SerializeField]
		private int m_InteractionTextIDSingular = 8002;
		[LocalizeID]
		[SerializeField]
		private int m_InteractionTextIDPlural = 8003;

		private Animator m_Animator;
		private Text m_TextHeader;
		/// <summary>
		/// Pool of hint entries; entries beyond the current hint count stay hidden.
		/// </summary>
		private List<HUDHintItem> m_HintItems;

		private int m_Param;
		private int m_Anim;

		public HUDHintControl()
		{
			m_HintItems = new List<HUDHintItem>(4);

			// The animator parameter and state hashes are computed once and reused by Hide and
			// OnShow.
			m_Param = Animator.StringToHash("Show");
			m_Anim = Animator.StringToHash("HintShow");
		}

		public void Show(IHintItem hint)
		{
			DeactivateItems();

			HUDHintItem hintItem = m_HintItems.GetFirstOrDefault();

			hintItem.Show();
			hintItem.SetItem(hint);

			m_TextHeader.text = GetHeaderText(hint);

			Show();
		}

		public void Show(List<IHintItem> items)
		{
			DeactivateItems();

			// An empty list leaves every entry hidden and returns before the panel is shown.
			if (items.IsEmpty())
			{
				return;
			}

			TryGenerateItems(items.Count);

			for (int i = 0; i < items.Count; i++)
			{
				HUDHintItem hintItem    = m_HintItems[i];

				hintItem.Show();
				hintItem.SetItem(items[i]);
			}

			m_TextHeader.text = GetHeaderText(items);

			Show();
		}

		public void Hide()
		{
			// An already inactive panel needs no change, so the animator and base hide are
			// skipped.
			if (!gameObject.activeSelf)
			{
				return;
			}

			m_Animator.SetBool(m_Param, false);
			base.Hide();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Animator      = GetComponent<Animator>();
			m_TextHeader    = this.GetComponentInChildren<Text>("TextHeader", true);

			m_TextHeader.gameObject.SetActive(false);

			m_HintItems.AddRange(GetComponentsInChildren<HUDHintItem>(true));
		}

		protected override void OnShow()
		{
			base.OnShow();

			this.Frontend.AudioSource.PlayOneShot(m_Sound);
			m_Animator.SetBool(m_Param, true);
			// Layer -1 plays the first state with this hash in any layer, from normalized time 0,
			// so each show replays the animation from its start.
			m_Animator.Play(m_Anim, -1, 0f);
		}

		private void DeactivateItems()
		{
			for (int i = 0; i < m_HintItems.SafeCount(); i++)
			{
				m_HintItems[i].Hide();
			}
		}

		private void TryGenerateItems(int requiredAmount)
		{
			// Clones the first pooled entry under this transform until the pool covers the
			// request. For example, 4 entries and 6 hints add 2 clones. The pool never shrinks.
			while (requiredAmount > m_HintItems.Count)
			{
				HUDHintItem item = Instantiate(m_HintItems.GetFirstOrDefault(), transform);

				m_HintItems.Add(item);
			}
		}

		private string GetHeaderText(IHintItem item)
		{
			// ItemSettings selects the missing-item text and InteractiveObject the interaction
			// text. Any other type keeps text id 0.
			int textID = 0;

			if (item is ItemSettings)
			{
				textID = m_MissingItemTextIDSingular;
			}

			if (item is InteractiveObject)
			{
				textID = m_InteractionTextIDSingular;
			}

			return LocalizationManager.GetText(textID);
		}

		private string GetHeaderText(List<IHintItem> items)
		{
			IHintItem item = items.GetFirstOrDefault();

			// With one hint or none this falls back to the singular header. Two or more use the
			// plural ID chosen by the first hint's type.
			if (items.Count < 2)
			{
				return GetHeaderText(item);
			}

			int textID = 0;

			if (item is ItemSettings)
			{
				textID = m_MissingItemTextIDPlural;
			}

			if (item is InteractiveObject)
			{
				textID = m_InteractionTextIDPlural;
			}

			return LocalizationManager.GetText(textID);
		}
	}
}
