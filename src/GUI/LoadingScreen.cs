/*
 * Loads a scene asynchronously behind a progress panel, initializes the scene's IScene root, then
 * waits for a tap before starting it. LoadScene activates this object, resets the per-load state
 * and starts the coroutine. The coroutine shows progress, allows scene activation once loading
 * reaches 0.9, calls InitializeScene every frame until the found scene reports IsReady, then swaps
 * the progress panel for the touch-to-start prompt. OnPointerClick ends that wait: it starts the
 * scene and hides the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using Game.Gameplay;

namespace Game.GUI
{
    /// <summary>
    /// Loads a scene while showing it's load progress. Performs all the actions required
    /// for the GameManager to work correctly.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
        , IPointerClickHandler
    {
        [Game.Attributes.LocalizeID]
        [SerializeField]
        int m_DescriptionID;

        float m_LoadingProgress;
        bool m_IsSceneReady;
        bool m_IsSceneInitialized;
        /// <summary>
        /// Set when the prompt appears and cleared by the click; it gates OnPointerClick, so taps
        /// during loading do nothing.
        /// </summary>
        bool m_IsWaitingForPlayerStart;
        string m_SceneName;

        Image m_ProgressBar;
        Text m_TextTouchToStart;
        Image m_ImageTouchToStart;
        Text m_TextProgress;

        IScene m_Scene;
        Scene m_SceneToDestroy;
        RectTransform m_ProgressPanel;

        /// <summary>
        /// The object is activated before StartCoroutine, because Unity cannot start a coroutine on
        /// an inactive GameObject. Clearing m_Scene and the init flag makes each load search for
        /// its scene afresh.
        /// </summary>
        public void LoadScene(string sceneName)
        {
            this.gameObject.SetActive(true);
            m_SceneName = sceneName;
            m_IsSceneInitialized = false;
            m_Scene = null;
            m_SceneToDestroy = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            StartCoroutine(LoadScene_Coroutine(sceneName));
        }

        void Start()
        {
            m_TextTouchToStart = this.GetComponentInChildren<Text>("TextTouchToStart", true);
            m_ImageTouchToStart = this.GetComponentInChildren<Image>("ImageTouchToStart", true);
            m_TextProgress = this.GetComponentInChildren<Text>("TextProgress", true);
            m_ProgressBar = this.GetComponentInChildren<Image>("ImageProgressBar", true);
            m_ProgressPanel = this.GetComponentInChildren<RectTransform>("ProgressPanel", true);

            m_TextTouchToStart.gameObject.SetActive(false);
            m_ImageTouchToStart.gameObject.SetActive(false);
            m_ProgressPanel.gameObject.SetActive(true);
        }

        IEnumerator LoadScene_Coroutine(string sceneName)
        {
            // wait a little while GameManager transition fades out
            yield return null;

            // Load the scene asynchronously
            m_IsSceneReady = false;
            // The first yield also moves this call to a later frame, after Start has cached the UI
            // references of a freshly activated object.
            SetProgress(0.0f);

            yield return new WaitForSeconds(0.5f);

            var asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            // While activation is held back, Unity stops progress at 0.9 and isDone stays false;
            // the check below then allows activation, so the bar goes from 0.9 straight to the
            // loaded scene.
            asyncOperation.allowSceneActivation = false;

            // Wait until the level finish loading
            while (!asyncOperation.isDone)
            {
                SetProgress(asyncOperation.progress);

                if (asyncOperation.progress >= 0.9f)
                {
                    asyncOperation.allowSceneActivation = true;
                }
                yield return null;
            }

            // perform additional scene initializations until it is ready
            while (m_Scene == null || !m_Scene.IsReady)
            {
                InitializeScene();

                yield return null;
            }

            m_IsWaitingForPlayerStart = true;
            m_ProgressPanel.gameObject.SetActive(false);
            m_TextTouchToStart.gameObject.SetActive(true);
            m_ImageTouchToStart.gameObject.SetActive(true);

            // wait until the player clicks to start the scene
            while (m_IsWaitingForPlayerStart)
            {
                yield return null;
            }
        }

        void SetProgress(float progress)
        {
            m_LoadingProgress = progress;
            // Progress 0.9 shows as "90 %", and the {0:00} format pads values below ten, so 0.05
            // shows as "05 %".
            m_TextProgress.text = "{0:00} %".FormatWith(progress * 100);
            m_ProgressBar.fillAmount = progress;
        }

        void InitializeScene()
        {
            // Runs the scene's Initialize at most once per load; later calls return at once while
            // the coroutine waits for IsReady.
            if (m_IsSceneInitialized)
                return;

            // find the scene manager instance in the loaded scene
            for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; ++i)
            {
                var scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);

                // Matches by name among all loaded scenes, then looks for a root object named
                // "scene" in any letter case via ToLower. Without such a root the search stops for
                // this frame, and the coroutine tries again on the next.
                if (scene.name != m_SceneName)
                    continue;

                var rootObjects = scene.GetRootGameObjects();
                var sceneObject = System.Array.Find(rootObjects, (obj) => obj.name.ToLower() == "scene");

                if (sceneObject == null)
                    break;

                var sceneComponent = sceneObject.GetComponent<IScene>();

                // initialize the scene with level generation
                sceneComponent.Initialize();
                m_IsSceneInitialized = true;
                m_Scene = sceneComponent;
                break;
            }
        }

        #region EventSystems.IPointerClickHandler

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (!m_IsWaitingForPlayerStart)
                return;

            m_Scene.Start();
            // Deactivating the object also stops its coroutine, which was only looping in the wait
            // for this click.
            this.gameObject.SetActive(false);
            m_IsWaitingForPlayerStart = false;
        }

        #endregion
    }
}
