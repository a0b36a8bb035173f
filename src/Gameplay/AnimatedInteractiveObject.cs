/*
 * Drives an Animator bool named "interaction" for interactive objects. An interaction sets the
 * bool true and, when m_Duration is positive, starts a countdown with an optional looping sound.
 * OnUpdate counts down and, when time runs out, stops the audio, clears the bool and calls the
 * OnDeactivated hook that subclasses override. m_FinishTime holds the seconds left, and
 * float.MinValue means no countdown is running. The protected SetAnimParam and Get helpers wrap
 * the Animator found at initialization.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Interactive object which support animation. Each child class should override OnDeactivated()
    /// </summary>
    public class AnimatedInteractiveObject : InteractiveObject
    {
        #region Serialized Fields

        [Header("Animated Interactive Object")]
        [SerializeField] private float m_Duration;
        [SerializeField] private AudioClip m_RunningSound;

        #endregion

        private int m_AnimParamID = Animator.StringToHash("interaction");

        private Animator m_Animator;
        private float m_FinishTime = float.MinValue;

        protected virtual void OnDeactivated() { }

        #region MonoBehaviour

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Animator = GetComponent<Animator>();
            // Falls back to the first Animator among the children when this object has none; the
            // helpers below assume one was found.
            m_Animator = (m_Animator == null) ? GetComponentInChildren<Animator>() : m_Animator;
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            SetAnimParam(m_AnimParamID, true);

            if (m_Duration <= 0f) return;

            // Each interaction restarts the countdown from the full duration, even if one is
            // already running.
            m_FinishTime = m_Duration;

            if (m_RunningSound == null) return;

            Audio.clip = m_RunningSound;
            Audio.loop = true;
            Audio.Play();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_IsInitialized == false) return;

            if (m_Duration <= 0f) return;

            // If this value (or m_Duration) is negative, duration timer will not start
            if (m_FinishTime == float.MinValue) return;

            // Example: with m_Duration 2 at 60 frames a second, about 120 frames pass before this
            // reaches zero or below and the object deactivates.
            m_FinishTime -= Time.deltaTime;
            if (m_FinishTime > 0f) return;

            // Going back to the sentinel stops further ticks until the next interaction.
            m_FinishTime = float.MinValue;
            Audio.Stop();

            SetAnimParam(m_AnimParamID, false);
            OnDeactivated();
        }

        #endregion

        #region Animation methods

        protected void SetAnimParam(string param, bool value)
        {
            m_Animator.SetBool(param, value);
        }

        protected void SetAnimParam(int param, bool value)
        {
            m_Animator.SetBool(param, value);
        }

        protected void SetAnimParam(string param, int value)
        {
            m_Animator.SetInteger(param, value);
        }

        protected void SetAnimParam(string param, float value)
        {
            m_Animator.SetFloat(param, value);
        }

        protected bool GetBoolAnimParam(string param)
        {
            return m_Animator.GetBool(param);
        }

        protected int GetIntAnimParam(string param)
        {
            return m_Animator.GetInteger(param);
        }

        protected float GetFloatAnimParam(string param)
        {
            return m_Animator.GetFloat(param);
        }

        #endregion
    }
}
