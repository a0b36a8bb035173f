using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.GUI;
using Game.Gameplay;

namespace Game.Content
{
    /// <summary>
    /// Builds the start scene "StartScene": the SceneManager with its inactive loading screen, and
    /// under it the StartScene with an EventSystem and the main menu's Frontend (StartView,
    /// DifficultySelectionView, RateUsView).
    /// </summary>
    public static class StartSceneContent
    {
        public static void Build()
        {
            Transform sceneManager = ContentUtils.Create<SceneManager>("SceneManager").transform;
            BuildLoadingScreen(sceneManager);

            var startScene = ContentUtils.Create<StartScene>("StartScene", sceneManager);
            startScene.Set("m_SceneName", "Vankovka");

            ContentUtils.Create<EventSystem>("EventSystem", startScene.transform);

            var frontend = ContentUtils.Create<Frontend>("Frontend", startScene.transform);
            frontend.gameObject.AddComponent<AudioSource>();
            frontend.gameObject.AddComponent<StartScreen>();

            BuildStartView(frontend.transform);
            BuildDifficultySelectionView(frontend.transform);
            BuildRateUsView(frontend.transform);
        }

        /// <summary>
        /// The SceneManager copies it for each load and keeps the copy (DontDestroyOnLoad); a tap on
        /// "touch to start" reaches the LoadingScreen through its parents.
        /// </summary>
        private static void BuildLoadingScreen(Transform sceneManager)
        {
            var loadingScreen = UIContent.Element<LoadingScreen>("LoadingScreen", sceneManager, false);

            Transform progressPanel = UIContent.Panel("ProgressPanel", loadingScreen.transform);
            UIContent.Label("TextLoading", progressPanel, 1030);
            UIContent.Text("TextProgress", progressPanel);
            UIContent.Fill("ImageProgressBar", progressPanel);

            UIContent.Label("TextTouchToStart", loadingScreen.transform, 1031);
            UIContent.Image("ImageTouchToStart", loadingScreen.transform);
        }

        private static void BuildStartView(Transform frontend)
        {
            Transform view = UIContent.Element<StartView>("StartView", frontend).transform;
            UIContent.Label("TextTitle", view, 1000);
            UIContent.Button("ButtonStart", view, 1001);
            UIContent.Button("ButtonStore", view, 1002);
            UIContent.Button("ButtonRateUs", view, 1003);
        }

        /// <summary>
        /// One item per difficulty (DEBUG aside).
        /// </summary>
        private static void BuildDifficultySelectionView(Transform frontend)
        {
            Transform view = UIContent.Element<DifficultySelectionView>("DifficultySelectionView", frontend, false).transform;
            UIContent.Label("TextTitle", view, 1010);

            Transform items = UIContent.Panel("Difficulties", view);
            Item(items, EDifficulty.Practice, 1011);
            Item(items, EDifficulty.Easy, 1012);
            Item(items, EDifficulty.Normal, 1013);
            Item(items, EDifficulty.Hard, 1014);

            UIContent.Button("ButtonStart", view, 1001);
            UIContent.Button("ButtonBack", view, 1015);
        }

        /// <summary>
        /// "DifficultyEasy" with its label "Easy"; a tap on the label reaches the item.
        /// </summary>
        private static void Item(Transform items, EDifficulty difficulty, int labelID)
        {
            var item = ContentUtils.Create<DifficultyItem>("Difficulty" + difficulty, items);
            item.Set("m_Difficulty", difficulty);
            item.gameObject.AddComponent<Image>();
            UIContent.Label(difficulty.ToString(), item.transform, labelID);
        }

        private static void BuildRateUsView(Transform frontend)
        {
            Transform view = UIContent.Element<RateUsView>("RateUsView", frontend, false).transform;
            UIContent.Label("TextTitle", view, 1020);
            UIContent.Button("ButtonLater", view, 1021);
            UIContent.Button("ButtonRateUs", view, 1003);
        }
    }
}
