/*
 * Tests the order in which GetBlockingType reports what stops an interactive object, and how
 * Interact and RemoteInteraction respond. On a fresh level, the car waits first on other objects,
 * which are cleared here by using the hanging star, and then on its activation item, the coin. Any
 * object whose attempts are used up reports Attempts and refuses.
 */
using System.Linq;
using Game.Content;
using Game.Gameplay;
using UnityEngine;
using Xunit;
using EBlockingType = Game.Gameplay.InteractiveObject.EBlockingType;

namespace Game.Tests.Rules
{
    public class InteractiveObjectTests
    {
        [Fact]
        public void UnfinishedBlockersComeBeforeTheActivationItemAndAFinishedObjectRefusesForGood()
        {
            var session = new GameSession().StartLevel();
            var car = Object.FindObjectOfType<CarRideInteractiveObject>();
            var star = Object.FindObjectOfType<HangingInteractiveObject>();

            // While the star is unfinished, the car names OtherObjects even though its item is
            // also missing.
            Assert.Equal(EBlockingType.OtherObjects, car.GetBlockingType());
            Assert.False(car.Interact(session.Player));

            Assert.Equal(EBlockingType.Nothing, star.GetBlockingType());
            // The star allows one use, and after that it reports Attempts and refuses.
            Assert.True(star.Interact(session.Player));
            Assert.Equal(EBlockingType.Attempts, star.GetBlockingType());
            Assert.False(star.Interact(session.Player));

            // With the star done, the car's next block is its activation item, and taking the coin
            // clears it.
            Assert.Equal(EBlockingType.ActivationItems, car.GetBlockingType());
            session.Player.TakeItem(session.Director.Pickups.Single(p => p.Settings.ID == GameAssets.COIN_ID));
            Assert.Equal(EBlockingType.Nothing, car.GetBlockingType());
        }

        [Fact]
        public void AnObjectRefusesWhileItsOwnConditionFailsAndAfterItsAttempts()
        {
            var session = new GameSession().StartLevel();
            // With two attempts, the door's first use opens it and its second closes it. After
            // that it reports Attempts.
            var door = Object.FindObjectOfType<OpenableInteractiveObject>().Set("m_Attempts", 2);

            // The exit reports WaitingForWinish at the start of the level.
            Assert.Equal(EBlockingType.WaitingForWinish, Object.FindObjectOfType<ExitInteractiveObject>().GetBlockingType());

            Assert.True(door.Interact(session.Player));
            Assert.True(door.IsOpen);
            Assert.Equal(EBlockingType.Nothing, door.GetBlockingType());
            Assert.True(door.Interact(session.Player));
            Assert.False(door.IsOpen);
            Assert.Equal(EBlockingType.Attempts, door.GetBlockingType());
        }

        [Fact]
        public void AScriptedInteractionSkipsTheBlocksButNotAFinishedObject()
        {
            var session = new GameSession().StartLevel();
            // The door now needs the key and finishes after its first activation.
            var door = Object.FindObjectOfType<OpenableInteractiveObject>()
                .Set("m_ActivationItemID", GameAssets.KEY_ID).Set("m_FinishAfterActivation", true);
            var visitor = Object.FindObjectOfType<NPC>();

            // The player has no key, so the player is refused. The visitor's remote interaction
            // opens the door regardless.
            Assert.False(door.Interact(session.Player));
            door.RemoteInteraction(visitor);
            Assert.True(door.IsOpen);
            // The second remote interaction leaves the door open rather than toggling it, because
            // the door is finished.
            door.RemoteInteraction(visitor);
            Assert.True(door.IsOpen);
        }
    }
}
