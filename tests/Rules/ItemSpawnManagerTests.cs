/*
 * Tests ItemSpawnManager over spawn points built here on one line at x = 1 to 5. Point creates a
 * point of the given type at (x, 1, 40) with its allowed item list set. Spawner builds a manager
 * for the running level's director under a fresh parent object and loads only the given points.
 * Each test starts a level first so that a director and the item settings exist.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Content;
using Game.Gameplay;
using Game.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class ItemSpawnManagerTests
    {
        [Fact]
        public void ReservedPointsComeBeforeCommonOnesAndEachPointServesOnce()
        {
            new GameSession().StartLevel();
            // Points 1 and 2 allow only the scarf, points 3 and 4 allow anything, and point 5 is
            // an InventoryItemSpawnPoint.
            var spawner = Spawner(Point<ItemSpawnPoint>(1, GameAssets.SCARF_ID), Point<ItemSpawnPoint>(2, GameAssets.SCARF_ID),
                Point<ItemSpawnPoint>(3), Point<ItemSpawnPoint>(4), Point<InventoryItemSpawnPoint>(5));
            var scarf = SettingsManager.GetSettings<ItemSettings>(GameAssets.SCARF_ID);
            var sled = SettingsManager.GetSettings<ItemSettings>(GameAssets.SLED_ID);

            var reserved = new[] { spawner.SpawnItem(scarf), spawner.SpawnItem(scarf) };
            var common = new[] { spawner.SpawnItem(scarf), spawner.SpawnItem(sled) };

            // Positions are sorted because the test does not fix which of two equal points is
            // picked first.
            Assert.Equal(new[] { 1.0f, 2.0f }, reserved.Select(p => p.Position.x).OrderBy(x => x));
            Assert.Equal(new[] { 3.0f, 4.0f }, common.Select(p => p.Position.x).OrderBy(x => x));
            Assert.All(reserved.Concat(common), p => Assert.True(p.gameObject.activeInHierarchy));
            Assert.Same(sled, common[1].Settings);
            // Once points 3 and 4 are used, a fifth item finds no point. Point 5 is never used
            // here, and neither are the scarf-only points for the sled.
            Assert.Null(spawner.SpawnItem(sled));
        }

        [Fact]
        public void ForcedPointsSpawnEveryItemTheyListAndSwitchTheirObjects()
        {
            new GameSession().StartLevel();
            // Shown starts inactive and Hidden starts active, so the point's switches are visible
            // in the result.
            var shown = new GameObject("Shown");
            shown.SetActive(false);
            var hidden = new GameObject("Hidden");
            var forced = Point<ItemSpawnPoint>(1, GameAssets.CANDLE_ID, GameAssets.SCARF_ID)
                .Set("m_ForceSpawn", true).Set("m_ToActivate", new[] { shown }).Set("m_ToDeactivate", new[] { hidden });
            var spawner = Spawner(forced, Point<ItemSpawnPoint>(2, GameAssets.SLED_ID), Point<ItemSpawnPoint>(3));
            var pickups = new List<Pickup>();

            // Only the forced point delivers items. It gives both of its items in listed order at
            // its own position, and the unforced sled point adds nothing.
            spawner.SpawnForcedItems(pickups);

            Assert.Equal(new[] { GameAssets.CANDLE_ID, GameAssets.SCARF_ID }, pickups.Select(p => p.Settings.ID));
            Assert.All(pickups, p => Assert.Equal(forced.Position, p.Position));
            Assert.True(shown.activeSelf);
            Assert.False(hidden.activeSelf);
        }

        /// <summary>
        /// A spawner of the running level's director over the given points only.
        /// </summary>
        private static ItemSpawnManager<ItemSpawnPoint> Spawner(params SpawnPoint[] points)
        {
            var spawner = new ItemSpawnManager<ItemSpawnPoint>(Object.FindObjectOfType<GameplayDirector>(), new GameObject("Spawned"));
            spawner.LoadSpawnPoints(points);
            return spawner;
        }

        private static T Point<T>(float x, params string[] items) where T : SpawnPoint
        {
            return ContentUtils.Create<T>("Point", null, new Vector3(x, 1.0f, 40.0f))
                .Set("m_AllowedItems", items);
        }
    }
}
