/*
 * Info panel that shows an item's name, description and icon, with show and hide tween sequences
 * and sounds. Each part's row is hidden when its value is empty, and the whole panel is
 * deactivated when all three are empty.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDItemInfo : GUIBehaviour
	{
		[Header("Sounds")]
		[SerializeField] 
		private AudioClip m_ShowSound;
		[SerializeField] 
		private AudioClip m_HideSound;

		private Text m_TextName;
		private Text m_TextDescription;
		private Image m_Image;
		private CanvasGroup m_CanvasGroup;
		private RectTransform m_Description;
		private RectTransform m_Name;
		private TweenSequence m_TwenInfoShow;
		private TweenSequence m_TweenInfoHide;

		public void Show(string name, string description, Sprite icon)
		{
			// The panel shows unless all three are empty. For example, a null name and description
			// with an icon still shows it, with only the image row.
			bool show = !(name.IsNullOrEmpty() && description.IsNullOrEmpty() && (icon == null));

			SetActive(show);

			if (!show)
			{
				return;
			}

			// Alpha 0 and an X scale of 0 are reset on every show, so the show sequence starts
			// from the same transparent, collapsed state each time.
			m_CanvasGroup.alpha                     = 0;
			m_CanvasGroup.transform.localScale      = new Vector3(0, 1, 1);
			SetName(name);
			SetDescription(description);
			SetIcon(icon);

			m_TwenInfoShow.BeginSequence();

			this.Frontend.AudioSource.PlayOneShot(m_ShowSound);

			OnShow();
		}

		public void Hide()
		{
			// An already inactive panel skips the hide sequence and sound.
			if (!gameObject.activeSelf)
			{
				return;
			}

			m_TweenInfoHide.BeginSequence();

			this.Frontend.AudioSource.PlayOneShot(m_HideSound);

			OnHide();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_TextName          = this.GetComponentInChildren<Text>("TextName", true);
			m_TextDescription   = this.GetComponentInChildren<Text>("TextDescription", true);
			m_Image             = this.GetComponentInChildren<Image>("Image", true);
			m_Name              = this.GetComponentInChildren<RectTransform>("Name",true);
			m_Description       = this.GetComponentInChildren<RectTransform>("Description", true);

			m_CanvasGroup       = GetComponent<CanvasGroup>();

			TweenSequence[] tweens = GetComponentsInChildren<TweenSequence>(true);

			// The sequence named "InfoShow" becomes the show tween and any other becomes the hide
			// tween. With several others, the last one found wins.
			foreach (TweenSequence t in tweens)
			{
				if (t.sequenceName == "InfoShow")
				{
					m_TwenInfoShow = t;
				}
				else
				{
					m_TweenInfoHide = t;
				}
			}

			// Starts with all three rows hidden and no sprite.
			SetName(null);
			SetDescription(null);
			SetIcon(null);
		}

		private void SetName(string text)
		{
			if (text.IsNullOrEmpty())
			{
				m_Name.gameObject.SetActive(false);
				return;
			}

			m_Name.gameObject.SetActive(true);
			m_TextName.text = text;
		}

		private void SetDescription(string text)
		{
			if (text.IsNullOrEmpty())
			{
				m_Description.gameObject.SetActive(false);
				return;
			}

			m_Description.gameObject.SetActive(true);
			m_TextDescription.text = text;
		}

		private void SetIcon(Sprite sprite)
		{
			m_Image.sprite = sprite;
			
			m_Image.gameObject.SetActive(sprite != null);
		}
	}
}
