/*
 * Tests Player.TakeItem on pickups found by their settings ID in a started level. The teapot needs
 * the key first, the scarf is taken after the player's and the scarf's settings are changed, and
 * an unfinished hanging object blocks the items it lists. Find uses Single, so each ID must match
 * exactly one pickup.
 */
using System.Linq;
using Game.Content;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Rules
{
    public class PlayerTakeItemTests
    {
        [Fact]
        public void WithItsRequiredItemAWishItemIsTakenButOnlyOnce()
        {
            var session = new GameSession().StartLevel();
            Player player = session.Player;
            Pickup teapot = Find(session, GameAssets.TEAPOT_ID);
            // Taking the key first meets the teapot's requirement.
            player.TakeItem(Find(session, GameAssets.KEY_ID));

            Assert.True(player.TakeItem(teapot));
            // The same teapot cannot be taken twice.
            Assert.False(player.TakeItem(teapot));

            // The teapot is heavy: the next frame plays one of the three pickup animations.
            EngineHost.Step();
            Assert.InRange(player.Animator.GetInteger("pickup"), 1, 3);
        }

        [Fact]
        public void APickupWithNoRequirementListIsTakenByAPlayerWithAMeleeWeapon()
        {
            var session = new GameSession().StartLevel();
            Player player = session.Player;
            Pickup scarf = Find(session, GameAssets.SCARF_ID);
            // With the requirement list set to null and a melee weapon ID given to the player, the
            // scarf is taken and counts as a fulfilled wish.
            player.Settings.MeleeWeaponID = GameAssets.KEY_ID;
            scarf.Settings.RequiredItems = null;

            Assert.True(player.TakeItem(scarf));
            Assert.Equal(1, player.WishesFulfilled);
        }

        [Fact]
        public void AnUnfinishedInteractiveObjectBlocksTheItemsItLists()
        {
            var session = new GameSession().StartLevel();
            Player player = session.Player;
            Pickup scarf = Find(session, GameAssets.SCARF_ID);
            // The star blocks the scarf while it is unfinished. Using the star lifts the block,
            // and the same pickup can then be taken.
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
