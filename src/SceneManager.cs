/*
 * Loads scenes through a LoadingScreen. Start finds the template among its children, including
 * inactive ones. The first LoadScene call instantiates that template and marks it
 * DontDestroyOnLoad, so the same instance survives scene changes and serves later calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.GUI;

namespace Game
{
    public class SceneManager : MonoBehaviour
    {
        LoadingScreen m_LoadingScreenPrefab = null;
        LoadingScreen m_LoadingScreen = null;

        private void Start()
        {
            this.m_LoadingScreenPrefab = this.GetComponentInChildren<LoadingScreen>(true);
        }

        public void LoadScene(string sceneName)
        {
            if (m_LoadingScreen == null)
            {
                m_LoadingScreen = Instantiate<LoadingScreen>(this.m_LoadingScreenPrefab);
                DontDestroyOnLoad(m_LoadingScreen.gameObject);
            }

            m_LoadingScreen.LoadScene(sceneName);
        }
    }
}
