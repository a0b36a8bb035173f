using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Gameplay
{
    /// <summary>
    /// The icon bubble over an agent: a child object with the Image "Icon" and an optional filled
    /// Image "Progress". It is shown with one icon or with several that take turns, turns to the
    /// camera, and is deactivated when hidden.
    /// </summary>
    public class EmoteHUDControl : MonoBehaviour
    {
        private readonly List<Sprite> m_Icons = new List<Sprite>(8);

        private Image m_Icon;
        private Image m_Progress;

        private FloatRange m_SwitchInterval;
        private float m_SwitchTime;
        private int m_IconIndex;

        public void Initialize()
        {
            m_Icon = this.GetComponentInChildren<Image>("Icon", true);
            m_Progress = this.GetComponentInChildren<Image>("Progress", true);
        }

        /// <summary>
        /// Shows the first icon and moves on to the next one after a random switch interval.
        /// </summary>
        public void Show(List<Sprite> icons, FloatRange switchInterval)
        {
            m_Icons.Clear();
            m_Icons.AddRangeNotNull(icons);
            m_SwitchInterval = switchInterval;
            m_SwitchTime = switchInterval.GetRandomValue();

            ShowIcon(0);
            gameObject.SetActive(true);
        }

        public void Show(Sprite icon)
        {
            m_Icons.Clear();
            m_Icon.sprite = icon;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            m_Icons.Clear();
            gameObject.SetActive(false);
        }

        public void SetProgress(float progress)
        {
            if (m_Progress != null)
            {
                m_Progress.fillAmount = progress;
            }
        }

        /// <summary>
        /// Takes the icons out of the turns; the first remaining one is shown if the current one
        /// was removed.
        /// </summary>
        public void RemoveIcons(Sprite[] icons)
        {
            if (icons == null || m_Icons.Count == 0)
            {
                return;
            }

            Sprite current = m_Icons[m_IconIndex];
            for (int i = 0; i < icons.Length; i++)
            {
                m_Icons.Remove(icons[i]);
            }

            int index = m_Icons.IndexOf(current);
            ShowIcon(index < 0 ? 0 : index);
        }

        private void Update()
        {
            Camera camera = Camera.main;
            if (camera != null)
            {
                transform.rotation = camera.transform.rotation;
            }

            if (m_Icons.Count < 2)
            {
                return;
            }

            m_SwitchTime -= Time.deltaTime;
            if (m_SwitchTime > 0.0f)
            {
                return;
            }

            m_SwitchTime = m_SwitchInterval.GetRandomValue();
            ShowIcon((m_IconIndex + 1) % m_Icons.Count);
        }

        private void ShowIcon(int index)
        {
            m_IconIndex = index;
            m_Icon.sprite = index < m_Icons.Count ? m_Icons[index] : null;
        }
    }
}
