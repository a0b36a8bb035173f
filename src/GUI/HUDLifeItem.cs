/*
 * One life slot on the HUD, showing either a filled or an empty image as tracked by IsFilled.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDLifeItem : GUIBehaviour
	{
		private Image m_ImageFilled;
		private Image m_ImageEmpty;
		private bool m_IsFilled;

		public bool IsFilled
		{
			get
			{
				return m_IsFilled;
			}

			set
			{
				// Setting the property swaps both images as well as storing the flag, so the flag
				// and the visible image stay in step.
				SetFilled(value);
			}
		}

		/*==================================================================================================================*/

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ImageFilled   = this.GetComponentInChildren<Image>("ImageFilled", true);
			m_ImageEmpty    = this.GetComponentInChildren<Image>("ImageEmpty", true);

			// Every slot starts empty until a lives count fills it.
			SetFilled(false);
		}

		/*==================================================================================================================*/

		private void SetFilled(bool isFilled)
		{
			m_ImageFilled.gameObject.SetActive(isFilled);
			m_ImageEmpty.gameObject.SetActive(!isFilled);

			m_IsFilled = isFilled;
		}
	}
}
