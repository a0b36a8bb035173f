/*
 * Prepares the menu scene. Start loads the system language, initializes settings and in-app
 * purchases, collects every child ISceneObject including inactive ones, initializes them, and
 * finds the SceneManager on itself or a parent. It always reports itself ready and does nothing on
 * IScene.Start. StartGame asks that SceneManager to load the configured scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.GUI;
using Game.Settings;
using Game.Gameplay;
using Game.Marketing;
using Game.Localization;

namespace Game.Gameplay
{
    public class StartScene : BaseBehaviour, IScene
    {
        SceneManager m_SceneManager = null;

        [SerializeField]
        private string m_SceneName = "Vankovka";

        List<ISceneObject> m_SceneObjects = new List<ISceneObject>(32);

        public void StartGame()
        {
            // Requires a SceneManager on this object or a parent; without one, m_SceneManager
            // stays null.
            m_SceneManager.LoadScene(m_SceneName);
        }

        private void Start()
        {
            Initialize_Internal();
        }

        bool IScene.IsReady
        {
            get { return true; }
        }

        void IScene.Initialize()
        {
            Initialize_Internal();
        }

        void IScene.Start()
        {
        }

        private void Initialize_Internal()
        {
            LocalizationManager.LoadSystemLanguage();
            SettingsManager.Initialize();
            InAppPurchaseManager.Instance.Initialize();

            m_SceneObjects.AddRange(this.GetComponentsInChildren<ISceneObject>(true));

            m_SceneManager = this.GetComponentInParent<SceneManager>();

            foreach (ISceneObject sceneObject in m_SceneObjects)
            {
                sceneObject.Initialize(this);
            }
        }
    }
}
