/*
 * Tests Frontend view handling on the main menu. Push lays a view over the open one, and
 * ShowDialog opens a dialog. Show replaces the open views and their dialogs. Pushing a view the
 * Frontend does not hold gives null and a log line. Field initializers run in textual order, so
 * the session is created before the Frontend is looked up.
 */
using Game.GUI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    /// <summary>
    /// The main menu's Frontend, with StartView open.
    /// </summary>
    public class FrontendTests
    {
        private readonly GameSession m_Session = new GameSession();
        private readonly Frontend m_Frontend = Object.FindObjectOfType<Frontend>();

        [Fact]
        public void APushedViewLiesOverTheOpenOneAndClosingItReturnsThere()
        {
            var start = Object.FindObjectOfType<StartView>();

            // StartView stays active under the pushed view.
            var rateUs = m_Frontend.Push<RateUsView>();
            Assert.True(rateUs.gameObject.activeSelf);
            Assert.True(start.gameObject.activeSelf);

            rateUs.Close();
            // A second Close on a view that is already closed changes nothing.
            rateUs.Close();
            Assert.False(rateUs.gameObject.activeSelf);
            Assert.True(start.gameObject.activeSelf);
        }

        [Fact]
        public void ShowClosesTheOpenViewsAndTheirDialogs()
        {
            var start = Object.FindObjectOfType<StartView>();
            var rateUs = m_Frontend.ShowDialog<RateUsView>();
            Assert.True(start.gameObject.activeSelf);

            var selection = m_Frontend.Show<DifficultySelectionView>();

            Assert.True(selection.gameObject.activeSelf);
            Assert.False(start.gameObject.activeSelf);
            Assert.False(rateUs.gameObject.activeSelf);
            // Show returns the existing StartView object rather than a new one, and hides the
            // selection view again.
            Assert.Same(start, m_Frontend.Show<StartView>());
            Assert.False(selection.gameObject.activeSelf);
        }

        [Fact]
        public void AViewTheFrontendLacksIsReported()
        {
            Assert.Null(m_Frontend.Push<BustedView>());

            Assert.Contains("Frontend: no view BustedView", m_Session.Log.ToString());
            // The failed push leaves the open StartView as it was.
            Assert.True(Object.FindObjectOfType<StartView>().gameObject.activeSelf);
        }
    }
}
