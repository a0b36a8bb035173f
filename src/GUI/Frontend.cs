using System.Collections.Generic;
using UnityEngine;
using Game.Gameplay;

namespace Game.GUI
{
    /// <summary>
    /// Root of a scene's GUI: initializes every GUIBehaviour and screen under it and keeps the open
    /// views. Pushed views and dialogs lie over the open view, which stays as it is.
    /// </summary>
    public class Frontend : MonoBehaviour, ISceneObject
    {
        /// <summary>
        /// Open views, the last one on top.
        /// </summary>
        private readonly List<View> m_Views = new List<View>(4);
        private readonly List<View> m_Dialogs = new List<View>(2);
        private IScreenController[] m_Screens;

        public IScene Scene { get; private set; }
        public GameplayDirector GameplayDirector { get; private set; }
        public AudioSource AudioSource { get; private set; }
        public List<GUIBehaviour> Behaviours { get; private set; }

        internal bool IsInitialized { get; private set; }

        bool ISceneObject.IsReadyForActivation
        {
            get { return IsInitialized; }
        }

        /// <summary>
        /// Closes the open views and their dialogs, then opens T.
        /// </summary>
        public T Show<T>() where T : View
        {
            CloseAll(m_Dialogs);
            CloseAll(m_Views);

            return Open<T>(m_Views);
        }

        /// <summary>
        /// Opens T over the open view; closing T returns to it.
        /// </summary>
        public T Push<T>() where T : View
        {
            return Open<T>(m_Views);
        }

        public T ShowDialog<T>() where T : View
        {
            return Open<T>(m_Dialogs);
        }

        void ISceneObject.Initialize(IScene scene)
        {
            Scene = scene;
            GameplayDirector = FindObjectOfType<GameplayDirector>();
            AudioSource = GetComponent<AudioSource>();
            Behaviours = new List<GUIBehaviour>(GetComponentsInChildren<GUIBehaviour>(true));

            foreach (var behaviour in Behaviours)
                behaviour.Initialize(this);

            m_Screens = GetComponentsInChildren<IScreenController>(true);
            foreach (var screen in m_Screens)
                screen.Initialize(this);

            // The first view the layout has active is opened; any other active one is deactivated.
            View open = null;
            foreach (var behaviour in Behaviours)
            {
                var view = behaviour as View;
                if (view == null || !view.gameObject.activeSelf)
                    continue;

                if (open == null)
                {
                    open = view;
                    Open(view, m_Views);
                }
                else
                {
                    view.gameObject.SetActive(false);
                }
            }

            IsInitialized = true;
        }

        void ISceneObject.Start(IScene scene)
        {
        }

        internal void Add(GUIBehaviour behaviour)
        {
            Behaviours.Add(behaviour);
            behaviour.Initialize(this);
        }

        internal void OnViewClosed(View view)
        {
            m_Views.Remove(view);
            m_Dialogs.Remove(view);
        }

        private T Open<T>(List<View> list) where T : View
        {
            var view = Behaviours.Find(obj => obj is T) as T;
            if (view == null)
            {
                Debug.LogError("Frontend: no view " + typeof(T).Name);
                return null;
            }

            Open(view, list);
            return view;
        }

        private void Open(View view, List<View> list)
        {
            view.Close();
            list.Add(view);
            view.Open();
        }

        private void CloseAll(List<View> list)
        {
            // Closing removes the view from the list.
            foreach (var view in list.ToArray())
                view.Close();
        }

        private void OnDestroy()
        {
            if (!IsInitialized)
                return;

            foreach (var screen in m_Screens)
                screen.Deinitialize();

            foreach (var behaviour in Behaviours)
                behaviour.Deinitialize();
        }
    }
}
