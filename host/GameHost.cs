using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Content;
using Game.GUI;
using Game.Gameplay;

namespace Game.Host
{
    /// <summary>
    /// Unity's part: registers the game's content with the engine stand-in, loads the start scene
    /// and runs frames from typed commands, the phone's touch screen; prints the screen as text.
    /// </summary>
    public class GameHost
    {
        private readonly TextWriter m_Out;

        public GameHost(TextWriter output)
        {
            m_Out = output;
        }

        /// <summary>
        /// Registers the content, reads back the saved prefs, seeds Random (from the clock unless a
        /// seed is given) and opens the start scene.
        /// </summary>
        public void Start(int? seed = null)
        {
            EngineHost.Reset();
            EngineHost.LoadPrefs();
            // The seed is set before any content is built, so the prefabs and the start scene draw
            // the same random sequence for the same seed.
            UnityEngine.Random.InitState(seed ?? Environment.TickCount);

            EngineHost.BuildPrefabs(() =>
            {
                foreach (KeyValuePair<string, UnityEngine.Object> asset in GameAssets.Create())
                {
                    EngineHost.RegisterAsset(asset.Key, asset.Value);
                }
            });
            EngineHost.RegisterScene("StartScene", StartSceneContent.Build);
            EngineHost.RegisterScene("Vankovka", VankovkaContent.Build);

            UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
            // In Unity, LoadScene takes effect on the next frame, so one Step makes the start
            // scene current before the first command runs.
            EngineHost.Step();
        }

        /// <summary>
        /// Runs one command line; false when the command is quit.
        /// </summary>
        public bool Execute(string line)
        {
            // Runs of spaces and tabs count as one separator. A blank line or one starting with #
            // does nothing and keeps the session going.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }

            // The rest of the line is rejoined with single spaces, so "tap  Play   Button" touches
            // "Play Button". With no words after the command, the argument is null.
            string argument = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    Pointer(argument, EngineHost.Click);
                    break;
                case "press":
                    Pointer(argument, EngineHost.PointerDown);
                    break;
                case "release":
                    Pointer(argument, EngineHost.PointerUp);
                    break;
                case "slide":
                    Slide(words);
                    break;
                case "key":
                    KeyCode key;
                    if (argument == null || !Enum.TryParse(argument, true, out key))
                    {
                        m_Out.WriteLine("no such key: {0}", argument);
                        break;
                    }
                    EngineHost.PressKey(key);
                    // A key press gets two frames, while a tap or a button gets one.
                    EngineHost.Step();
                    EngineHost.Step();
                    break;
                case "button":
                    EngineHost.PressButton(argument);
                    EngineHost.Step();
                    break;
                case "move":
                    Hold("MoveHorizontal", "MoveVertical", words);
                    break;
                case "look":
                    Hold("HorizontalLook", "VerticalLook", words);
                    break;
                case "wait":
                    EngineHost.Run(Number(words, 1, 1.0f));
                    break;
                case "screen":
                    m_Out.Write(Screen());
                    break;
                case "world":
                    m_Out.Write(World());
                    break;
                case "quit":
                    return false;
                default:
                    m_Out.WriteLine("unknown command: {0} (tap, press, release, slide, key, button, move, look, wait, screen, world, quit)", words[0]);
                    break;
            }
            return true;
        }

        private void Pointer(string name, Func<string, bool> send)
        {
            // A missing name and a refused touch print the same message, and a frame runs either
            // way.
            if (name == null || !send(name))
            {
                m_Out.WriteLine("nothing to touch named {0}", name);
            }
            EngineHost.Step();
        }

        /// <summary>
        /// slide NAME VALUE: the active slider named NAME is dragged to VALUE.
        /// </summary>
        private void Slide(string[] words)
        {
            // Only words[1] is taken as the name, so unlike tap, a slider name cannot contain
            // spaces.
            GameObject target = words.Length > 1 ? EngineHost.FindActive(words[1]) : null;
            Slider slider = target != null ? target.GetComponent<Slider>() : null;
            if (slider == null)
            {
                m_Out.WriteLine("nothing to touch named {0}", words.Length > 1 ? words[1] : null);
            }
            else
            {
                // A missing or unreadable value keeps the slider where it is.
                slider.value = Number(words, 2, slider.value);
            }
            EngineHost.Step();
        }

        private static void Hold(string horizontal, string vertical, string[] words)
        {
            // Each axis defaults to 0 and the duration to 1 s, so "move 0 1 2" holds MoveVertical
            // at 1 for two seconds.
            EngineHost.SetAxis(horizontal, Number(words, 1, 0.0f));
            EngineHost.SetAxis(vertical, Number(words, 2, 0.0f));
            EngineHost.Run(Number(words, 3, 1.0f));
            // Both axes go back to 0 afterwards, so the input does not stay held into later
            // commands.
            EngineHost.SetAxis(horizontal, 0.0f);
            EngineHost.SetAxis(vertical, 0.0f);
        }

        private static float Number(string[] words, int index, float fallback)
        {
            float value;
            // The invariant culture makes "0.5" parse the same under any system locale. A missing
            // word or bad number gives the fallback.
            if (words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return fallback;
        }

        /// <summary>
        /// Each active view and HUD control (and the loading screen) with its shown texts,
        /// buttons, toggles and fills.
        /// </summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (GameObject root in EngineHost.RootObjects)
            {
                foreach (MonoBehaviour owner in root.GetComponentsInChildren<MonoBehaviour>(false))
                {
                    // A GUIBehaviour inside another one is skipped here, because the outer one's
                    // Describe already lists its children. A LoadingScreen is always listed.
                    bool isNested = owner.transform.parent != null && owner.transform.parent.GetComponentInParent<GUIBehaviour>() != null;
                    if ((owner is GUIBehaviour && !isNested) || owner is LoadingScreen)
                    {
                        text.AppendLine(owner.name);
                        Describe(owner.transform, text);
                    }
                }
            }
            return text.ToString();
        }

        private static void Describe(Transform node, StringBuilder text)
        {
            foreach (Transform child in node)
            {
                CanvasGroup group = child.GetComponent<CanvasGroup>();
                // Skipping before the recursion hides the whole subtree of an inactive child or a
                // fully transparent group.
                if (!child.gameObject.activeInHierarchy || (group != null && group.alpha <= 0.0f))
                {
                    continue;
                }

                Text label = child.GetComponent<Text>();
                Image image = child.GetComponent<Image>();
                SimpleToggleItem toggle = child.GetComponent<SimpleToggleItem>();
                Slider slider = child.GetComponent<Slider>();
                // Only the first matching case prints, so a button shows just its name even when
                // it carries a label.
                if (child.GetComponent<Button>() != null)
                {
                    text.AppendFormat("  [{0}]", child.name).AppendLine();
                }
                else if (label != null && !string.IsNullOrEmpty(label.text))
                {
                    // "\n\r" is replaced before "\n", so that pair becomes one space instead of
                    // two, and each control stays on one line.
                    text.AppendFormat("  {0}: {1}", child.name, label.text.Replace("\n\r", " ").Replace("\n", " ")).AppendLine();
                }
                else if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == child.gameObject)
                {
                    text.AppendFormat("  {0} (selected)", child.name).AppendLine();
                }
                else if (toggle != null)
                {
                    text.AppendFormat("  {0}: {1}", child.name, toggle.IsOn ? "on" : "off").AppendLine();
                    // A toggle's children are never listed.
                    continue;
                }
                else if (slider != null)
                {
                    text.AppendFormat(CultureInfo.InvariantCulture, "  {0}: {1:0.##} ({2:0.##}..{3:0.##})", child.name, slider.value, slider.minValue, slider.maxValue).AppendLine();
                }
                else if (image != null && image.type == Image.Type.Filled)
                {
                    // A fill of 0.42 prints as "42 %".
                    text.AppendFormat(CultureInfo.InvariantCulture, "  {0}: {1:0} %", child.name, image.fillAmount * 100.0f).AppendLine();
                }
                else if (image != null && child.childCount == 0)
                {
                    // Only leaf images are listed, so a background that holds other controls adds
                    // no line.
                    text.AppendFormat("  ({0}{1})", child.name, image.sprite != null ? ": " + image.sprite.name : string.Empty).AppendLine();
                }

                Describe(child, text);
            }
        }

        /// <summary>
        /// What the camera sees: the player's position, heading, lives and wishes, and the level's
        /// objects ahead with distance and bearing (degrees, right positive).
        /// </summary>
        private static string World()
        {
            var director = UnityEngine.Object.FindObjectOfType<GameplayDirector>();
            if (director == null || director.Player == null)
            {
                return "no level is running\n";
            }

            var text = new StringBuilder();
            Player player = director.Player;
            Vector3 position = player.Position;
            Vector3 forward = player.Forward;
            float heading = Degrees(forward);
            // Degrees gives -180..180, and this maps it to 0..360, so -90 prints as 270.
            text.AppendFormat(CultureInfo.InvariantCulture, "player at ({0:0.0}, {1:0.0}, {2:0.0}) heading {3:0}{4}{5}{6}",
                position.x, position.y, position.z, (heading + 360.0f) % 360.0f,
                player.IsCrouching ? ", crouching" : string.Empty, player.IsHidden ? ", hidden" : string.Empty,
                player.isActiveAndEnabled ? string.Empty : ", not spawned").AppendLine();
            text.AppendFormat("lives {0}, wishes {1}/{2} (needed {3}), inventory: {4}", director.Lives, player.WishesFulfilled,
                director.Wishlist.Count, director.MinWishesToFulfill,
                string.Join(", ", player.Inventory.Select(item => item.m_ID))).AppendLine();

            var seen = new List<KeyValuePair<float, string>>();
            foreach (GameObject root in EngineHost.RootObjects)
            {
                foreach (BaseBehaviour behaviour in root.GetComponentsInChildren<BaseBehaviour>(false))
                {
                    if (behaviour == player || !(behaviour is IGameplayObject || behaviour is Agent))
                    {
                        continue;
                    }
                    Vector3 offset = (behaviour.Position - position).To2D();
                    // This folds the difference into -180..180. With a heading of 10 and an object
                    // at 350, (340 + 540) % 360 - 180 = -20, which is 20 degrees to the left.
                    float bearing = (Degrees(offset) - heading + 540.0f) % 360.0f - 180.0f;
                    // Only objects within 90 degrees either side and no farther than 30 m are
                    // reported.
                    if (Math.Abs(bearing) > 90.0f || offset.magnitude > 30.0f)
                    {
                        continue;
                    }
                    seen.Add(new KeyValuePair<float, string>(offset.magnitude, string.Format(CultureInfo.InvariantCulture,
                        "  {0} ({1}) {2:0.0} m, bearing {3:0}", behaviour.name, behaviour.GetType().Name, offset.magnitude, bearing)));
                }
            }
            // Nearest first.
            foreach (KeyValuePair<float, string> entry in seen.OrderBy(entry => entry.Key))
            {
                text.AppendLine(entry.Value);
            }
            return text.ToString();
        }

        private static float Degrees(Vector3 direction)
        {
            // Atan2(x, z) is 0 along +z and 90 along +x, so angles grow clockwise seen from above
            // and right is positive.
            return (float)(Math.Atan2(direction.x, direction.z) * 180.0 / Math.PI);
        }
    }
}
