// The level "Vankovka": a small flat shop floor on Christmas Eve. Positions (x right, y up, z ahead) are
// relative to the player's attempt-1 spawn at (0, 1, 0), facing +z; the player's centre is 1 m above the
// floor, and the level's own coordinates are the same. The player walks 2 m/s (1 m/s crouched or hidden),
// so `move 1 0 1` steps 2 m right, and `look 1 0 1` turns 90 degrees right.
//
// North shelf row at z = 4, items 1.5 m high: stand 2 m in front of one (at z = 2) facing +z to take or use it.
//   x = -8  Exit                       x = 4   Teapot (wish; needs the Key)
//   x = -6  Cocoa (booster, placed)    x = 6   Door (the visitor opens and closes it)
//   x = -4  Candle (forced item)       x = 8   Carillon (animated, runs 5 s)
//   x = -2  Key (inventory item)       x = 10  Star (hanging; falls when used)
//   x = 0   Scarf (wish)               x = 12  Kiddie car (car ride; blocked by the Star, needs the Coin)
//   x = 2   Sled (wish)                x = 14  Coin (inventory item, common point)
//   (x = 16, 1.5, 4: booster spawn point, used only when debug items are spawned)
// South zones, centred at z = -5 (from z = 0 walk back 5 m: `move 0 -1 2.5`):
//   x = -16 security camera's view (the camera hangs at (-16, 3, -8))
//   x = -12 alarm zone                  x = 4   crouch zone; a low ceiling covers z = -5 to -8
//   x = -8  fitting room (hiding place) x = 8   teleport zone -> teleport point (20, 1, -2)
//   x = -4  cardboard box (hiding box)  x = 12  escalator (attach zone): carries the player to z = -9
//                                       x = 16  dungeon zone with a hanging body
// Attempt-2 spawn at (0, 1, -2). Christmas tree at (-3, 0, 1): only on Normal and Hard.
// Guards (none on Easy): one spawns at (0, 0, 20) and patrols (0, 0, 26) <-> (0, 0, 16); one stands at
// (4, 0, 24). They chat at the bench (1, 0, 20) and the coffee machine (2.5, 0, 20.5), facing south. A guard
// sees 12 m ahead (90 degrees): the shelf row is out of sight; at (1, 1, 11) a guard soon sees you.
// Visitor: spawns at (6, 0, 8), walks to (6, 0, 6), idles, opens the door, turns to the shop sign, switches
// the shop light on and the sign off, waits, closes the door, walks to (6, 0, 10), lies dead and despawns.
using System;
using System.Reflection;
using UnityEngine;
using Game.Gameplay;
using Game.Gameplay.AI;

namespace Game.Content
{
    /// <summary>
    /// Builds the level scene "Vankovka": the scene root with its GameScene, the main camera, the
    /// level's GUI and the GameplayDirector holding its managers and the level.
    /// </summary>
    public static class VankovkaContent
    {
        private const int LAYER_INTERACTION = 10;

        public static void Build()
        {
            GameObject scene = ContentUtils.Create("scene");
            var gameScene = scene.AddComponent<GameScene>();

            var camera = ContentUtils.Create<Camera>("Main Camera", scene.transform, new Vector3(0.0f, 1.6f, 0.0f));
            camera.gameObject.tag = "MainCamera";
            camera.fieldOfView = 60.0f;

            GameObject controls;
            GameUIContent.BuildFrontend(scene.transform, out controls);
            gameScene.Set("m_Controls", controls);

            var director = ContentUtils.Create<GameplayDirector>("GameplayDirector", scene.transform);
            director.Set("m_InitialDifficulty", EDifficulty.Normal);
            BuildManagers(director.transform);
            BuildLevel(ContentUtils.Create("Level", director.transform).transform);

            ContentUtils.Create<AudioDetective>("AudioDetective", scene.transform);
        }

        private static void BuildManagers(Transform director)
        {
            Transform audio = ContentUtils.Create<AudioManager>("AudioManager", director).transform;
            Source("Music", audio, GameAssets.BlankClip("Music", 120.0f), true);
            Source("Footsteps", audio, null, false);
            Source("MusicSneaking", audio, GameAssets.BlankClip("MusicSneaking", 60.0f), true);
            Source("Effects", audio, null, false);

            ContentUtils.Create<SpawnManager>("SpawnManager", director);
            ContentUtils.Create<MoneyManager>("MoneyManager", director)
                .Set("m_Prefabs", new[] { GameAssets.MoneyPrefab })
                .Set("m_EffectPrefabs", MoneyEffects(EPriceType.Normal, GameAssets.MoneyEffectPrefab));
            ContentUtils.Create<EmotesManager>("EmotesManager", director).Set("m_NeighborDistance", 5.0f);
            ContentUtils.Create<EffectManager>("EffectManager", director).Set("Prefabs", new[]
            {
                GameAssets.SpawnEffectPrefab, GameAssets.MoneyEffectPrefab, GameAssets.ParalyseEffectPrefab
            });
            ContentUtils.Create<TrapsManager>("TrapsManager", director).Set("m_Prefabs", new[] { GameAssets.TrapPrefab });
            ContentUtils.Create<WaypointsManager>("WaypointsManager", director);
        }

        private static void BuildLevel(Transform level)
        {
            // spawn points of the player
            ContentUtils.Create<PlayerSpawnPoint>("PlayerSpawn1", level, new Vector3(0.0f, 1.0f, 0.0f))
                .Set("m_AgentID", GameAssets.PLAYER_ID).Set("m_Attempt", 1);
            ContentUtils.Create<PlayerSpawnPoint>("PlayerSpawn2", level, new Vector3(0.0f, 1.0f, -2.0f))
                .Set("m_AgentID", GameAssets.PLAYER_ID).Set("m_Attempt", 2);

            // north shelf row
            Interactive<ExitInteractiveObject>("Exit", level, Shelf(-8.0f), 2800, new Vector3(1.2f, 2.2f, 0.2f));
            Pickup cocoa = UnityEngine.Object.Instantiate(GameAssets.CocoaPrefab, level);
            cocoa.name = "Cocoa";
            cocoa.transform.position = Shelf(-6.0f, 1.5f);
            cocoa.Set("m_SettingsID", GameAssets.COCOA_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnCandle", level, -4.0f, GameAssets.CANDLE_ID).Set("m_ForceSpawn", true);
            ItemPoint<InventoryItemSpawnPoint>("InventoryItemSpawnKey", level, -2.0f, GameAssets.KEY_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnScarf", level, 0.0f, GameAssets.SCARF_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnSled", level, 2.0f, GameAssets.SLED_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnTeapot", level, 4.0f, GameAssets.TEAPOT_ID);

            var door = Interactive<OpenableInteractiveObject>("Door", level, Shelf(6.0f), 2801, new Vector3(1.2f, 2.2f, 0.2f));
            door.gameObject.AddComponent<Animator>();

            var carillon = Interactive<AnimatedInteractiveObject>("Carillon", level, Shelf(8.0f), 2802, new Vector3(0.8f, 2.0f, 0.8f));
            carillon.gameObject.AddComponent<Animator>();
            carillon.Set("m_Duration", 5.0f).Set("m_RunningSound", GameAssets.BlankClip("CarillonMelody", 5.0f));

            var star = Interactive<HangingInteractiveObject>("Star", level, Shelf(10.0f, 2.0f), 2803, new Vector3(0.6f, 1.2f, 0.6f));
            star.Set("m_ActivationTextID", 2806).Set("m_FinishAfterActivation", true);
            var body = star.gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;

            var car = Interactive<CarRideInteractiveObject>("KiddieCar", level, Shelf(12.0f) + new Vector3(0.0f, 0.0f, 0.5f), 2804,
                new Vector3(1.2f, 2.0f, 2.0f));
            car.gameObject.AddComponent<Animator>();
            Transform carCamera = ContentUtils.Create("CarCameraHolder", car.transform, new Vector3(0.0f, 1.2f, 0.0f)).transform;
            car.Set("m_ActivationItemID", GameAssets.COIN_ID)
                .Set("m_ActivationTextID", 2805)
                .Set("m_Blockers", new InteractiveObject.BlockersData { Objects = new InteractiveObject[] { star } })
                .Set("m_Duration", 30.0f)
                .Set("m_RunningSound", GameAssets.BlankClip("CarRideMusic", 30.0f))
                .Set("m_CameraHolder", carCamera)
                .Set("m_FOV", 70.0f);

            ItemPoint<InventoryItemSpawnPoint>("InventoryItemSpawnCommon", level, 14.0f, null);
            ItemPoint<BoosterSpawnPoint>("BoosterSpawn", level, 16.0f, GameAssets.COCOA_ID);

            BuildZones(level);
            BuildAgents(level, door);

            ContentUtils.Create<DifficultyControlledItem>("ChristmasTree", level, new Vector3(-3.0f, 0.0f, 1.0f))
                .Set("m_Difficulties", new[] { EDifficulty.Normal, EDifficulty.Hard });
        }

        private static void BuildZones(Transform level)
        {
            Vector3 smallArea = new Vector3(2.0f, 2.0f, 2.0f);
            Vector3 largeArea = new Vector3(3.0f, 2.0f, 3.0f);

            // the security camera hangs on the south wall and watches the floor in front of it
            var securityCamera = ContentUtils.Create<SecurityCamera>("SecurityCamera", level, new Vector3(-16.0f, 3.0f, -8.0f));
            securityCamera.gameObject.AddComponent<AudioSource>().clip = GameAssets.BlankClip("CameraSiren", 2.0f);
            Transform rotator = ContentUtils.Create("Rotator", securityCamera.transform).transform;
            securityCamera.Set("m_Rotator", rotator)
                .Set("m_SensorActive", ContentUtils.Create("SensorActive", rotator))
                .Set("m_SensorPassive", ContentUtils.Create("SensorPassive", rotator));
            Zone<Trigger>("SecurityCameraView", securityCamera.transform, new Vector3(0.0f, -2.0f, 3.0f), largeArea);

            var alarm = Zone<AttractiveZone>("AlarmZone", level, South(-12.0f), largeArea);
            alarm.gameObject.AddComponent<AudioSource>();
            alarm.Set("m_CanBeDisabled", true)
                .Set("m_Sounds", new SurfaceData.Sounds { Clips = new[] { GameAssets.BlankClip("AlarmBell", 2.0f) } })
                .Set("m_Duration", 10.0f)
                .Set("m_AIDeactivationDuration", new FloatRange(1.0f, 2.0f))
                .Set("m_SensorActive", ContentUtils.Create("SensorActive", alarm.transform))
                .Set("m_SensorPassive", ContentUtils.Create("SensorPassive", alarm.transform));

            var fittingRoom = Zone<HidingPlace>("FittingRoom", level, South(-8.0f), smallArea);
            Transform fittingRoomCamera = ContentUtils.Create("CameraHolder", fittingRoom.transform, new Vector3(0.0f, 0.6f, 0.0f)).transform;
            fittingRoom.Set("m_CameraHolder", fittingRoomCamera);

            // the box: its trigger is the area to hide from, its solid collider the box itself
            var box = Zone<HidingBox>("CardboardBox", level, South(-4.0f) - Vector3.up, largeArea);
            box.GetComponent<BoxCollider>().center = Vector3.up;
            var boxBody = box.gameObject.AddComponent<BoxCollider>();
            boxBody.center = new Vector3(0.0f, 0.5f, 0.0f);
            boxBody.size = Vector3.one;
            box.gameObject.AddComponent<Animator>();
            box.Set("m_FOV", 50.0f)
                .Set("m_CameraHolder", ContentUtils.Create("CameraHolder", box.transform, new Vector3(0.0f, 0.8f, 0.0f)).transform)
                .Set("m_UsingState", ContentUtils.Create("UsingState", box.transform))
                .Set("m_PlacedState", ContentUtils.Create("PlacedState", box.transform))
                .Set("m_Sound", GameAssets.BlankClip("BoxRustle", 0.5f))
                .Set("m_HighlightEffect", new GameplayEffectData());

            Zone<CrouchZone>("CrouchZone", level, South(4.0f), largeArea);
            ContentUtils.Create<BoxCollider>("LowCeiling", level, new Vector3(4.0f, 1.75f, -6.5f)).size = new Vector3(3.0f, 0.3f, 3.0f);

            var teleport = Zone<TeleportZone>("TeleportZone", level, South(8.0f), smallArea);
            AudioSource hum = teleport.gameObject.AddComponent<AudioSource>();
            hum.clip = GameAssets.BlankClip("TeleportHum", 4.0f);
            hum.loop = true;
            var teleportPoint = ContentUtils.Create<TeleportPoint>("TeleportPoint", level, new Vector3(20.0f, 1.0f, -2.0f));
            teleport.Set("m_Destinations", new[] { teleportPoint })
                .Set("m_ActivatedSound", GameAssets.BlankClip("TeleportWhoosh", 0.5f));

            Zone<AttachTransformZone>("Escalator", level, South(12.0f), smallArea).gameObject.AddComponent<EscalatorMotion>();

            var dungeon = Zone<DungeonAnimatedZone>("DungeonZone", level, South(16.0f), largeArea);
            ContentUtils.Create<HangingBody>("HangingBody", dungeon.transform, new Vector3(0.0f, 0.5f, -1.0f))
                .gameObject.AddComponent<Animator>();
        }

        private static void BuildAgents(Transform level, OpenableInteractiveObject door)
        {
            var north = ContentUtils.Create<PatrolWaypoint>("PatrolWaypointNorth", level, new Vector3(0.0f, 0.0f, 26.0f));
            var south = ContentUtils.Create<PatrolWaypoint>("PatrolWaypointSouth", level, new Vector3(0.0f, 0.0f, 16.0f));
            ContentUtils.Create<EnemySpawnPoint>("GuardSpawn", level, new Vector3(0.0f, 0.0f, 20.0f))
                .Set("m_AgentID", GameAssets.GUARD_ID)
                .Set("m_PatrolWaypoints", new[] { south, north });
            // a second guard stands by the coffee machine; the two chat as neighbours
            ContentUtils.Create<EnemySpawnPoint>("GuardSpawn2", level, new Vector3(4.0f, 0.0f, 24.0f))
                .Set("m_AgentID", GameAssets.GUARD_ID);
            EmotePoint("EmotePointBench", level, new Vector3(1.0f, 0.0f, 20.0f));
            EmotePoint("EmotePointCoffee", level, new Vector3(2.5f, 0.0f, 20.5f));

            // the visitor's script and what it uses
            GameObject shopLight = ContentUtils.Create("ShopLight", level, new Vector3(6.0f, 3.0f, 8.0f));
            shopLight.SetActive(false);
            GameObject shopSign = ContentUtils.Create("ShopSign", level, new Vector3(6.0f, 2.5f, 9.0f));
            Transform stop = ContentUtils.Create("VisitorStop", level, new Vector3(6.0f, 0.0f, 6.0f)).transform;
            Transform leave = ContentUtils.Create("VisitorLeave", level, new Vector3(6.0f, 0.0f, 10.0f)).transform;
            var visitorSpawn = ContentUtils.Create<NPCSpawnPoint>("VisitorSpawn", level, new Vector3(6.0f, 0.0f, 8.0f));
            visitorSpawn.transform.forward = Vector3.back;
            // a negative duration is no time limit (walk, rotate)
            visitorSpawn.Set("m_AgentID", GameAssets.VISITOR_ID).Set("m_ScriptData", new AIScriptDataList
            {
                Data = new[]
                {
                    Command(ECommandType.GoTo, 1.5f, -1.0f, stop),
                    Command(ECommandType.Idle, 0.0f, 2.0f),
                    new AIScriptCommandData { Type = ECommandType.Interact, Interaction = door, IsOpen = true, Duration = 1.0f },
                    Command(ECommandType.RotateTo, 4.0f, 4.0f, shopSign.transform),
                    new AIScriptCommandData { Type = ECommandType.ActivateObject, GameObject = shopLight, Duration = 1.0f },
                    new AIScriptCommandData { Type = ECommandType.DeactivateObject, GameObject = shopSign, Duration = 1.0f },
                    Command(ECommandType.Wait, 0.0f, 1.5f),
                    new AIScriptCommandData { Type = ECommandType.Interact, Interaction = door, IsOpen = false, Duration = 1.0f },
                    Command(ECommandType.GoTo, 2.0f, -1.0f, leave),
                    Command(ECommandType.Dead, 0.0f, 2.0f),
                    Command(ECommandType.Despawn, 0.0f, 0.0f)
                }
            });
        }

        private static AIScriptCommandData Command(ECommandType type, float speed, float duration, Transform destination = null)
        {
            return new AIScriptCommandData { Type = type, Speed = speed, Duration = duration, Destination = destination };
        }

        /// <summary>
        /// A point where guards chat, facing south.
        /// </summary>
        private static void EmotePoint(string name, Transform level, Vector3 position)
        {
            var point = ContentUtils.Create<EmotePoint>(name, level, position);
            point.transform.forward = Vector3.back;
            point.Set("m_Data", new EmoteData
            {
                EmoteID = GameAssets.CHAT_EMOTE_ID,
                Duration = new FloatRange(10.0f, 14.0f),
                ReuseTime = new FloatRange(0.0f, 1.0f)
            });
        }

        /// <summary>
        /// A point of the north shelf row.
        /// </summary>
        private static Vector3 Shelf(float x, float y = 0.0f)
        {
            return new Vector3(x, y, 4.0f);
        }

        /// <summary>
        /// The centre of a zone of the south row.
        /// </summary>
        private static Vector3 South(float x)
        {
            return new Vector3(x, 1.0f, -5.0f);
        }

        /// <summary>
        /// An interactive object on the Interaction layer; its collider stands on the floor when it
        /// does, else it is centred (a hanging one).
        /// </summary>
        private static T Interactive<T>(string name, Transform level, Vector3 position, int nameID, Vector3 size)
            where T : InteractiveObject
        {
            var interactive = ContentUtils.Create<T>(name, level, position);
            interactive.gameObject.layer = LAYER_INTERACTION;
            interactive.gameObject.AddComponent<AudioSource>();
            var collider = interactive.gameObject.AddComponent<BoxCollider>();
            collider.size = size;
            collider.center = new Vector3(0.0f, position.y > 0.0f ? 0.0f : size.y * 0.5f, 0.0f);
            return interactive.Set("m_NameID", nameID);
        }

        /// <summary>
        /// An item point on the north shelf, 1.5 m high, with the spawn effect; a null item makes
        /// it a common point.
        /// </summary>
        private static T ItemPoint<T>(string name, Transform level, float x, string itemID) where T : SpawnPoint
        {
            return ContentUtils.Create<T>(name, level, Shelf(x, 1.5f))
                .Set("m_AllowedItems", itemID != null ? new[] { itemID } : new string[0])
                .Set("m_EffectData", new GameplayEffectData { Effect = GameAssets.SpawnEffectPrefab });
        }

        /// <summary>
        /// A zone with its trigger box.
        /// </summary>
        private static T Zone<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : BaseBehaviour
        {
            var zone = ContentUtils.Create<T>(name, parent, position);
            var area = zone.gameObject.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = size;
            return zone;
        }

        /// <summary>
        /// The MoneyManager's price-to-effect entries (of its private MoneyEffect class).
        /// </summary>
        private static Array MoneyEffects(EPriceType price, GameplayEffect effect)
        {
            Type type = typeof(MoneyManager).GetNestedType("MoneyEffect", BindingFlags.NonPublic);
            object entry = Activator.CreateInstance(type, true);
            entry.Set("Price", price).Set("Effect", effect);
            Array entries = Array.CreateInstance(type, 1);
            entries.SetValue(entry, 0);
            return entries;
        }

        private static void Source(string name, Transform parent, AudioClip clip, bool loop)
        {
            var source = ContentUtils.Create<AudioSource>(name, parent);
            source.clip = clip;
            source.loop = loop;
        }
    }

    /// <summary>
    /// The escalator's animation: while something rides on it (is attached to it), it carries its
    /// object 4 m towards -z at 1 m/s; when empty, it goes back.
    /// </summary>
    public class EscalatorMotion : MonoBehaviour
    {
        private const float DISTANCE = 4.0f;
        private const float SPEED = 1.0f;

        private Vector3 m_Start;

        private void Start()
        {
            m_Start = transform.position;
        }

        private void Update()
        {
            Vector3 target = transform.childCount > 0 ? m_Start + Vector3.back * DISTANCE : m_Start;
            transform.position = Vector3.MoveTowards(transform.position, target, SPEED * Time.deltaTime);
        }
    }
}
