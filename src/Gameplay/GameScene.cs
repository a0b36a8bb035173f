/*
 * Boots the gameplay scene in two phases over its child ISceneObjects. Initialization hides the
 * controls, collects every child (inactive ones too) and calls Initialize on each. Start shows the
 * controls and calls Start on each. When a LoadingScreen exists, the phases are left to be driven
 * through the IScene members, with IsReady reporting whether all objects are ready. Without one,
 * Start runs both phases itself in a coroutine and switches difficulty to DEBUG. FinishGame
 * returns to the menu scene, either at once or after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.GUI;
using Game.Marketing;
using Game.Localization;

namespace Game.Gameplay
{
    public class GameScene : BaseBehaviour, IScene
    {
        [SerializeField]
        private GameObject m_Controls;

        List<ISceneObject> m_SceneObjects = new List<ISceneObject>(32);

        public Game.GUI.Frontend Frontend
        { get; private set; }

        public void FinishGame(bool isSuccess, bool immediately = false)
        {
            // An immediate finish loads the menu scene within this call; otherwise a coroutine
            // first waits its default five seconds.
            if (immediately)
            {
                ExitToMainMenu();
                return;
            }

            StartCoroutine(ExitToMainMenu_Coroutine());
        }

        private void Start()
        {
            // Game Scene will standalone load only in development.
            Messages.Initialize();
            LoadingScreen loadingScreen = FindObjectOfType<LoadingScreen>();
            if (loadingScreen == null)
            {
                StartCoroutine(this.StartScene_Coroutine());
                UserSettings.SetDifficulty(EDifficulty.DEBUG);
            }
        }

        private void OnDestroy()
        {
            Messages.Deinitialize();
        }

        bool IScene.IsReady
        {
            get { return GetIsReady(); }
        }

        void IScene.Initialize()
        {
            Debug.Log("Game Scene Initialize");
            Initialize_Internal();
        }

        void IScene.Start()
        {
            Debug.Log("Game Scene Start");
            StartScene_Internal();
        }

        private void Initialize_Internal()
        {
            LocalizationManager.LoadSystemLanguage();

            ActivateControls(false);
            // Passing true includes inactive children, so objects disabled in the hierarchy still
            // receive Initialize.
            m_SceneObjects.AddRange(this.GetComponentsInChildren<ISceneObject>(true));
            foreach (ISceneObject sceneObject in m_SceneObjects)
            {
                sceneObject.Initialize(this);

                // If several children are Frontends, the last one in the list is the one kept.
                if (sceneObject is Game.GUI.Frontend obj)
                {
                    Frontend = obj;
                }
            }
        }

        private void StartScene_Internal()
        {
            ActivateControls(true);
            foreach (ISceneObject sceneObject in m_SceneObjects)
            {
                sceneObject.Start(this);
            }
        }

        private IEnumerator StartScene_Coroutine()
        {
            this.Initialize_Internal();
            // One frame passes after initialization before readiness is polled. The loop then
            // checks once per frame until every object reports IsReadyForActivation.
            yield return null;

            while (!GetIsReady())
            {
                yield return null;
            }

            this.StartScene_Internal();
        }

        private bool GetIsReady()
        {
            // With no scene objects the loop never runs and the scene counts as ready.
            for (int i = 0; i < m_SceneObjects.Count; i++)
            {
                ISceneObject sceneObject = m_SceneObjects[i];
                if (!sceneObject.IsReadyForActivation)
                {
                    return false;
                }
            }

            return true;
        }

        private IEnumerator ExitToMainMenu_Coroutine(float waitBeforeFinish = 5.0f)
        {
            yield return new WaitForSeconds(waitBeforeFinish);
            ExitToMainMenu();
        }

        private void ExitToMainMenu()
        {
            RateUsManager.CheckRateUsState = true;
            UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
        }

        private void ActivateControls(bool isActive)
        {
            if (m_Controls == null)
            {
                return;
            }

            m_Controls.SetActive(isActive);
        }
    }
}
