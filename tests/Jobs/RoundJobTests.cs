/*
 * Tests a running round in the level: what the start sets up, moving and looking, taking items,
 * the pause view, the interactive objects and hiding in a box. Each test starts a fresh
 * GameSession. Most enter a round on Easy through StartLevel, while RoundStart goes through the
 * menus itself so it can inspect the level before the touch-to-start tap. Positions are reached by
 * typed moves and waits, so the expected coordinates and item names hold only for the level's
 * fixed layout. The assertions read objects found through Object.FindObjectOfType and the host's
 * Screen print-out, read through Lines where the expected text spans several lines.
 */
using System.Linq;
using Game.GUI;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// In the level (its layout: src/Content/VankovkaContent.cs): the round's start,
    /// moving, taking items, the pause view, the interactive objects and hiding.
    /// </summary>
    public class RoundJobTests
    {
        [Fact]
        public void RoundStart()
        {
            var session = new GameSession(1);
            session.Do("tap ButtonStart", "tap Normal", "tap ButtonStart");
            // Until waits in 0.1 s steps, for up to 5 s, for the touch-to-start prompt, which
            // marks the end of loading.
            Assert.True(session.Until(() => EngineHost.FindActive("TextTouchToStart") != null, 5.0f));
            GameplayDirector director = session.Director;

            // The wish items are sorted by ID, so the order in which they were drawn does not
            // matter.
            Assert.Equal(new[] { "Item.Scarf", "Item.Sled", "Item.Teapot" }, director.Wishlist.Select(w => w.Item.ID).OrderBy(id => id));
            // Each wish's item must also appear on its own person's wishlist.
            Assert.All(director.Wishlist, w => Assert.Contains(w.Person.Wishlist.Items, item => item.ItemID == w.Item.ID));
            // Each wish has exactly one pickup with its item's settings, and that pickup refers
            // back to the same wish object.
            Assert.All(director.Wishlist, w => Assert.Same(w, director.Pickups.Single(p => p.Settings == w.Item).Wish));
            // Only spawned pickups carry the (Clone) suffix. The six expected are the three wish
            // items plus a coin, a key and a candle.
            var spawned = director.Pickups.Where(p => p.name.EndsWith("(Clone)")).ToList();
            Assert.Equal(new[] { "InventoryItem.Coin", "InventoryItem.Key", "Item.Candle", "Item.Scarf", "Item.Sled", "Item.Teapot" },
                spawned.Select(p => p.Settings.ID).OrderBy(id => id));
            var effects = Object.FindObjectsOfType<GameplayEffect>().Where(e => e.name.StartsWith("EffectSpawn")).ToList();
            // Each spawned pickup stands exactly on a spawn point and on a spawn effect; the
            // positions are compared exactly, not within a margin.
            Assert.All(spawned, p => Assert.Contains(director.SpawnPoints, point => point.Position == p.Position));
            Assert.All(spawned, p => Assert.Contains(effects, e => e.Position == p.Position));
            // The player stays inactive until the touch-to-start tap.
            Assert.False(session.Player.gameObject.activeSelf);

            session.Do("tap TextTouchToStart", "wait 1.2");
            // 1.2 s after the tap the player stands at the start (0, 1, 0), two guards are active
            // on Normal, and the NPC is active.
            Assert.Equal(new Vector3(0.0f, 1.0f, 0.0f), session.Player.Position);
            Assert.Equal(2, director.Enemies.Count(e => e.gameObject.activeSelf));
            Assert.True(Object.FindObjectOfType<NPC>().gameObject.activeSelf);
            string hud = session.Screen;
            Assert.Contains("GameplayStartView", hud);
            // The HUD prints three filled images, one for each of the three wishes.
            Assert.Equal(3, hud.Split('\n').Count(line => line.Contains("(ImageFilled)")));
            Assert.Contains("TextCurrent: 0", hud);
            Assert.Contains("TextMax: 2", hud);

            // The hints follow one another: the start view has closed by the time the first hint
            // shows, and each one gets up to 4 s to appear.
            Assert.True(session.Until(session.Shows("Text: Find the gifts on the wish list"), 4.0f));
            Assert.DoesNotContain("GameplayStartView", session.Screen);
            Assert.True(session.Until(session.Shows("Text: A guard patrols behind the shelves."), 4.0f));

            // Despawned guards leave the level for the pool; a spawn with the pool empty spawns none.
            var guards = director.Enemies.ToList();
            director.SpawnManager.DespawnEnemies();
            Assert.All(guards, e => Assert.False(e.gameObject.activeSelf));
            director.SpawnManager.SpawnEnemies();
            director.SpawnManager.SpawnEnemies();
            // The second spawn adds nothing, because the first one emptied the pool; the active
            // set is the same guards, with no duplicates.
            Assert.Equal(guards.OrderBy(e => e.name), director.Enemies.OrderBy(e => e.name));
            Assert.All(guards, e => Assert.True(e.gameObject.activeSelf));
        }

        [Fact]
        public void MovingAndLooking()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            Player player = session.Player;

            // Crouch is a toggle. One second crouched reaches z 1.0, and half a second standing
            // adds another 1.0, so standing moves twice as fast.
            session.Do("button Crouch", "move 0 1 1");
            Assert.True(player.IsCrouching);
            Assert.Equal(1.0f, player.Position.z, 1);
            session.Do("button Crouch", "move 0 1 0.5");
            Assert.False(player.IsCrouching);
            Assert.Equal(2.0f, player.Position.z, 1);

            session.Do("move 0 -1 3.5", "move 1 0 2");
            // Here the player crouches without pressing Crouch, and stands up again after moving
            // on.
            Assert.True(player.IsCrouching);
            session.Do("move 0 -1 2");
            // The range allows for where the player stops inside the low area.
            Assert.InRange(player.Position.z, -8.0f, -6.8f);
            Assert.True(player.IsCrouching);
            session.Do("move 0 -1 2");
            Assert.False(player.IsCrouching);

            session.Do("look 1 0 1");
            // One second of looking right turns the forward vector to x 1, compared to two
            // decimals: 90 degrees, the default sensitivity seen in the options.
            Assert.Equal(1.0f, player.Forward.x, 2);

            // Tab toggles the spectator mode, which turns the CharacterController off while the
            // move runs.
            session.Do("key Tab", "move 0 1 1");
            Assert.True(player.PlayerController.IsSpectator);
            Assert.False(player.CharacterController.enabled);
            session.Do("key Tab");
            Assert.False(player.PlayerController.IsSpectator);
        }

        [Fact]
        public void TakingItems()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            Player player = session.Player;

            session.Do("move 0 1 1", "wait 0.2");
            // The 0.2 s wait lets the HUD show the item in front of the player, with its name and
            // the person who wished for it.
            Assert.Contains("TextName: Woollen scarf", session.Screen);
            Assert.Contains("TextDescription: Mother", session.Screen);
            session.Do("tap ButtonTake");
            Assert.Equal(1, player.WishesFulfilled);
            string taken = session.Lines();
            // Taking a wished item raises the counter and shows a quick info.
            Assert.Contains("TextCurrent: 1", taken);
            Assert.Contains("HUDQuickInfo\n  Text: Woollen scarf\n  TextDescription: Wish fulfilled", taken);
            // Single fails unless taking the scarf created exactly one Money. Its effect appears
            // at x 0, where the scarf was taken.
            Money money = Object.FindObjectsOfType<Money>().Single();
            Assert.Contains(Object.FindObjectsOfType<GameplayEffect>(), e => e.name.StartsWith("EffectMoney") && e.Position.x == 0.0f);
            session.Do("wait 1");
            // A second later the money rests at (0, 1.5, 4).
            Assert.Equal(new Vector3(0.0f, 1.5f, 4.0f), money.Position);

            session.Do("move 1 0 2", "wait 0.2", "tap ButtonTake");
            // This take fulfils no wish; the quick info names the storeroom key instead.
            Assert.Equal(1, player.WishesFulfilled);
            Assert.Contains("(Icon: Key)\n  Text: Storeroom key", session.Lines());

            session.Do("move -1 0 3", "wait 0.2", "tap ButtonTake");
            // The key only enters the inventory at this stop, and it is the one item there.
            Assert.Equal("InventoryItem.Key", player.Inventory.Single().ID);
            Assert.Contains("TextDescription: Added to your inventory", session.Screen);

            session.Do("move -1 0 2", "wait 0.2", "tap ButtonTake");
            // The item at this stop halves the movement speed to 0.5.
            Assert.Equal(0.5f, player.Attributes.MovementSpeed.Value);
            session.Do("move 1 0 1");
            Assert.Equal(-3.0f, player.Position.x, 1);
        }

        [Fact]
        public void PauseView()
        {
            var session = new GameSession(1).StartLevel(EDifficulty.Easy);
            session.Do("move 0 1 1", "wait 0.2", "tap ButtonTake", "move -1 0 1", "wait 0.2", "tap ButtonTake");

            // Tapping the wish counter opens the pause view and stops time.
            session.Do("tap TextCurrent");
            Assert.Equal(0.0f, Time.timeScale);
            string pause = session.Lines();
            Assert.Contains("PauseView", pause);
            Assert.Contains("[InventoryItem(Clone)]\n  (Image: Key)\n  TextName: Storeroom key", pause);
            Assert.Contains("TextDetailDescription: Opens the storeroom where the teapot waits.", pause);
            // The print-out ends with the scarf marked fulfilled and the Back button. Its other
            // two wishes are still off.
            Assert.EndsWith("(Image: Scarf)\n  (ImageCheckBox)\n  Fulfilled: on\n  [ButtonBack]\n  Label: Back\n", pause);
            Assert.Equal(2, pause.Split('\n').Count(line => line.Contains("Fulfilled: off")));

            session.Do("tap ButtonBack");
            Assert.Equal(1.0f, Time.timeScale);
            Assert.DoesNotContain("PauseView", session.Screen);

            session.Do("key I");
            Assert.Contains("PauseView", session.Screen);
            Assert.Equal(0.0f, Time.timeScale);
        }

        [Fact]
        public void InteractiveObjects()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            Player player = session.Player;
            // The tests rely on the level holding one object of each of these interactive types.
            var carillon = Object.FindObjectOfType<AnimatedInteractiveObject>();
            var star = Object.FindObjectOfType<HangingInteractiveObject>();
            var door = Object.FindObjectOfType<OpenableInteractiveObject>();

            session.Do("move 0 1 1", "move 1 0 4", "wait 0.2");
            Assert.Contains("[ButtonUse]", session.Screen);
            Assert.Contains("TextName: Carillon", session.Screen);
            session.Do("tap ButtonUse");
            // Using the carillon sets its Animator's interaction flag and starts its audio.
            Assert.True(carillon.GetComponent<Animator>().GetBool("interaction"));
            Assert.True(carillon.GetComponent<AudioSource>().isPlaying);

            session.Do("move 1 0 2", "wait 0.2", "tap ButtonUse");
            Assert.Contains("Text: Hanging star", session.Screen);
            // The star cannot be used yet: the header asks first for another object to be dealt
            // with.
            Assert.Equal("First deal with this:", Object.FindObjectOfType<HUDInteractionControl>().GetComponentInChildren<Text>("TextHeader", true).text);

            session.Do("move -1 0 1", "wait 0.2", "tap ButtonUse");
            Assert.Contains("Text: The star falls down.", session.Screen);
            session.Do("wait 1");
            // One second after the star is released it has fallen below y 1.
            Assert.True(star.Position.y < 1.0f);

            session.Do("move 1 0 1", "wait 0.2", "tap ButtonUse");
            Assert.Contains("Text: Coin", session.Screen);
            session.Do("move 1 0 1", "wait 0.2", "tap ButtonTake", "move -1 0 1", "wait 0.2");
            Assert.False(carillon.GetComponent<Animator>().GetBool("interaction"));
            // After the coin is taken and the player walks away, the carillon is off again, both
            // its animation flag and its sound.
            Assert.False(carillon.GetComponent<AudioSource>().isPlaying);

            session.Do("tap ButtonUse", "tap ButtonUse", "wait 0.5");
            // Two uses enter the car: the camera moves under CarCameraHolder with a field of view
            // of 70. One more use puts it back under the player's holder at 60.
            Assert.Equal("CarCameraHolder", player.Camera.transform.parent.name);
            Assert.Equal(70.0f, player.Camera.fieldOfView);
            session.Do("tap ButtonUse", "wait 0.5");
            Assert.Same(player.CameraHolder, player.Camera.transform.parent);
            Assert.Equal(60.0f, player.Camera.fieldOfView);

            session.Do("move -1 0 3", "wait 0.2");
            bool open = door.IsOpen;
            session.Do("tap ButtonUse");
            // The door is compared with its state before the first use, so the test holds whether
            // it starts open or closed.
            Assert.NotEqual(open, door.IsOpen);
            session.Do("tap ButtonUse");
            Assert.Equal(open, door.IsOpen);
        }

        [Fact]
        public void Hiding()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            Player player = session.Player;
            var box = Object.FindObjectOfType<HidingBox>();
            AudioSource sneaking = session.Director.AudioManager.MusicSneaking;

            session.Do("move 0 -1 2.5", "move -1 0 2");
            // Standing next to the box shows the prompt to hide.
            Assert.Contains("TextHide: Hide", session.Screen);

            session.Do("key H", "wait 0.5");
            Assert.True(player.IsHidden);
            Assert.Contains("TextUnhide: Leave", session.Screen);
            // While hidden, the camera sits two levels below the box, the field of view narrows to
            // 50, the sneaking music plays and the controller's radius shrinks below 0.25.
            Assert.Same(box.transform, player.Camera.transform.parent.parent);
            Assert.Equal(50.0f, player.Camera.fieldOfView);
            Assert.True(sneaking.isPlaying);
            Assert.True(player.CharacterController.radius < 0.25f);
            Vector3 boxAt = box.Position;
            session.Do("move 0 -1 1");
            // Moving while hidden carries the box along: one second backward moves it 1.0 along z,
            // compared to one decimal.
            Assert.Equal(boxAt.z - 1.0f, box.Position.z, 1);

            session.Do("key H", "wait 0.5");
            // Pressing H again leaves the box and undoes all of it: the camera is back under the
            // player's holder at 60, and the sneaking music stops.
            Assert.False(player.IsHidden);
            Assert.Contains("TextHide: Hide", session.Screen);
            Assert.Same(player.CameraHolder, player.Camera.transform.parent);
            Assert.Equal(60.0f, player.Camera.fieldOfView);
            Assert.False(sneaking.isPlaying);
        }
    }
}
