/*
 * Taps through the menu into a Normal level and then steps the engine one frame at a time, at most
 * 300 frames, until the touch-to-start text appears. While the progress text is up, it must equal
 * the bar fill times 100 with two digits and " %", so a fill of 0.42 reads "42 %". Once the fill
 * is above zero, a click on that text is tried. The level must still not be running three seconds
 * after loading ends.
 */
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Rules
{
    public class LoadingScreenTests
    {
        [Fact]
        public void TheShownPercentFollowsTheBarAndATapBeforeTheLevelIsReadyDoesNothing()
        {
            var session = new GameSession();
            session.Do("tap ButtonStart", "tap Normal", "tap ButtonStart");
            bool tappedEarly = false;

            for (int frame = 0; frame < 300 && EngineHost.FindActive("TextTouchToStart") == null; frame++)
            {
                var text = EngineHost.FindActive("TextProgress");
                if (text != null)
                {
                    float fill = EngineHost.FindActive("ImageProgressBar").GetComponent<Image>().fillAmount;
                    Assert.Equal((fill * 100.0f).ToString("00") + " %", text.GetComponent<Text>().text);
                    // The || stops at a true flag, so only one early click is made.
                    tappedEarly = tappedEarly || (fill > 0.0f && EngineHost.Click("TextProgress"));
                }
                EngineHost.Step();
            }

            // This makes sure the early click happened, so the checks below test a real tap.
            Assert.True(tappedEarly);
            session.Do("wait 3");
            Assert.False(session.Director.IsGameRunning);
            Assert.False(session.Player.gameObject.activeSelf);
            Assert.DoesNotContain("Exception", session.Log.ToString());
        }
    }
}
