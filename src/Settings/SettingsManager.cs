/*
 * Loads every settings asset into a table keyed by category and answers lookups by category or by
 * full ID. On first use, the singleton scans all loaded assemblies for types with
 * SettingsCategoryAttribute, loads one SettingsAsset per category from Resources, and loads the
 * GameSettings asset. GetSettings splits the category off the ID and searches only that category's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Game.Attributes;

namespace Game.Settings
{
    public class SettingsManager
    {
        private static SettingsManager m_Instance;

        private List<string> m_Categories = new List<string>();
        private Dictionary<string, List<Settings>> m_SettingsTable = new Dictionary<string, List<Settings>>();

        public SettingsManager()
        {
            m_Categories.AddRange(GetAllCategories());
            m_SettingsTable.Clear();
            Load();
            this.GameSettings = Resources.Load<GameSettings>("Settings/GameSettings");
        }

        public static SettingsManager Instance
        {
            get
            {
                // Creation is lazy, so the first access pays for the reflection scan and all
                // Resources loads; StartScene calls Initialize up front.
                if (m_Instance == null)
                {
                    Initialize();
                }
                return m_Instance;
            }
        }

        public static void Initialize()
        {
            if (m_Instance != null)
            {
                return;
            }

            m_Instance = new SettingsManager();
        }

        public GameSettings GameSettings
        { get; private set; }

        public IList<Settings> GetCategory(string category)
        {
            List<Settings> settings;
            // TryGetValue gives null when the category is unknown, so callers can receive null.
            m_SettingsTable.TryGetValue(category, out settings);
            return settings;
        }

        public static void GetCategory<T>(string category, List<T> result) where T : Settings
        {
            // Unknown categories add nothing. Matching entries are appended without clearing
            // result, and entries that are not of type T are skipped.
            if (!Instance.m_SettingsTable.ContainsKey(category))
            {
                return;
            }

            List<Settings> settingsList = Instance.m_SettingsTable[category];
            foreach (Settings settings in settingsList)
            {
                T item = settings as T;
                if (item == null)
                {
                    continue;
                }
                result.Add(item);
            }
        }

        public static T GetSettings<T>(string settingsID) where T : Settings
        {
            if (string.IsNullOrEmpty(settingsID))
            {
                return null;
            }

            // Example: "Item.Key" searches only the "Item" list and matches the entry whose full
            // ID is exactly "Item.Key". A match that is not a T becomes null through the as-cast.
            string category = GetCategoryFromID(settingsID);
            List<Settings> settingsList;
            if (!Instance.m_SettingsTable.TryGetValue(category, out settingsList))
            {
                return null;
            }

            return settingsList.Find(obj => obj.ID == settingsID) as T;
        }

        public static List<string> GetAllCategories()
        {
            List<string> categories = new List<string>();
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                Type[] types = assembly.GetTypes();
                foreach (Type type in types)
                {
                    // With inherit set to false, only types that carry the attribute themselves
                    // define a category. A category declared by several types is added once.
                    SettingsCategoryAttribute attribute = System.Attribute.GetCustomAttribute(type, typeof(SettingsCategoryAttribute), false) as SettingsCategoryAttribute;
                    if (attribute == null)
                    {
                        continue;
                    }
                    if (categories.Contains(attribute.Category))
                    {
                        continue;
                    }
                    categories.Add(attribute.Category);
                }
            }
            return categories;
        }

        private void Load()
        {
            foreach (string category in m_Categories)
            {
                LoadCategory_Internal(category);
            }
        }

        private void LoadCategory_Internal(string category)
        {
            // Example: category "Emote" loads "Settings/Settings_Emotes" from Resources. A missing
            // asset logs an error and leaves that category without entries.
            string path = string.Format("Settings/Settings_{0}s", category);
            SettingsAsset asset = Resources.Load<SettingsAsset>(path);
            if (asset == null)
            {
                Debug.LogErrorFormat("Missing Settings {0}", path);
                return;
            }

            foreach (Settings settings in asset.Settings)
            {
                if (settings == null)
                {
                    continue;
                }

                // Entries are filed under their own Category, not the category whose asset was
                // loaded, so one asset may feed several lists.
                if (!m_SettingsTable.ContainsKey(settings.Category))
                {
                    m_SettingsTable.Add(settings.Category, new List<Settings>());
                }
                m_SettingsTable[settings.Category].Add(settings);
            }
        }

        private static string GetCategoryFromID(string settingsID)
        {
            if (string.IsNullOrEmpty(settingsID))
            {
                return string.Empty;
            }

            // Cuts at the first dot, so "Item.a.b" gives "Item".
            int separator = settingsID.IndexOf('.');
            if (separator < 0)
            {
                return string.Empty;
            }

            return settingsID.Substring(0, separator);
        }
    }
}
