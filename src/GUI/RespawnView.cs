/*
 * Respawn overlay that fades in when opened. When Close is called it starts the fade-out tween,
 * and it only closes through the base view once that tween reports done, which OnUpdate checks on
 * every update.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;

namespace Game.GUI
{
    public class RespawnView : View
    {
        #region Private_Variables

        /*Private variables*/
        private TweenAlpha m_TweenFadeIn;
        private TweenAlpha m_TweenFadeOut;

        #endregion

        #region Constructors

        /*Public constructor*/
        public RespawnView(){}

        #endregion

        /// <summary>
        /// This method hides the base Close rather than overriding it, so a call through a View
        /// reference reaches View.Close and skips the fade.
        /// </summary>
        public void Close()
        {
            m_TweenFadeOut.Begin();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            TweenAlpha[] tweens = GetComponents<TweenAlpha>();
            foreach (TweenAlpha tween in tweens)
            {
                // Tweens are told apart only by MyTweenName, so the object must carry TweenAlpha
                // components named exactly FadeIn and FadeOut.
                if (tween.MyTweenName == "FadeIn") m_TweenFadeIn = tween;
                else if (tween.MyTweenName == "FadeOut") m_TweenFadeOut = tween;
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            m_TweenFadeIn.Begin();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_TweenFadeOut.isDone)
            {
                base.Close();
            }
        }
    }
}
