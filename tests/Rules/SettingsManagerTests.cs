/*
 * Tests SettingsManager lookups by full IDs of the form Category.Name. GetSettings gives null when
 * the ID, the category or the asked type does not match. The last test resets the manager and
 * builds it from one asset registered by hand. Entry creates an entry with its ID and name ID set
 * directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game.Settings;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Rules
{
    public class SettingsManagerTests
    {
        [Fact]
        public void AFullIDFindsItsEntryInItsCategoryOnlyAsTheAskedType()
        {
            new GameSession();

            Assert.Equal("Item.Scarf", SettingsManager.GetSettings<ItemSettings>("Item.Scarf").ID);
            // A subtype entry is found when the base type is asked for, while a plain item is not
            // returned as the narrower type.
            Assert.IsType<InventoryItemSettings>(SettingsManager.GetSettings<ItemSettings>("InventoryItem.Key"));
            Assert.IsType<NPCSettings>(SettingsManager.GetSettings<AgentSettings>("Agent.Visitor"));
            Assert.Null(SettingsManager.GetSettings<InventoryItemSettings>("Item.Scarf"));
        }

        [Fact]
        public void UnknownIDsAndCategoriesAnswerNothing()
        {
            new GameSession();

            Assert.Null(SettingsManager.GetSettings<ItemSettings>("Item.Nothing"));
            Assert.Null(SettingsManager.GetSettings<ItemSettings>("Nothing.Scarf"));
            // An ID without a category part, or a null ID, finds nothing.
            Assert.Null(SettingsManager.GetSettings<ItemSettings>("Scarf"));
            Assert.Null(SettingsManager.GetSettings<ItemSettings>(null));
            Assert.Null(SettingsManager.Instance.GetCategory("Nothing"));
            var none = new List<Settings.Settings>();
            // Filling a list from an unknown category leaves the list empty.
            SettingsManager.GetCategory("Nothing", none);
            Assert.Empty(none);
        }

        [Fact]
        public void EntriesFileUnderTheirOwnCategoryTheFirstOfAnIDWinsAndAMissingAssetIsReported()
        {
            // Resetting the engine and clearing the private static instance by reflection makes
            // Initialize build a new manager from the registered asset only.
            EngineHost.Reset();
            typeof(SettingsManager).GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            var asset = ScriptableObject.CreateInstance<SettingsAsset>();
            // Bell appears twice with name IDs 1 and 3, and the first one is kept. Key is an
            // inventory entry, so it is filed under InventoryItem and not under Item. A null slot
            // is included.
            asset.Settings = new Settings.Settings[] { Entry<ItemSettings>("Bell", 1), Entry<InventoryItemSettings>("Key", 2), Entry<ItemSettings>("Bell", 3), null };
            EngineHost.RegisterAsset("Settings/Settings_Items", asset);
            var log = new StringWriter();
            // Console output is captured so that the report about the unregistered persons asset
            // can be checked.
            System.Console.SetOut(log);

            SettingsManager.Initialize();

            Assert.Equal(1, SettingsManager.GetSettings<ItemSettings>("Item.Bell").NameID);
            Assert.Equal(2, SettingsManager.GetSettings<InventoryItemSettings>("InventoryItem.Key").NameID);
            Assert.Null(SettingsManager.GetSettings<ItemSettings>("Item.Key"));
            Assert.Contains("Missing Settings Settings/Settings_Persons", log.ToString());
        }

        private static T Entry<T>(string id, int nameID) where T : Settings.Settings
        {
            var entry = ScriptableObject.CreateInstance<T>();
            entry.m_ID = id;
            entry.m_NameID = nameID;
            return entry;
        }
    }
}
