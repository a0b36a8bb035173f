using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Game.Gameplay;
using Game.Gameplay.AI;
using Game.RPG;
using Game.Settings;

namespace Game.Content
{
    /// <summary>
    /// The prefabs (player, guard, visitor, pickups, money, effects, trap) and the settings assets
    /// that Unity keeps as editor files: GameSettings and one SettingsAsset per category, registered
    /// under their Resources paths. Texts are ids of the language table (2000-2999).
    /// </summary>
    public static class GameAssets
    {
        public const string PLAYER_ID = "Agent.Player";
        public const string GUARD_ID = "Agent.Guard";
        public const string VISITOR_ID = "Agent.Visitor";

        public const string SCARF_ID = "Item.Scarf";
        public const string TEAPOT_ID = "Item.Teapot";
        public const string SLED_ID = "Item.Sled";
        public const string SKATES_ID = "Item.Skates";
        public const string CANDLE_ID = "Item.Candle";
        public const string KEY_ID = "InventoryItem.Key";
        public const string COIN_ID = "InventoryItem.Coin";
        public const string COCOA_ID = "Booster.Cocoa";
        public const string CHAT_EMOTE_ID = "Emote.Chat";

        private const int LAYER_PLAYER = 8;
        private const int LAYER_ENEMY = 9;
        private const int LAYER_PICKUP = 11;

        /// <summary>
        /// The hot cocoa's pickup, which the level places; every item has a pickup prefab named
        /// after it.
        /// </summary>
        public static Pickup CocoaPrefab { get; private set; }
        public static Money MoneyPrefab { get; private set; }
        public static Trap TrapPrefab { get; private set; }
        public static GameplayEffect SpawnEffectPrefab { get; private set; }
        public static GameplayEffect MoneyEffectPrefab { get; private set; }
        public static GameplayEffect ParalyseEffectPrefab { get; private set; }

        /// <summary>
        /// Every asset by its Resources path.
        /// </summary>
        public static Dictionary<string, UnityEngine.Object> Create()
        {
            // These must exist before the settings below are built, because CreatePlayer copies
            // ParalyseEffectPrefab into the player. Each call makes new objects and replaces the
            // static prefabs.
            SpawnEffectPrefab = CreateEffect("EffectSpawn", 1.0f);
            MoneyEffectPrefab = CreateEffect("EffectMoney", 1.5f);
            ParalyseEffectPrefab = CreateEffect("EffectParalyse", 0.0f);
            MoneyPrefab = CreateMoney();
            TrapPrefab = CreateTrap();

            var assets = new Dictionary<string, UnityEngine.Object>();
            assets.Add("Settings/GameSettings", CreateGameSettings());
            // Each entry takes two consecutive text ids, its name and then its description, so ids
            // within a category step by 2 (2100, 2102, 2104).
            assets.Add("Settings/Settings_Agents", CreateAsset("Settings_Agents",
                Agent<AgentSettings>("Player", 2100, CreatePlayer(), 2.0f, 4.0f, 1.0f),
                Agent<AgentSettings>("Guard", 2102, CreateGuard(), 1.5f, 2.5f, 0.0f),
                Agent<NPCSettings>("Visitor", 2104, CreateVisitor(), 1.5f, 3.0f, 0.0f)));
            // Sled and Skates name each other as ConflictingItem, so changing one side means
            // changing the other. The Teapot's RequiredItems replaces the empty list that Item
            // sets.
            assets.Add("Settings/Settings_Items", CreateAsset("Settings_Items",
                Item<ItemSettings>("Scarf", 2200),
                Item<ItemSettings>("Teapot", 2202).Set("RequiredItems", new[] { KEY_ID }).Set("IsHeavyObject", true),
                Item<ItemSettings>("Sled", 2204).Set("ConflictingItem", SKATES_ID),
                Item<ItemSettings>("Skates", 2206).Set("ConflictingItem", SLED_ID),
                Item<ItemSettings>("Candle", 2208)));
            assets.Add("Settings/Settings_InventoryItems", CreateAsset("Settings_InventoryItems",
                Item<InventoryItemSettings>("Key", 2300),
                Item<InventoryItemSettings>("Coin", 2302)));
            assets.Add("Settings/Settings_Boosters", CreateAsset("Settings_Boosters",
                Cocoa()));
            assets.Add("Settings/Settings_Persons", CreateAsset("Settings_Persons",
                Person("Mother", 2500, new IntRange(2, 2),
                    Wish(SCARF_ID, EWishPriority.Normal, EWishPriority.VeryHigh),
                    Wish(TEAPOT_ID, EWishPriority.Normal, EWishPriority.High),
                    Wish(CANDLE_ID, EWishPriority.VeryLow, EWishPriority.Low)),
                Person("Son", 2502, new IntRange(1, 1),
                    Wish(SLED_ID, EWishPriority.Low, EWishPriority.VeryHigh),
                    Wish(SKATES_ID, EWishPriority.Low, EWishPriority.VeryHigh))));
            assets.Add("Settings/Settings_Emotes", CreateAsset("Settings_Emotes",
                Emote("Chat", 2600),
                Emote("Alert", 2602),
                Emote("Attack", 2604),
                Emote("PlayerInBox", 2606)));
            assets.Add("Settings/Settings_IAPs", CreateAsset("Settings_IAPs",
                Entry<IAPItemSettings>("ExtraLife", 2700)
                    .Set("ProductName", ShopProductNames.ExtraLife)
                    .Set("AppleItemID", "extra_life")
                    .Set("GoogleItemID", "extra_life")));
            return assets;
        }

        /// <summary>
        /// A silent clip of the given length, standing in for missing music and sounds.
        /// </summary>
        public static AudioClip BlankClip(string name, float seconds = 1.0f)
        {
            // Mono at 1000 samples per second, so 2.5 s gives 2500 samples. The cast drops any
            // fraction of a sample.
            const int FREQUENCY = 1000;
            return AudioClip.Create(name, (int)(seconds * FREQUENCY), 1, FREQUENCY, false);
        }

        #region Settings

        private static GameSettings CreateGameSettings()
        {
            var settings = ScriptableObject.CreateInstance<GameSettings>();
            settings.name = "GameSettings";
            settings.InAppPurchases = new IAPSettings { ExtraLife = "IAP.ExtraLife" };
            settings.StartTime = new StartTimeSettings();
            settings.Dificulties = new[]
            {
                Difficulty(EDifficulty.Practice, 2001, 0.0f, 0.34f),
                Difficulty(EDifficulty.Easy, 2003, 0.0f, 0.5f),
                Difficulty(EDifficulty.Normal, 2005, 0.1f, 0.67f),
                Difficulty(EDifficulty.Hard, 2007, 0.2f, 1.0f)
            };
            // Texts and messages use single ids with no description id after them.
            settings.Texts = new TextsSettings { StartTextID = 2010, RespawnTextID = 2011, EnemyKnockedDownTextID = 2012 };
            settings.Messages = new[]
            {
                new MessageSettings { TextID = 2020, Delay = 3.0f, DisplayTime = 3.0f },
                new MessageSettings { TextID = 2021, Delay = 3.0f, DisplayTime = 3.0f },
                new MessageSettings { TextID = 2022, Delay = 3.0f, DisplayTime = 3.0f }
            };
            settings.InteractiveObjects = new InteractiveObjectSettings();
            settings.Player = new PlayerSettings
            {
                LookMouse = new SensitivitySettings { Range = new FloatRange(1.0f, 50.0f), Default = 15.0f },
                LookTouch = new SensitivitySettings { Range = new FloatRange(10.0f, 180.0f), Default = 90.0f }
            };
            settings.Pickups = new PickupSettings();
            settings.RateUs = new RateUsSettings();
            settings.Security = new SecuritSettings { AlarmDuration = 10.0f, DeactivationDuration = 30.0f };
            return settings;
        }

        /// <summary>
        /// The label id is labelID, the description's the next one.
        /// </summary>
        private static DifficultySettings Difficulty(EDifficulty type, int labelID, float aiSpeedBonus, float minWishes)
        {
            // Labels and descriptions pair up as 2001/2002, 2003/2004 and so on. Only Easy has no
            // robots; Practice, Normal and Hard get one.
            return new DifficultySettings
            {
                Type = type,
                LabelID = labelID,
                DescriptionID = labelID + 1,
                AISpeedBonus = aiSpeedBonus,
                NumberOfRobots = type == EDifficulty.Easy ? 0 : 1,
                MinWishesToFulfill = minWishes
            };
        }

        private static SettingsAsset CreateAsset(string name, params Settings.Settings[] settings)
        {
            var asset = ScriptableObject.CreateInstance<SettingsAsset>();
            asset.name = name;
            asset.Settings = settings;
            return asset;
        }

        /// <summary>
        /// The object's name equals its id, and the description id is always nameID + 1.
        /// </summary>
        private static T Entry<T>(string id, int nameID) where T : Settings.Settings
        {
            var settings = ScriptableObject.CreateInstance<T>();
            settings.m_ID = id;
            settings.name = id;
            settings.m_NameID = nameID;
            settings.m_DescriptionID = nameID + 1;
            return settings;
        }

        private static T Agent<T>(string id, int nameID, Agent prefab, float speed, float runSpeed, float crouchSpeed) where T : AgentSettings
        {
            T settings = Entry<T>(id, nameID);
            settings.Prefab = prefab;
            settings.Speed = speed;
            settings.RunSpeed = runSpeed;
            settings.CrouchSpeed = crouchSpeed;
            // The emote reuse time falls between 5 and 10 s. This id names an entry of
            // Settings_Emotes by its full id.
            settings.ChatIcons = new Sprite[0];
            settings.PlayerInBoxEmoteID = "Emote.PlayerInBox";
            settings.EmoteReuseTime = new FloatRange(5.0f, 10.0f);
            return settings;
        }

        private static T Item<T>(string id, int nameID) where T : ItemSettings
        {
            T settings = Entry<T>(id, nameID);
            settings.m_Icon = Icon(id);
            settings.RequiredItems = new string[0];
            // Every item, the cocoa included, gets its own pickup prefab named after its id.
            settings.Prefab = CreatePickup(id);
            return settings;
        }

        private static BoosterItemSettings Cocoa()
        {
            BoosterItemSettings cocoa = Item<BoosterItemSettings>("Cocoa", 2400);
            cocoa.Modifiers = new[]
            {
                new AttributeData { Type = EAttributeType.MovementSpeed, Value = 0.5f, Duration = 20.0f }
            };
            // CocoaPrefab is set only as a side effect of Create.
            CocoaPrefab = cocoa.Prefab;
            return cocoa;
        }

        private static PersonSettings Person(string id, int nameID, IntRange amount, params WishListItem[] wishes)
        {
            var settings = Entry<PersonSettings>(id, nameID);
            settings.Wishlist = new WishList { Items = wishes };
            // One condition draws the person's wish amount, Mother 2 and Son 1, at Normal
            // priority.
            settings.Generator = new[]
            {
                new PersonSettings.WishlistConditionData { Amount = amount, Priority = EWishPriority.Normal }
            };
            return settings;
        }

        private static WishListItem Wish(string itemID, EWishPriority min, EWishPriority max)
        {
            return new WishListItem { ItemID = itemID, Priority = new WishPriorityRange(min, max) };
        }

        private static EmoteSettings Emote(string id, int nameID)
        {
            var settings = Entry<EmoteSettings>(id, nameID);
            settings.Sounds = new Sounds();
            return settings;
        }

        /// <summary>
        /// A blank placeholder icon named after its item.
        /// </summary>
        private static Sprite Icon(string name)
        {
            const int SIZE = 64;
            // Each icon gets its own blank 64×64 texture, pivoted at its centre.
            Sprite icon = Sprite.Create(new Texture2D(SIZE, SIZE), new Rect(0.0f, 0.0f, SIZE, SIZE), new Vector2(0.5f, 0.5f));
            icon.name = name;
            return icon;
        }

        #endregion

        #region Prefabs

        private static Player CreatePlayer()
        {
            GameObject root = CreateAgentRoot("Player", "Player", LAYER_PLAYER);
            var controller = root.AddComponent<CharacterController>();
            // The capsule is centred on the root, so it spans -1..1 in height around it. The
            // guard's box, by contrast, stands on its root from 0 to 2.
            controller.height = 2.0f;
            controller.radius = 0.25f;
            controller.center = Vector3.zero;

            Transform itemHolder = ContentUtils.Create("ItemHolder", root.transform, new Vector3(0.3f, 0.3f, 0.5f)).transform;
            ContentUtils.Create("CameraHolder", root.transform, new Vector3(0.0f, 0.6f, 0.0f));

            var player = root.AddComponent<Player>();
            player.Set("m_ItemHolder", itemHolder)
                .Set("m_HurtSounds", new Sounds())
                .Set("m_PickupSounds", new Sounds())
                .Set("m_MeleeSounds", new Sounds())
                .Set("m_ParalyseEffectPrefab", ParalyseEffectPrefab);
            root.AddComponent<ComponentPlayerController>();
            root.AddComponent<PickupSensor>();
            root.AddComponent<InteractiveObjectSensor>();
            root.AddComponent<ComponentSpeaker>();
            return player;
        }

        private static Enemy CreateGuard()
        {
            GameObject root = CreateAgentRoot("Guard", "Enemy", LAYER_ENEMY);
            var body = root.AddComponent<BoxCollider>();
            body.center = new Vector3(0.0f, 1.0f, 0.0f);
            body.size = new Vector3(0.6f, 2.0f, 0.6f);
            root.AddComponent<NavMeshAgent>();
            root.AddComponent<AnimController>();

            Transform eyes = ContentUtils.Create("Eyes", root.transform, new Vector3(0.0f, 1.6f, 0.0f)).transform;
            Transform bubble = ContentUtils.Create<EmoteHUDControl>("EmoteHUD", root.transform, new Vector3(0.0f, 2.3f, 0.0f)).transform;
            ContentUtils.Create<Image>("Icon", bubble);
            // A Filled image is what GameHost.Screen prints as a percentage.
            ContentUtils.Create<Image>("Progress", bubble).type = Image.Type.Filled;

            var config = root.AddComponent<AIConfig>();
            config.AnimMapping = new AnimParamMap
            {
                Move = new AnimParamInfo { Name = "Walk" },
                MoveAlerted = new AnimParamInfo { Name = "Run" },
                IdleAlerted = new AnimParamInfo { Name = "IdleAlerted" },
                Attack = new AnimParamInfo { Name = "Attack" }
            };
            config.AlertEmoteID = "Emote.Alert";
            config.AttackEmoteID = "Emote.Attack";
            config.IdleSounds = new Sounds();
            config.PatrolSounds = new Sounds();
            // The guard sees 12 m ahead within a 90 degree angle.
            config.SightRange = 12.0f;
            config.SightAngle = 90.0f;
            config.IdleDuration = new FloatRange(3.0f, 6.0f);
            config.AlertDuration = new FloatRange(10.0f, 15.0f);

            var enemy = root.AddComponent<Enemy>();
            root.AddComponent<ComponentSensors>().Set("EyesPosition", eyes);
            root.AddComponent<AIStateMachine>();
            root.AddComponent<ComponentEmotes>();
            root.AddComponent<ComponentSpeaker>();
            return enemy;
        }

        private static NPC CreateVisitor()
        {
            GameObject root = CreateAgentRoot("Visitor", "Untagged", 0);
            root.AddComponent<NavMeshAgent>();
            var npc = root.AddComponent<NPC>();
            root.AddComponent<AIScriptCommandManager>();
            return npc;
        }

        /// <summary>
        /// An agent's object with its animator, its audio source and the "AudioSpeaker" child the
        /// speaker talks through.
        /// </summary>
        private static GameObject CreateAgentRoot(string name, string tag, int layer)
        {
            GameObject root = ContentUtils.Create(name);
            root.tag = tag;
            root.layer = layer;
            root.AddComponent<Animator>();
            root.AddComponent<AudioSource>();
            ContentUtils.Create<AudioSource>("AudioSpeaker", root.transform);
            return root;
        }

        private static Pickup CreatePickup(string name)
        {
            var pickup = ContentUtils.Create<Pickup>(name);
            pickup.gameObject.layer = LAYER_PICKUP;
            pickup.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
            return pickup;
        }

        private static Money CreateMoney()
        {
            return ContentUtils.Create<Money>("Money").Set("m_Price", EPriceType.Normal);
        }

        private static Trap CreateTrap()
        {
            var trap = ContentUtils.Create<Trap>("Trap");
            var area = trap.gameObject.AddComponent<BoxCollider>();
            // The trigger is 1 m cube with its centre raised 0.5 m, so it reaches from the trap's
            // origin up to 1 m.
            area.isTrigger = true;
            area.center = new Vector3(0.0f, 0.5f, 0.0f);
            area.size = new Vector3(1.0f, 1.0f, 1.0f);
            return trap;
        }

        /// <summary>
        /// An effect with a particle system; a lifetime of zero lasts until deactivated.
        /// </summary>
        private static GameplayEffect CreateEffect(string name, float lifetime)
        {
            var effect = ContentUtils.Create<GameplayEffect>(name);
            effect.Set("m_Lifetime", lifetime).Set("m_PreCacheAmount", 3);
            ContentUtils.Create<ParticleSystem>("Particles", effect.transform);
            return effect;
        }

        #endregion
    }
}
