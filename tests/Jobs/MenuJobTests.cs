/*
 * Checks everything before a round: the main menu and its rate-us link, the difficulty choice, the
 * loading screen and a reload through it, the rate-us prompt and its attempt limits, the store's
 * product list, and texts taken from the language table. Each test opens a fresh GameSession. That
 * clears the game's singletons and keeps prefs in memory from an empty start, so a difficulty or
 * rating stored by one test does not reach the next. Controls are tapped by name, and assertions
 * look for their names and texts in the host's Screen print-out.
 */
using System.Linq;
using Game.GUI;
using Game.Gameplay;
using Game.Marketing;
using Game.Settings;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The main menu, the difficulty selection, the loading screen, the
    /// rate-us prompt, the store's start and the texts.
    /// </summary>
    public class MenuJobTests
    {
        [Fact]
        public void MainMenu()
        {
            var session = new GameSession();
            string menu = session.Screen;
            Assert.Contains("StartView", menu);
            Assert.Contains("[ButtonStart]", menu);
            Assert.Contains("[ButtonRateUs]", menu);
            // The main menu shows no store button, even though the store itself is running from
            // the start (see StoreStartsWithTheMenu).
            Assert.DoesNotContain("ButtonStore", menu);

            // Do returns only the text this tap printed, including the game's log, so the OpenURL
            // line can be found in it.
            string said = session.Do("tap ButtonRateUs");

            Assert.Contains("OpenURL: market://details?id=" + Application.identifier, said);
            Assert.True(RateUsManager.GetIsRated());
            // Once the game is rated, the menu drops its rate-us button.
            Assert.DoesNotContain("ButtonRateUs", session.Screen);

            session.Do("tap ButtonStart");
            Assert.Contains("DifficultySelectionView", session.Screen);
            Assert.DoesNotContain("StartView", session.Screen);
        }

        [Fact]
        public void DifficultySelection()
        {
            var session = new GameSession();
            // Picking a difficulty stores it in UserSettings at once and marks it as selected in
            // the view.
            session.Do("tap ButtonStart", "tap Hard");
            Assert.Equal(EDifficulty.Hard, UserSettings.GetDifficulty());
            Assert.Contains("DifficultyHard (selected)", session.Screen);

            session.Do("tap ButtonBack");
            Assert.Contains("StartView", session.Screen);
            Assert.DoesNotContain("DifficultySelectionView", session.Screen);

            // The second ButtonStart starts loading with the stored Hard choice, without tapping
            // Hard again after going back.
            session.Do("tap ButtonStart", "tap ButtonStart");
            Assert.Contains("LoadingScreen", session.Screen);
            Assert.DoesNotContain("DifficultySelectionView", session.Screen);
            // Three seconds are enough for the level to load, and the director takes its
            // difficulty from the stored choice.
            session.Do("wait 3");
            Assert.Equal(EDifficulty.Hard, session.Director.Difficulty.Type);
        }

        [Fact]
        public void LoadingScreen()
        {
            var session = new GameSession();
            // After 0.6 s the progress shows two digits, and no director exists yet because the
            // level is still loading.
            session.Do("tap ButtonStart", "tap Normal", "tap ButtonStart", "wait 0.6");
            Assert.Matches(@"TextProgress: \d\d %", session.Screen);
            Assert.Null(session.Director);

            // Two seconds later loading is done: the prompt replaces the progress text, and the
            // director has its three wishes but waits for the tap before running.
            session.Do("wait 2");
            Assert.Contains("TextTouchToStart: Touch to start", session.Screen);
            Assert.DoesNotContain("TextProgress", session.Screen);
            Assert.Equal(3, session.Director.Wishlist.Count);
            Assert.False(session.Director.IsGameRunning);

            // The tap and 1.5 s start the round, log "Game Scene Start" and remove the loading
            // screen from the print-out.
            string said = session.Do("tap TextTouchToStart", "wait 1.5");
            Assert.Contains("Game Scene Start", said);
            Assert.DoesNotContain("LoadingScreen", session.Screen);
            Assert.True(session.Director.IsGameRunning);

            // The kept loading screen loads the level again: the new one is initialized and started.
            GameplayDirector first = session.Director;
            // The loading screen stays among the root objects after the load, so the first root
            // carrying a LoadingScreen is used to call LoadScene directly.
            EngineHost.RootObjects.Select(root => root.GetComponent<LoadingScreen>()).First(screen => screen != null).LoadScene("Vankovka");
            session.Do("wait 3", "tap TextTouchToStart", "wait 1.5");
            // The reload creates a new director rather than reusing the old one, and it reaches a
            // running round the same way.
            Assert.NotSame(first, session.Director);
            Assert.True(session.Director.IsGameRunning);
        }

        [Fact]
        public void RateUsPrompt()
        {
            var session = new GameSession();
            // One round on a fresh session stays below the prompt's limit.
            PlayRound(session);
            Assert.DoesNotContain("RateUsView", session.Screen);

            // the first check put the limit six rounds ahead: one round short of it no prompt
            UserSettings.SetAttempts(4);
            PlayRound(session);
            Assert.DoesNotContain("RateUsView", session.Screen);
            // This round reaches the limit, so the prompt is on screen back at the menu.
            PlayRound(session);
            Assert.Contains("RateUsView", session.Screen);

            // Later hides the prompt and moves the limit nine attempts past the current count.
            session.Do("tap ButtonLater");
            Assert.DoesNotContain("RateUsView", session.Screen);
            Assert.Equal(UserSettings.GetAttempts() + 9, UserSettings.GetRateUsAttemptsLimit());

            UserSettings.SetAttempts(8);
            PlayRound(session);
            // Rating from here opens the store link, closes the prompt and marks the game rated.
            string said = session.Do("tap ButtonRateUs");
            Assert.Contains("OpenURL: market://details?id=", said);
            Assert.DoesNotContain("RateUsView", session.Screen);
            Assert.True(RateUsManager.GetIsRated());
        }

        [Fact]
        public void StoreStartsWithTheMenu()
        {
            new GameSession();
            // The store's Instance is available as soon as the session starts, before any round.
            InAppPurchaseManager store = InAppPurchaseManager.Instance;

            // Assert.Single fails unless exactly one product is listed.
            IAPData extraLife = Assert.Single(store.Items);
            Assert.Equal("IAP.ExtraLife", extraLife.Settings.ID);
            Assert.Equal("ExtraLife", extraLife.StoreProduct.productName);
            // With prefs starting empty in each session, nothing counts as bought yet.
            Assert.False(store.IsItemBought(extraLife.Settings));
        }

        [Fact]
        public void TextsComeFromTheLanguageTable()
        {
            var session = new GameSession();
            // The print-outs of four screens are gathered: the main menu, the difficulty
            // selection, the round after 3.5 s and the pause view.
            string screens = session.Screen;
            session.Do("tap ButtonStart");
            screens += session.Screen;
            session.StartLevel();
            session.Do("wait 3.5");
            screens += session.Screen;
            session.Do("tap ButtonPause");
            screens += session.Screen;

            // Any text that still contains # followed by a digit fails here. The Contains checks
            // below then fix sample texts from each screen.
            Assert.DoesNotMatch(@"#\d", screens);
            Assert.Contains("TextTitle: Main menu", screens);
            Assert.Contains("Hard: Hard", screens);
            Assert.Contains("TextWishes: Wishes", screens);
            Assert.Contains("Text: Find the gifts on the wish list and leave the money for them.", screens);
            Assert.Contains("TextMusicVolume: Music volume", screens);
        }

        /// <summary>
        /// A round on Easy left at once through the options' Exit, back to the main menu.
        /// </summary>
        private static void PlayRound(GameSession session)
        {
            // A round on Easy is started and left through the pause view's Exit. The half-second
            // wait puts the main menu back up, so the next StartLevel can tap ButtonStart.
            session.StartLevel(EDifficulty.Easy);
            session.Do("tap ButtonPause", "tap ButtonExit", "wait 0.5");
        }
    }
}
