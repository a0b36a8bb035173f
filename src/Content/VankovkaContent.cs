// The level "Vankovka", a small flat shop floor at night. x is right, z ahead, y up, from the
// player's attempt-1 spawn at (0, 1, 0) facing +z (the player's centre is 1 m above the floor;
// the player walks 2 m/s, crouched 1 m/s, and `look 1 0 1` turns 90 degrees).
//
// North shelf row, z = 4 (stand at z = 2, two metres in front, and face +z):
//   x = -8  Exit                 x = 0   Scarf (wish, Mother)          x = 8   Carillon (animated, 5 s)
//   x = -6  Cocoa (booster)      x = 2   Sled (wish, Son)              x = 10  Star (hanging; falls)
//   x = -4  Candle (forced item) x = 4   Teapot (wish, needs the Key)  x = 12  Kiddie car (car ride:
//   x = -2  Key (inventory)      x = 6   Door (the visitor uses it)            blocked by the Star, needs the Coin)
//                                                                      x = 14  Coin (inventory)
// South zones, centred at z = -5 (walk back from z = 0: `move 0 -1 2.5`):
//   x = -16 security camera's view (camera on the wall at z = -8)    x = 4   crouch zone, low ceiling from z = -5 to -8
//   x = -12 alarm zone                                               x = 8   teleport zone -> point at (20, 1, -2)
//   x = -8  fitting room (hiding place)                              x = 12  escalator (attach zone, moves to z = -9 and back)
//   x = -4  cardboard box (hiding box)                               x = 16  dungeon zone with a hanging body
// Attempt-2 spawn (0, 1, -2). Christmas tree at (-3, 0, 1), only on Normal and Hard.
// Guard: spawns at (0, 0, 20), patrols (-6, 0, 20) <-> (6, 0, 20), chats at the bench (0, 0, 23);
// it sees 12 m ahead (90 degrees), so walk north past z = 8 to be seen.
// Visitor: spawns at (6, 0, 8), walks to (6, 0, 6), idles, opens the door, turns to the shop sign,
// switches the shop light on and the sign off, waits, closes the door, walks to (6, 0, 10), lies
// dead and despawns.
using UnityEngine;
using Game.GUI;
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
                .Set("m_EffectPrefabs", GameAssets.MoneyEffects(EPriceType.Normal, GameAssets.MoneyEffectPrefab));
            ContentUtils.Create<EmotesManager>("EmotesManager", director);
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
            Interactive<ExitInteractiveObject>("Exit", level, new Vector3(-8.0f, 0.0f, 4.0f), 2800, new Vector3(1.2f, 2.2f, 0.2f));
            Pickup cocoa = Object.Instantiate(GameAssets.PickupPrefab, level);
            cocoa.name = "Cocoa";
            cocoa.transform.position = new Vector3(-6.0f, 1.5f, 4.0f);
            cocoa.Set("m_SettingsID", GameAssets.COCOA_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnCandle", level, -4.0f, GameAssets.CANDLE_ID).Set("m_ForceSpawn", true);
            ItemPoint<InventoryItemSpawnPoint>("InventoryItemSpawnKey", level, -2.0f, GameAssets.KEY_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnScarf", level, 0.0f, GameAssets.SCARF_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnSled", level, 2.0f, GameAssets.SLED_ID);
            ItemPoint<ItemSpawnPoint>("ItemSpawnTeapot", level, 4.0f, GameAssets.TEAPOT_ID);
            var door = Interactive<OpenableInteractiveObject>("Door", level, new Vector3(6.0f, 0.0f, 4.0f), 2801, new Vector3(1.2f, 2.2f, 0.2f));
            door.gameObject.AddComponent<Animator>();
            Interactive<AnimatedInteractiveObject>("Carillon", level, new Vector3(8.0f, 0.0f, 4.0f), 2802, new Vector3(0.8f, 2.0f, 0.8f))
                .Set("m_Duration", 5.0f).Set("m_RunningSound", GameAssets.BlankClip("CarillonMelody", 5.0f))
                .gameObject.AddComponent<Animator>();
            var star = Interactive<HangingInteractiveObject>("Star", level, new Vector3(10.0f, 2.0f, 4.0f), 2803, new Vector3(0.6f, 1.2f, 0.6f))
                .Set("m_ActivationTextID", 2806).Set("m_FinishAfterActivation", true);
            var body = star.gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            var car = Interactive<CarRideInteractiveObject>("KiddieCar", level, new Vector3(12.0f, 0.0f, 4.5f), 2804, new Vector3(1.2f, 2.0f, 2.0f))
                .Set("m_ActivationItemID", GameAssets.COIN_ID).Set("m_ActivationTextID", 2805)
                .Set("m_Blockers", new InteractiveObject.BlockersData { Objects = new InteractiveObject[] { star } })
                .Set("m_Duration", 30.0f).Set("m_RunningSound", GameAssets.BlankClip("CarRideMusic", 30.0f))
                .Set("m_FOV", 70.0f);
            car.gameObject.AddComponent<Animator>();
            car.Set("m_CameraHolder", ContentUtils.Create("CarCameraHolder", car.transform, new Vector3(0.0f, 1.2f, 0.0f)).transform);
            ItemPoint<InventoryItemSpawnPoint>("InventoryItemSpawnCommon", level, 14.0f, null);
            ItemPoint<BoosterSpawnPoint>("BoosterSpawn", level, 16.0f, GameAssets.COCOA_ID);

            BuildZones(level);
            BuildAgents(level, door);

            ContentUtils.Create<DifficultyControlledItem>("ChristmasTree", level, new Vector3(-3.0f, 0.0f, 1.0f))
                .Set("m_Difficulties", new[] { EDifficulty.Normal, EDifficulty.Hard });
        }

        private static void BuildZones(Transform level)
        {
            // security camera on the south wall, watching the floor in front of it
            var securityCamera = ContentUtils.Create<SecurityCamera>("SecurityCamera", level, new Vector3(-16.0f, 3.0f, -8.0f));
            AudioSource siren = securityCamera.gameObject.AddComponent<AudioSource>();
            siren.clip = GameAssets.BlankClip("CameraSiren", 2.0f);
            Transform rotator = ContentUtils.Create("Rotator", securityCamera.transform).transform;
            securityCamera.Set("m_Rotator", rotator)
                .Set("m_SensorActive", ContentUtils.Create("SensorActive", rotator))
                .Set("m_SensorPassive", ContentUtils.Create("SensorPassive", rotator));
            Zone<Trigger>("SecurityCameraView", securityCamera.transform, new Vector3(0.0f, -2.0f, 3.0f), new Vector3(3.0f, 2.0f, 3.0f));

            var alarm = Zone<AttractiveZone>("AlarmZone", level, new Vector3(-12.0f, 1.0f, -5.0f), new Vector3(3.0f, 2.0f, 3.0f));
            alarm.gameObject.AddComponent<AudioSource>();
            alarm.Set("m_CanBeDisabled", true)
                .Set("m_Sounds", new SurfaceData.Sounds { Clips = new[] { GameAssets.BlankClip("AlarmBell", 2.0f) } })
                .Set("m_Duration", 10.0f)
                .Set("m_AIDeactivationDuration", new FloatRange(1.0f, 2.0f))
                .Set("m_SensorActive", ContentUtils.Create("SensorActive", alarm.transform))
                .Set("m_SensorPassive", ContentUtils.Create("SensorPassive", alarm.transform));

            var fittingRoom = Zone<HidingPlace>("FittingRoom", level, new Vector3(-8.0f, 1.0f, -5.0f), new Vector3(2.0f, 2.0f, 2.0f));
            fittingRoom.Set("m_CameraHolder", ContentUtils.Create("CameraHolder", fittingRoom.transform, new Vector3(0.0f, 0.6f, 0.0f)).transform);

            var box = Zone<HidingBox>("CardboardBox", level, new Vector3(-4.0f, 0.0f, -5.0f), new Vector3(3.0f, 2.0f, 3.0f));
            box.GetComponent<BoxCollider>().center = new Vector3(0.0f, 1.0f, 0.0f);
            var boxBody = box.gameObject.AddComponent<BoxCollider>();
            boxBody.center = new Vector3(0.0f, 0.5f, 0.0f);
            boxBody.size = new Vector3(1.0f, 1.0f, 1.0f);
            box.gameObject.AddComponent<Animator>();
            box.Set("m_FOV", 50.0f)
                .Set("m_CameraHolder", ContentUtils.Create("CameraHolder", box.transform, new Vector3(0.0f, 0.8f, 0.0f)).transform)
                .Set("m_UsingState", ContentUtils.Create("UsingState", box.transform))
                .Set("m_PlacedState", ContentUtils.Create("PlacedState", box.transform))
                .Set("m_Sound", GameAssets.BlankClip("BoxRustle", 0.5f))
                .Set("m_HighlightEffect", new GameplayEffectData());

            Zone<CrouchZone>("CrouchZone", level, new Vector3(4.0f, 1.0f, -5.0f), new Vector3(3.0f, 2.0f, 3.0f));
            ContentUtils.Create<BoxCollider>("LowCeiling", level, new Vector3(4.0f, 1.45f, -6.5f)).size = new Vector3(3.0f, 0.3f, 3.0f);

            var teleport = Zone<TeleportZone>("TeleportZone", level, new Vector3(8.0f, 1.0f, -5.0f), new Vector3(2.0f, 2.0f, 2.0f));
            AudioSource hum = teleport.gameObject.AddComponent<AudioSource>();
            hum.clip = GameAssets.BlankClip("TeleportHum", 4.0f);
            hum.loop = true;
            var teleportPoint = ContentUtils.Create<TeleportPoint>("TeleportPoint", level, new Vector3(20.0f, 1.0f, -2.0f));
            teleport.Set("m_Destinations", new[] { teleportPoint })
                .Set("m_ActivatedSound", GameAssets.BlankClip("TeleportWhoosh", 0.5f));

            var escalator = Zone<AttachTransformZone>("Escalator", level, new Vector3(12.0f, 1.0f, -5.0f), new Vector3(2.0f, 2.0f, 2.0f));
            escalator.gameObject.AddComponent<EscalatorMotion>();

            var dungeon = Zone<DungeonAnimatedZone>("DungeonZone", level, new Vector3(16.0f, 1.0f, -5.0f), new Vector3(3.0f, 2.0f, 3.0f));
            ContentUtils.Create<HangingBody>("HangingBody", dungeon.transform, new Vector3(0.0f, 0.5f, -1.0f))
                .gameObject.AddComponent<Animator>();
        }

        private static void BuildAgents(Transform level, OpenableInteractiveObject door)
        {
            var west = ContentUtils.Create<PatrolWaypoint>("PatrolWaypointWest", level, new Vector3(-6.0f, 0.0f, 20.0f));
            var east = ContentUtils.Create<PatrolWaypoint>("PatrolWaypointEast", level, new Vector3(6.0f, 0.0f, 20.0f));
            ContentUtils.Create<EnemySpawnPoint>("GuardSpawn", level, new Vector3(0.0f, 0.0f, 20.0f))
                .Set("m_AgentID", GameAssets.GUARD_ID)
                .Set("m_PatrolWaypoints", new[] { west, east });
            var bench = ContentUtils.Create<EmotePoint>("EmotePointBench", level, new Vector3(0.0f, 0.0f, 23.0f));
            bench.transform.forward = Vector3.back;
            bench.Set("m_Data", new EmoteData
            {
                EmoteID = GameAssets.CHAT_EMOTE_ID,
                Duration = new FloatRange(6.0f, 8.0f),
                ReuseTime = new FloatRange(0.0f, 1.0f)
            });

            // the visitor's script and what it uses
            GameObject shopLight = ContentUtils.Create("ShopLight", level, new Vector3(6.0f, 3.0f, 8.0f));
            shopLight.SetActive(false);
            GameObject shopSign = ContentUtils.Create("ShopSign", level, new Vector3(6.0f, 2.5f, 9.0f));
            Transform stop = ContentUtils.Create("VisitorStop", level, new Vector3(6.0f, 0.0f, 6.0f)).transform;
            Transform leave = ContentUtils.Create("VisitorLeave", level, new Vector3(6.0f, 0.0f, 10.0f)).transform;
            var visitorSpawn = ContentUtils.Create<NPCSpawnPoint>("VisitorSpawn", level, new Vector3(6.0f, 0.0f, 8.0f));
            visitorSpawn.transform.forward = Vector3.back;
            visitorSpawn.Set("m_AgentID", GameAssets.VISITOR_ID).Set("m_ScriptData", new AIScriptDataList
            {
                Data = new[]
                {
                    new AIScriptCommandData { Type = ECommandType.GoTo, Destination = stop, Speed = 1.5f, Duration = -1.0f },
                    new AIScriptCommandData { Type = ECommandType.Idle, Duration = 2.0f },
                    new AIScriptCommandData { Type = ECommandType.Interact, Interaction = door, IsOpen = true, Duration = 1.0f },
                    new AIScriptCommandData { Type = ECommandType.RotateTo, Destination = shopSign.transform, Speed = 4.0f, Duration = 4.0f },
                    new AIScriptCommandData { Type = ECommandType.ActivateObject, GameObject = shopLight, Duration = 1.0f },
                    new AIScriptCommandData { Type = ECommandType.DeactivateObject, GameObject = shopSign, Duration = 1.0f },
                    new AIScriptCommandData { Type = ECommandType.Wait, Duration = -1.0f },
                    new AIScriptCommandData { Type = ECommandType.Interact, Interaction = door, IsOpen = false, Duration = 1.0f },
                    new AIScriptCommandData { Type = ECommandType.GoTo, Destination = leave, Speed = 2.0f, Duration = -1.0f },
                    new AIScriptCommandData { Type = ECommandType.Dead, Duration = 2.0f },
                    new AIScriptCommandData { Type = ECommandType.Despawn }
                }
            });
        }

        /// <summary>
        /// An interactive object on the Interaction layer whose collider stands on the floor.
        /// </summary>
        private static T Interactive<T>(string name, Transform level, Vector3 position, int nameID, Vector3 size) where T : InteractiveObject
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
            return ContentUtils.Create<T>(name, level, new Vector3(x, 1.5f, 4.0f))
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

        private static void Source(string name, Transform parent, AudioClip clip, bool loop)
        {
            var source = ContentUtils.Create<AudioSource>(name, parent);
            source.clip = clip;
            source.loop = loop;
        }
    }

    /// <summary>
    /// The escalator's animation: it carries its object 4 m towards -z in 4 s and back, again and
    /// again.
    /// </summary>
    public class EscalatorMotion : MonoBehaviour
    {
        private const float DISTANCE = 4.0f;
        private const float DURATION = 4.0f;

        private Vector3 m_Start;
        private float m_Time;

        private void Start()
        {
            m_Start = transform.position;
        }

        private void Update()
        {
            m_Time = (m_Time + Time.deltaTime) % (2.0f * DURATION);
            float t = m_Time < DURATION ? m_Time / DURATION : 2.0f - m_Time / DURATION;
            transform.position = m_Start + Vector3.back * (DISTANCE * t);
        }
    }
}
