/*
 * Two-image toggle: turning IsOn on shows the ImageOn child and hides ImageOff, turning it off
 * does the reverse, and the flag always matches what is shown. Awake caches both images by name
 * and applies the inspector default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    public class SimpleToggleItem : MonoBehaviour
    {
        [SerializeField]
        bool m_IsOnDefault;

        Image m_ImageOn;
        Image m_ImageOff;

        bool m_IsOn;
        public bool IsOn
        {
            set { SetIsOn(value); }
            get { return m_IsOn; }
        }

        void Awake()
        {
            m_ImageOn = this.GetComponentInChildren<Image>("ImageOn", true);
            m_ImageOff = this.GetComponentInChildren<Image>("ImageOff", true);

            SetIsOn(m_IsOnDefault);
        }

        void SetIsOn(bool isOn)
        {
            m_IsOn = isOn;
            m_ImageOn.gameObject.SetActive(isOn);
            m_ImageOff.gameObject.SetActive(!isOn);
        }
    }
}
