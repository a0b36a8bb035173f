/*
 * Builds a throwaway settings catalogue of items and people, runs WishlistGenerator over it and
 * checks the wishes it generates. Use must run first in each test: it resets the engine host and
 * the SettingsManager singleton, then registers the given entries, which Generate reads. Item,
 * Person, Rule and Wish build those entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.Gameplay;
using Game.Settings;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Rules
{
    public class WishlistGeneratorTests
    {
        [Fact]
        public void AnItemIsWishedOnceAndNeverBesideItsConflictingItem()
        {
            // Each rule asks for 5 wishes, yet only three come out. A goes to First alone and
            // First also gets D. E goes to nobody, because D, its conflicting item, is already on
            // the list. Second gets B.
            Use(Item("A"), Item("B"), Item("D", "Item.E"), Item("E", "Item.D"),
                Person("First", new[] { Rule(5, EWishPriority.Normal) }, Wish("A"), Wish("D"), Wish("E")),
                Person("Second", new[] { Rule(5, EWishPriority.Normal) }, Wish("A"), Wish("E"), Wish("B")));

            var wishes = Generate();

            // The wishes are sorted because the test does not fix the order of the generated list.
            Assert.Equal(new[] { "First:Item.A", "First:Item.D", "Second:Item.B" },
                wishes.Select(w => w.Person.m_ID + ":" + w.Item.ID).OrderBy(w => w));
        }

        [Fact]
        public void EachRuleTakesItsAmountOfWishesAllowingItsPriority()
        {
            // Parent's rules take 2 High, 1 Low and 0 VeryLow wishes. H1, H2 and H3 allow High, L
            // allows Low, N allows only Normal, which no rule asks for, and V gets nothing from a
            // zero amount. Child has no rules, so the total is 3.
            Use(Item("H1"), Item("H2"), Item("H3"), Item("L"), Item("N"), Item("V"), Item("X"),
                Person("Parent", new[] { Rule(2, EWishPriority.High), Rule(1, EWishPriority.Low), Rule(0, EWishPriority.VeryLow) },
                    Wish("H1", EWishPriority.High, EWishPriority.VeryHigh), Wish("H2", EWishPriority.High, EWishPriority.High),
                    Wish("H3", EWishPriority.Normal, EWishPriority.High), Wish("L", EWishPriority.Low, EWishPriority.Low),
                    Wish("N", EWishPriority.Normal, EWishPriority.Normal), Wish("V", EWishPriority.VeryLow, EWishPriority.VeryLow)),
                Person("Child", null, Wish("X")));

            var wishes = Generate();

            Assert.Equal(3, wishes.Count);
            var high = wishes.Where(w => w.Priority == EWishPriority.High).Select(w => w.Item.m_ID).ToList();
            Assert.Equal(2, high.Count);
            // Which two of H1, H2 and H3 are chosen is not fixed.
            Assert.All(high, id => Assert.StartsWith("H", id));
            Assert.Equal("Item.L", wishes.Single(w => w.Priority == EWishPriority.Low).Item.ID);
        }

        private static List<Wish> Generate()
        {
            var wishes = new List<Wish>();
            new WishlistGenerator().GenerateWishlist(wishes);
            return wishes;
        }

        /// <summary>
        /// A fresh SettingsManager that knows only these entries.
        /// </summary>
        private static void Use(params Settings.Settings[] entries)
        {
            EngineHost.Reset();
            // Nulling the private singleton field makes the next use of SettingsManager build a
            // new instance from the assets registered below.
            typeof(SettingsManager).GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            foreach (var category in entries.GroupBy(e => e.Category))
            {
                var asset = ScriptableObject.CreateInstance<SettingsAsset>();
                asset.Settings = category.ToArray();
                // One asset is registered per category, so a category X is found at
                // Settings/Settings_Xs.
                EngineHost.RegisterAsset("Settings/Settings_" + category.Key + "s", asset);
            }
            // Discards console output for the rest of the process.
            System.Console.SetOut(System.IO.TextWriter.Null);
        }

        private static ItemSettings Item(string id, string conflicting = null)
        {
            var item = ScriptableObject.CreateInstance<ItemSettings>();
            item.m_ID = id;
            item.ConflictingItem = conflicting;
            return item;
        }

        private static PersonSettings Person(string id, PersonSettings.WishlistConditionData[] rules, params WishListItem[] wishes)
        {
            var person = ScriptableObject.CreateInstance<PersonSettings>();
            person.m_ID = id;
            person.Wishlist = new WishList { Items = wishes };
            person.Generator = rules;
            return person;
        }

        private static PersonSettings.WishlistConditionData Rule(int amount, EWishPriority priority)
        {
            return new PersonSettings.WishlistConditionData { Amount = new IntRange(amount, amount), Priority = priority };
        }

        private static WishListItem Wish(string id, EWishPriority min = EWishPriority.VeryLow, EWishPriority max = EWishPriority.VeryHigh)
        {
            // Wishes name items by "Item." plus the bare id, matching the ID the assertions read.
            // The default range from VeryLow to VeryHigh fits any rule priority.
            return new WishListItem { ItemID = "Item." + id, Priority = new WishPriorityRange(min, max) };
        }
    }
}
