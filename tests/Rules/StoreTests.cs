/*
 * Drives the store singleton through a game session with no paid purchases. The constructor routes
 * both store callbacks into a per-test list. Each test then buys or restores and checks that list,
 * the ownership and the item count.
 */
using System.Collections.Generic;
using Game.Marketing;
using Game.Settings;
using Xunit;

namespace Game.Tests.Rules
{
    /// <summary>
    /// The store plugin answers unpaid: a purchase fails and a restore answers only a product a
    /// test marked owned.
    /// </summary>
    public class StoreTests
    {
        private readonly GameSession m_Session = new GameSession();
        private readonly InAppPurchaseManager m_Store = InAppPurchaseManager.Instance;
        private readonly IAPItemSettings m_ExtraLife = SettingsManager.GetSettings<IAPItemSettings>("IAP.ExtraLife");
        private readonly List<string> m_Answers = new List<string>();

        public StoreTests()
        {
            // Assigning with = replaces any handlers an earlier test instance left on the shared
            // singleton, so each list holds only its own test's answers.
            m_Store.ItemBought = item => m_Answers.Add("bought " + item.Settings.ID);
            m_Store.ItemRestored = (item, status) => m_Answers.Add(status + " " + (item == null ? "nothing" : item.Settings.ID));
        }

        [Fact]
        public void NothingUnpaidBecomesOwned()
        {
            m_Store.BuyItem(m_ExtraLife);
            m_Store.RefreshPurchases();

            // The purchase produced no "bought" answer, and the refresh answered Fail with a null
            // item.
            Assert.Equal(new[] { "Fail nothing" }, m_Answers);
            Assert.False(m_Store.IsItemBought(m_ExtraLife));
            Assert.Single(m_Store.Items);
        }

        [Fact]
        public void ARestoredExtraLifeIsOwnedOnceAndGivesThePremiumStartLives()
        {
            IAPManager.Instance.SetOwnedForTest(ShopProductNames.ExtraLife);

            m_Store.RefreshPurchases();
            m_Store.RefreshPurchases();

            // Each refresh answers again, yet Items still holds a single entry.
            Assert.Equal(new[] { "Success IAP.ExtraLife", "Success IAP.ExtraLife" }, m_Answers);
            Assert.True(m_Store.IsItemBought(m_ExtraLife));
            Assert.Single(m_Store.Items);
            // C# evaluates arguments left to right, so StartLevel runs before Lives is read.
            Assert.Equal(m_Session.StartLevel().Director.GameSettings.PremiumStartLives, m_Session.Director.Lives);
        }
    }
}
