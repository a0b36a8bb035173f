using Game.Marketing;
using Xunit;
using ERateUsState = Game.UserSettings.ERateUsState;

namespace Game.Tests.Rules
{
    /// <summary>
    /// The settings' rate-us counts: first shown 6 attempts after the first check, postponed by 9.
    /// </summary>
    public class RateUsTests
    {
        public RateUsTests()
        {
            new GameSession();
        }

        [Fact]
        public void TheFirstCheckSetsTheLimitDisplayAfterAttemptsAheadAndAttemptsAddUp()
        {
            UserSettings.SetAttempts(1);
            UserSettings.SetAttempts(1);
            Assert.False(RateUsManager.GetIsRateUsTime());
            Assert.Equal(ERateUsState.Set, UserSettings.GetRateUsState());

            UserSettings.SetAttempts(5);
            Assert.False(RateUsManager.GetIsRateUsTime());
            UserSettings.SetAttempts(1);
            Assert.True(RateUsManager.GetIsRateUsTime());
        }

        [Fact]
        public void PostponingMovesTheLimitAndRatingEndsThePromptForGood()
        {
            Assert.False(RateUsManager.GetIsRateUsTime());
            UserSettings.SetAttempts(6);
            Assert.True(RateUsManager.GetIsRateUsTime());

            RateUsManager.Postpone();
            Assert.Equal(ERateUsState.Postponed, UserSettings.GetRateUsState());
            UserSettings.SetAttempts(8);
            Assert.False(RateUsManager.GetIsRateUsTime());
            UserSettings.SetAttempts(1);
            Assert.True(RateUsManager.GetIsRateUsTime());

            RateUsManager.RateUs();
            RateUsManager.CheckRateUsState = true;
            Assert.True(RateUsManager.GetIsRated());
            Assert.False(RateUsManager.GetIsRateUsTime());
            Assert.False(RateUsManager.CheckRateUsState);
        }
    }
}
