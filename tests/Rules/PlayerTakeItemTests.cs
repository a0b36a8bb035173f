using System.Linq;
using Game.Content;
using Game.Gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class PlayerTakeItemTests
    {
        [Fact]
        public void AWishItemNeedsItsRequiredItemsWhichGoToTheInventoryNotTheWishes()
        {
            var session = new GameSession().StartLevel();
            Player player = session.Player;
            Pickup teapot = Find(session, GameAssets.TEAPOT_ID);

            Assert.False(player.TakeItem(teapot));
            Assert.True(teapot.gameObject.activeSelf);

            Assert.True(player.TakeItem(Find(session, GameAssets.KEY_ID)));
            Assert.Equal(GameAssets.KEY_ID, Assert.Single(player.Inventory).ID);
            Assert.Equal(0, player.WishesFulfilled);
            Assert.Equal(3, player.RemainingWishes.Count);

            Assert.True(player.TakeItem(teapot));
            Assert.False(teapot.gameObject.activeSelf);
            Assert.Equal(1, player.WishesFulfilled);
            Assert.DoesNotContain(player.RemainingWishes, w => w.Item.ID == GameAssets.TEAPOT_ID);
            Assert.Single(Object.FindObjectsOfType<Money>());

            Assert.False(player.TakeItem(teapot));
            Assert.Equal(1, player.WishesFulfilled);
        }

        [Fact]
        public void AnUnfinishedInteractiveObjectBlocksTheItemsItLists()
        {
            var session = new GameSession().StartLevel();
            Player player = session.Player;
            Pickup scarf = Find(session, GameAssets.SCARF_ID);
            var star = Object.FindObjectOfType<HangingInteractiveObject>().Set("m_BlockedItems", new[] { GameAssets.SCARF_ID });

            Assert.False(player.TakeItem(scarf));
            Assert.Equal(0, player.WishesFulfilled);

            Assert.True(star.Interact(player));
            Assert.True(player.TakeItem(scarf));
            Assert.Equal(1, player.WishesFulfilled);
        }

        private static Pickup Find(GameSession session, string id)
        {
            return session.Director.Pickups.Single(p => p.Settings.ID == id);
        }
    }
}
