using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.GUI;

namespace Game.Content
{
    /// <summary>
    /// Builds the level's GUI under its scene root: an EventSystem, the touch controls and the
    /// Frontend with the InGameScreen (every HUD control) and the level's views. Tweens are short,
    /// so that the views open and close within a second.
    /// </summary>
    public static class GameUIContent
    {
        /// <summary>
        /// Returns the Frontend; controls is the touch controls object ("Controls", with the
        /// joystick and the touch pad) for GameScene.m_Controls.
        /// </summary>
        public static GameObject BuildFrontend(Transform sceneRoot, out GameObject controls)
        {
            ContentUtils.Create<EventSystem>("EventSystem", sceneRoot);

            controls = ContentUtils.Create("Controls", sceneRoot);
            ContentUtils.Create<ETCJoystick>("Joystick", controls.transform);
            ContentUtils.Create<ETCTouchPad>("TouchPad", controls.transform);

            var frontend = ContentUtils.Create<Frontend>("Frontend", sceneRoot);
            frontend.gameObject.AddComponent<AudioSource>();

            BuildHUD(ContentUtils.Create<InGameScreen>("InGameScreen", frontend.transform).transform);

            // The layout's first active view is the one the Frontend opens (it deactivates the
            // others); GameSuccessView is active too, as it finds its trophies among its active
            // children when it initializes.
            BuildGameplayStartView(frontend.transform);
            BuildBustedView(frontend.transform);
            BuildRespawnView(frontend.transform);
            BuildGameOverView(frontend.transform);
            BuildGameSuccessView(frontend.transform);
            BuildPauseView(frontend.transform);
            BuildOptionsView(frontend.transform);

            return frontend.gameObject;
        }

        #region HUD

        private static void BuildHUD(Transform hud)
        {
            // One life item per possible life (GameSettings.MaxLives).
            Transform lives = UIContent.Element<HUDLivesControl>("HUDLivesControl", hud).transform;
            for (int i = 1; i <= 4; i++)
            {
                Transform life = UIContent.Element<HUDLifeItem>("Life" + i, lives).transform;
                UIContent.Image("ImageFilled", life);
                UIContent.Image("ImageEmpty", life);
            }

            BuildWishCounter(hud);

            Transform pause = UIContent.Element<HUDPauseControl>("HUDPauseControl", hud).transform;
            UIContent.Button("ButtonPause", pause, 1148);

            Transform alert = UIContent.Element<HUDAlertControl>("HUDAlertControl", hud).transform;
            UIContent.Image("ImageAlert", alert, 1152, false);

            // The crouch control lies in the crosshair, which every (re)spawn shows again: the
            // HUD hidden on a catch comes back with it.
            Transform crosshair = UIContent.Element<HUDCrosshairControl>("HUDCrosshairControl", hud).transform;
            UIContent.Image("ImageBasic", crosshair);
            UIContent.Image("ImageInteraction", crosshair, false);
            Transform crouch = UIContent.Element<HUDCrouchControl>("HUDCrouchControl", crosshair).transform;
            Transform buttonCrouch = UIContent.Button("ButtonCrouch", crouch).transform;
            UIContent.Image("ImageCrouch", buttonCrouch, 1142);
            UIContent.Image("ImageStand", buttonCrouch, 1143, false);

            Transform pickup = UIContent.Element<HUDPickupControl>("HUDPickupControl", hud).transform;
            UIContent.Button("ButtonTake", pickup, 1145);
            BuildItemInfo(pickup);
            BuildHint(pickup);

            Transform interaction = UIContent.Element<HUDInteractionControl>("HUDInteractionControl", hud).transform;
            Transform buttonUse = UIContent.Button("ButtonUse", interaction).transform;
            UIContent.Image("ImageUse", buttonUse, 1144);
            BuildItemInfo(interaction);
            BuildHint(interaction);

            Transform hide = UIContent.Element<HUDHideControl>("HUDHideControl", hud).transform;
            Transform buttonHide = UIContent.Button("ButtonHide", hide).transform;
            UIContent.Image("ImageHide", buttonHide, 1140);
            UIContent.Image("ImageUnhide", buttonHide, 1141);

            Transform drop = UIContent.Element<HUDDropControl>("HUDDropControl", hud, false).transform;
            UIContent.Button("ButtonDrop", drop, 1146);

            Transform attack = UIContent.Element<HUDAttackControl>("HUDAttackControl", hud, false).transform;
            UIContent.Button("ButtonAttack", attack, 1147);

            Transform trapEscape = UIContent.Element<HUDTrapEscapeControl>("HUDTrapEscapeControl", hud, false).transform;
            UIContent.Label("TextHold", trapEscape, 1149);
            UIContent.Fill("Progress", trapEscape);

            // Its text is looked up among active children when it initializes; it then hides itself.
            Transform message = UIContent.Element<HUDMessageControl>("HUDMessageControl", hud).transform;
            UIContent.Text("Text", message);

            var quickInfo = UIContent.Element<HUDQuickInfo>("HUDQuickInfo", hud, false);
            UIContent.Text("Text", quickInfo.transform);
            UIContent.Text("TextDescription", quickInfo.transform);
            quickInfo.gameObject.AddComponent<TweenSequence>().tweens = new Tweener[] { Pop(quickInfo.gameObject) };
        }

        /// <summary>
        /// A tap on it opens the pause view; TextCurrent and TextMax are looked up among its active
        /// children, so it is active in the layout.
        /// </summary>
        private static void BuildWishCounter(Transform hud)
        {
            var counter = UIContent.Element<HUDWishCounterControl>("HUDWishCounterControl", hud);
            Transform transform = counter.transform;
            UIContent.Label("TextWishes", transform, 1150);
            UIContent.Text("TextCurrent", transform, "0");
            UIContent.Text("TextMax", transform, "0");
            UIContent.Fill("ImageFill", transform);
            UIContent.Image("IconExit", transform, 1153, false);

            var hint = UIContent.Image("ImageHint", transform, 1151);
            var tutorial = hint.gameObject.AddComponent<TweenTransforms>();
            tutorial.duration = 0.5f;

            counter.gameObject.AddComponent<TweenSequence>().tweens = new Tweener[] { Pop(counter.gameObject) };
        }

        /// <summary>
        /// The name, description and icon of the aimed item; the "InfoShow" sequence fades it in
        /// and opens it, the other one fades it out.
        /// </summary>
        private static void BuildItemInfo(Transform parent)
        {
            var info = UIContent.Element<HUDItemInfo>("HUDItemInfo", parent, false);
            GameObject gameObject = info.gameObject;
            gameObject.AddComponent<CanvasGroup>();

            UIContent.Text("TextName", UIContent.Panel("Name", info.transform));
            UIContent.Text("TextDescription", UIContent.Panel("Description", info.transform));
            UIContent.Image("Image", info.transform);

            var open = gameObject.AddComponent<TweenTransforms>();
            open.loop = false;
            open.from = new Vector3(0, 1, 1);
            open.to = Vector3.one;
            open.duration = 0.15f;

            var show = gameObject.AddComponent<TweenSequence>();
            show.sequenceName = "InfoShow";
            show.tweens = new Tweener[] { Fade(gameObject, 0, 1, 0.15f), open };

            var hide = gameObject.AddComponent<TweenSequence>();
            hide.sequenceName = "InfoHide";
            hide.tweens = new Tweener[] { Fade(gameObject, 1, 0, 0.15f) };
        }

        /// <summary>
        /// What blocks an item or an interaction, one HUDHintItem per entry (more are copied from
        /// the first); hidden until a hint is shown.
        /// </summary>
        private static void BuildHint(Transform parent)
        {
            var hint = UIContent.Element<HUDHintControl>("HUDHintControl", parent, false);
            hint.gameObject.AddComponent<Animator>();
            UIContent.Text("TextHeader", hint.transform);

            Transform item = UIContent.Element<HUDHintItem>("HintItem", hint.transform).transform;
            UIContent.Image("Icon", item);
            UIContent.Text("Text", item);
        }

        #endregion

        #region Views

        /// <summary>
        /// Opened first; its TweenAlpha fades it out when the round starts.
        /// </summary>
        private static void BuildGameplayStartView(Transform frontend)
        {
            var view = UIContent.Element<GameplayStartView>("GameplayStartView", frontend);
            view.gameObject.AddComponent<CanvasGroup>();
            Fade(view.gameObject, 1, 0, 0.5f);
            UIContent.Label("TextTitle", view.transform, 1100);
        }

        private static void BuildBustedView(Transform frontend)
        {
            var view = UIContent.Element<BustedView>("BustedView", frontend, false);
            view.gameObject.AddComponent<CanvasGroup>();
            view.gameObject.AddComponent<TweenSequence>().tweens = new Tweener[] { Fade(view.gameObject, 0, 1, 0.3f) };
            view.Set("m_OpenSound", new BustedView.SoundInfo())
                .Set("m_BustedSound", new BustedView.SoundInfo())
                .Set("m_CloseSound", new BustedView.SoundInfo());
            UIContent.Label("TextTitle", view.transform, 1101);
        }

        private static void BuildRespawnView(Transform frontend)
        {
            var view = UIContent.Element<RespawnView>("RespawnView", frontend, false);
            view.gameObject.AddComponent<CanvasGroup>();
            Fade(view.gameObject, 0, 1, 0.3f).MyTweenName = "FadeIn";
            Fade(view.gameObject, 1, 0, 0.3f).MyTweenName = "FadeOut";
            UIContent.Label("TextTitle", view.transform, 1102);
        }

        private static void BuildGameOverView(Transform frontend)
        {
            Transform view = UIContent.Element<GameOverView>("GameOverView", frontend, false).transform;
            UIContent.Label("TextTitle", view, 1103);
            UIContent.Button("Button", view, 1104);
        }

        /// <summary>
        /// Three trophies (by attempts) and the secret room, each a SimpleToggleItem.
        /// </summary>
        private static void BuildGameSuccessView(Transform frontend)
        {
            Transform view = UIContent.Element<GameSuccessView>("GameSuccessView", frontend).transform;
            UIContent.Label("TextTitle", view, 1110);

            Transform trophies = UIContent.Panel("Trophies", view);
            UIContent.Label("TextTrophies", trophies, 1111);
            for (int i = 1; i <= 3; i++)
            {
                Toggle("Trophy" + i, trophies);
            }

            Transform secretRoom = UIContent.Panel("SecretRoom", view);
            UIContent.Label("TextSecretRoom", secretRoom, 1112);
            Toggle("SecretRoomFound", secretRoom);

            UIContent.Label("TextPlayTimeLabel", view, 1113);
            UIContent.Text("TextPlayTime", view);
            UIContent.Button("Button", view, 1104);
        }

        private static void BuildPauseView(Transform frontend)
        {
            Transform view = UIContent.Element<PauseView>("PauseView", frontend, false).transform;
            UIContent.Label("TextTitle", view, 1120);

            // The inventory: a disabled item template in its grid, the details of the selected
            // item in their own panels (hidden while empty) and the empty notice.
            Transform inventory = UIContent.Element<InventoryControl>("InventoryControl", view, false).transform;
            Transform inventoryItem = ListTemplate<InventoryItemControl>(inventory, "TextInventory", 1121, "InventoryItem");
            UIContent.Text("TextName", inventoryItem);
            UIContent.Text("TextDetailName", UIContent.Panel("DetailName", inventory));
            UIContent.Text("TextDetailDescription", UIContent.Panel("DetailDescription", inventory));
            UIContent.Label("TextEmpty", inventory, 1122);

            // The wish list: a disabled item template in its grid, ticked when fulfilled.
            Transform wishList = UIContent.Element<HUDWishListControl>("HUDWishListControl", view, false).transform;
            Transform wishItem = ListTemplate<WishListItemControl>(wishList, "TextWishList", 1123, "WishListItem");
            UIContent.Image("ImageCheckBox", wishItem, false);
            Toggle("Fulfilled", wishItem);

            UIContent.Button("ButtonBack", view, 1015);
        }

        private static void BuildOptionsView(Transform frontend)
        {
            Transform view = UIContent.Element<OptionsView>("OptionsView", frontend, false).transform;
            UIContent.Label("TextTitle", view, 1130);

            UIContent.Label("TextSensitivity", view, 1131);
            ContentUtils.Create<Slider>("SliderSensitivity", view);
            UIContent.Label("TextMusicVolume", view, 1132);
            var music = ContentUtils.Create<Slider>("SliderMusicVolume", view);
            music.minValue = 0;
            music.maxValue = 1;

            UIContent.Button("ButtonBack", view, 1015);
            UIContent.Button("ButtonExit", view, 1133);
            UIContent.Button("ButtonGhostMode", view, 1134);
            UIContent.Button("ButtonHUDVisibility", view, 1135);
        }

        #endregion

        /// <summary>
        /// A list's label and its grid with a disabled item template: a Button with its Image, the
        /// item control T and the child image "Image".
        /// </summary>
        private static Transform ListTemplate<T>(Transform list, string labelName, int labelID, string itemName) where T : Component
        {
            UIContent.Label(labelName, list, labelID);
            Transform grid = ContentUtils.Create<GridLayoutGroup>("Grid", list).transform;
            var item = UIContent.Element<Button>(itemName, grid, false);
            item.gameObject.AddComponent<Image>();
            item.gameObject.AddComponent<T>();
            UIContent.Image("Image", item.transform);
            return item.transform;
        }

        /// <summary>
        /// A SimpleToggleItem with its on and off images.
        /// </summary>
        private static void Toggle(string name, Transform parent)
        {
            Transform toggle = ContentUtils.Create<SimpleToggleItem>(name, parent).transform;
            UIContent.Image("ImageOn", toggle);
            UIContent.Image("ImageOff", toggle);
        }

        private static TweenAlpha Fade(GameObject gameObject, float from, float to, float duration)
        {
            var tween = gameObject.AddComponent<TweenAlpha>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            return tween;
        }

        /// <summary>
        /// A short pop in scale, back to the normal size.
        /// </summary>
        private static TweenTransforms Pop(GameObject gameObject)
        {
            var tween = gameObject.AddComponent<TweenTransforms>();
            tween.loop = false;
            tween.from = new Vector3(1.2f, 1.2f, 1.2f);
            tween.to = Vector3.one;
            tween.duration = 0.2f;
            return tween;
        }
    }
}
