/*
 * Intro view whose public Close only starts a fade-out tween. OnUpdate polls that tween every
 * frame and calls the base Close once the tween reports it is done.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    public class GameplayStartView : View
    {
        #region Variables

        TweenAlpha m_TweenFadeOut;

        #endregion

        public void Close()
        {
            m_TweenFadeOut.Begin();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_TweenFadeOut = GetComponent<TweenAlpha>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!m_TweenFadeOut.isDone)
                return;

            // closing this view
            base.Close();
        }
    }
}
