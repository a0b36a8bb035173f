/*
 * Owns the level's spawn points and live actors. OnInitialize builds three item spawners, sorts
 * the director's spawn points into player, enemy and NPC lists, instantiates pooled agents and
 * creates the player, so it must run before any spawn call. Spawning takes an agent with a
 * matching settings ID out of m_AgentCache, and despawning puts it back, so each agent sits either
 * in the pool or in a spawned list. Player and enemy changes are announced through Messages. Item
 * requests go to the spawner that matches the settings type.
 */
using System.Collections.Generic;
using UnityEngine;

using Game;
using Game.Attributes;
using Game.Settings;

namespace Game.Gameplay
{
	public class SpawnManager : GameplayManager
	{
		// Spawn Points
		private System.Collections.Generic.List<PlayerSpawnPoint> m_PlayerSpawnPoints = new System.Collections.Generic.List<PlayerSpawnPoint>(2);
		/// <summary>
		/// Typed as AgentSpawnPoint, but LoadSpawnPoints adds only EnemySpawnPoint instances here;
		/// SpawnEnemies relies on that for its cast.
		/// </summary>
		private System.Collections.Generic.List<AgentSpawnPoint> m_EnemySpawnPoints = new System.Collections.Generic.List<AgentSpawnPoint>(8);
		/// <summary>
		/// Filled only with NPCSpawnPoint instances, which SpawnNPCs casts back.
		/// </summary>
		private System.Collections.Generic.List<AgentSpawnPoint> m_NPCSpawnPoints = new System.Collections.Generic.List<AgentSpawnPoint>(8);

		// Cached
		private System.Collections.Generic.List<Agent> m_AgentCache = new System.Collections.Generic.List<Agent>(8);
		/// <summary>
		/// Enemies currently in play, taken out of m_AgentCache; DespawnEnemies moves them back.
		/// </summary>
		private System.Collections.Generic.List<Enemy> m_SpawnedEnemies = new System.Collections.Generic.List<Enemy>(8);
		private System.Collections.Generic.List<NPC> m_SpawnedNPCs = new System.Collections.Generic.List<NPC>(8);

		// Items
		private Game.Gameplay.ItemSpawnManager<ItemSpawnPoint> m_ItemSpawner;
		/// <summary>
		/// Each spawner gets its own parent GameObject in OnInitialize.
		/// </summary>
		private Game.Gameplay.ItemSpawnManager<InventoryItemSpawnPoint> m_InventoryItemSpawner;
		private Game.Gameplay.ItemSpawnManager<BoosterSpawnPoint> m_BoosterSpawner;

		/// <summary>
		/// Assigned only by InitializePlayer, so it is null until OnInitialize has run.
		/// </summary>
		public Player Player
		{
			get;
			private set;
		}

		public List<Enemy> SpawnedEnemies
		{
			get { return m_SpawnedEnemies; }
		}

		/// <summary>
		/// Spawns in player in the optimal spawn point
		/// </summary>
		/// <returns></returns>
		public Player SpawnPlayer()
		{
			// Spawn player in first available spawnpoint.
			this.Player.Spawn(this.GetPlayerSpawnPoint());
			// Sent after Spawn, so listeners receive a player that is already placed.
			Messages.Send(MessageID.Player.Spawned, this, this.Player);
			return this.Player;
		}

		/// <summary>
		/// Spawns all registered enemies
		/// </summary>
		public void SpawnEnemies()
		{
			for (int i = 0, length = m_EnemySpawnPoints.Count; i < length; i++)
			{
				AgentSpawnPoint spawnPoint = m_EnemySpawnPoints[i];
				// The cached agent is removed from the pool; it goes back only when DespawnEnemies
				// runs. Spawn points whose agent ID has no cached agent are skipped.
				Enemy enemy = GetCachedAgent(spawnPoint.AgentID) as Enemy;
				if (enemy == null)
				{
					continue;
				}

				// Runs before Spawn, so the enemy already owns its waypoints when it starts.
				RegisterPatrolWaypoints(enemy, spawnPoint as EnemySpawnPoint);

				enemy.Spawn(spawnPoint);
				// Tracking the enemy here is what lets RespawnEnemies and DespawnEnemies reach it
				// later.
				this.SpawnedEnemies.Add(enemy);

				Messages.Send(MessageID.Enemy.Spawned, this, enemy);
			}
		}

		/// <summary>
		/// Respawnes player to the original spawnpoint
		/// </summary>
		public void RespawnPlayer()
		{
			this.Player.Respawn(this.GetPlayerSpawnPoint());
			Messages.Send(MessageID.Player.Respawned, this, this.Player);
		}

		/// <summary>
		/// Respawnes enemies to the original spawnpoints
		/// </summary> 
		public void RespawnEnemies()
		{
			// Only enemies still in SpawnedEnemies are respawned, each at the spawn point it
			// stored; they are announced with the same Enemy.Spawned message.
			for (int i = 0, length = this.SpawnedEnemies.Count; i < length; i++)
			{
				Enemy enemy = this.SpawnedEnemies[i];
				enemy.Respawn(enemy.SpawnPoint);

				Messages.Send(MessageID.Enemy.Spawned, this, enemy);
			}
		}

		/// <summary>
		/// Despawnes enemies
		/// </summary>
		public void DespawnEnemies()
		{
			// Walks backwards so that RemoveAt(i) never shifts an entry that has not been visited
			// yet.
			for (int i = this.SpawnedEnemies.Count; i-- > 0;)
			{
				Enemy enemy = this.SpawnedEnemies[i];
				UnregisterPatrolWaypoints(enemy);
				enemy.Despawn();

				// Removs last
				this.SpawnedEnemies.RemoveAt(i);
				// Returning the enemy to the pool lets the next SpawnEnemies take it again by its
				// ID.
				m_AgentCache.Add(enemy);

				Messages.Send(MessageID.Enemy.Despawned, this, enemy);
			}
		}

		/// <summary>
		/// Spawns item
		/// </summary>
		public Pickup SpawnItem(ItemSettings settings)
		{
			// Inventory items and boosters go to their own spawners, any other settings to the
			// item spawner.
			if(settings is InventoryItemSettings)
			{
				// The specific settings types are tested before the general case, otherwise they
				// would reach the item spawner.
				return m_InventoryItemSpawner.SpawnItem(settings);
			}
			else if (settings is BoosterItemSettings)
			{
				return m_BoosterSpawner.SpawnItem(settings);
			}
			else if(settings != null)
			{
				return m_ItemSpawner.SpawnItem(settings);
			}
			// Null settings spawn nothing.
			return null;
		}

		/// <summary>
		/// Spawns debug items
		/// </summary>
		public void SpawnDebugItems(SpawnPoint spawnPoint, System.Collections.Generic.List<Pickup> result)
		{
			// Each cast yields null for the spawners whose point type differs. All three spawners
			// are called and share the one result list.
			m_ItemSpawner.SpawnDebugItems(spawnPoint as ItemSpawnPoint, result);
			m_InventoryItemSpawner.SpawnDebugItems(spawnPoint as InventoryItemSpawnPoint, result);
			m_BoosterSpawner.SpawnDebugItems(spawnPoint as BoosterSpawnPoint, result);

		}

		public void SpawnForcedItems(System.Collections.Generic.List<Pickup> pickups)
		{
			// Only the general item spawner is asked; inventory and booster spawners are not
			// involved.
			m_ItemSpawner.SpawnForcedItems(pickups);
		}

		/// <summary>
		/// NPCs
		/// </summary>
		public void SpawnNPC(NPCSpawnPoint spawnPoint)
		{
			// If the pool holds no NPC with this ID, the call returns without spawning anything.
			NPC npc = this.GetCachedAgent(spawnPoint.AgentID) as NPC;
			if (npc == null)
			{
				return;
			}

			npc.Spawn(spawnPoint);
			m_SpawnedNPCs.Add(npc);
		}

		/// <summary>
		/// Spawns all registered NPCs
		/// </summary>
		public void SpawnNPCs()
		{
			for (int i = 0, length = m_NPCSpawnPoints.Count; i < length; i++)
			{
				AgentSpawnPoint spawnPoint = m_NPCSpawnPoints[i];
				SpawnNPC(spawnPoint as NPCSpawnPoint);
			}
		}

		public void DespawnNPC(NPC npc)
		{
			// Puts the NPC back in the pool so that SpawnNPC can hand it out again.
			npc.Despawn();
			m_SpawnedNPCs.Remove(npc);
			m_AgentCache.Add(npc);
		}

		/// <summary>
		/// Spawns items that are needed for level activation
		/// </summary>
		public void SpawnInventoryItems(System.Collections.Generic.List<Pickup> inventoryItems)
		{
			// Item IDs are gathered with AddUnique from two sources: the activation item of each
			// interactive object, and the required items of each wish.
			System.Collections.Generic.List<string> itemIDs = new System.Collections.Generic.List<string>(64);
			foreach (InteractiveObject io in base.GameplayDirector.InteractiveObjects)
			{
				if (io.ActivationItemID.IsNullOrEmpty())
				{
					continue;
				}

				itemIDs.AddUnique(io.ActivationItemID);
			}

			foreach (Wish wish in base.GameplayDirector.Wishlist)
			{
				// A null RequiredItems array is replaced by an empty one, so that wish adds
				// nothing.
				foreach (string requiredItem in wish.Item.RequiredItems ?? new string[0])
				{
					itemIDs.AddUnique(requiredItem);
				}
			}

			foreach (string itemID in itemIDs)
			{
				// Every ID is looked up as ItemSettings and sent straight to the inventory
				// spawner, without the type routing used by SpawnItem.
				ItemSettings settings = SettingsManager.GetSettings<Game.Settings.ItemSettings>(itemID);
				Pickup pickup = m_InventoryItemSpawner.SpawnItem(settings);

				// A null pickup is skipped, so the list receives only items that were actually
				// spawned.
				if (pickup == null)
				{
					continue;
				}

				inventoryItems.Add(pickup);
			}
		}

		protected override void OnInitialize(GameplayDirector director)
		{
			base.OnInitialize(director);

			// The spawners must exist before LoadSpawnPoints, which passes the spawn points to
			// each of them.
			m_ItemSpawner = new Game.Gameplay.ItemSpawnManager<ItemSpawnPoint>(base.GameplayDirector, new GameObject("WishItems"));
			m_InventoryItemSpawner = new Game.Gameplay.ItemSpawnManager<InventoryItemSpawnPoint>(base.GameplayDirector, new GameObject("InventoryItems"));
			m_BoosterSpawner = new Game.Gameplay.ItemSpawnManager<BoosterSpawnPoint>(base.GameplayDirector, new GameObject("Boosters"));

			// Spawn points are sorted first, because InitializeAgents and InitializePlayer read
			// the lists this call fills.
			this.LoadSpawnPoints(base.GameplayDirector.SpawnPoints);
			this.InitializeAgents(m_EnemySpawnPoints, new GameObject("Enemies"));
			this.InitializeAgents(m_NPCSpawnPoints, new GameObject("NPCs"));
			this.InitializePlayer();
		}

		private void LoadSpawnPoints(SpawnPoint[] spawnPoints)
		{
			m_ItemSpawner.LoadSpawnPoints(spawnPoints);
			m_InventoryItemSpawner.LoadSpawnPoints(spawnPoints);
			m_BoosterSpawner.LoadSpawnPoints(spawnPoints);

			// ItemSpawnPoint is skipped early. Other points are tried as enemy, player and then
			// NPC, and the first AddNotNull that returns true ends the checks for that point.
			foreach (SpawnPoint spawnPoint in spawnPoints)
			{
				if(spawnPoint is ItemSpawnPoint)
				{
					continue;
				}

				if (m_EnemySpawnPoints.AddNotNull(spawnPoint as EnemySpawnPoint))
				{
					continue;
				}

				if(m_PlayerSpawnPoints.AddNotNull(spawnPoint as PlayerSpawnPoint))
				{
					continue;
				}

				if(m_NPCSpawnPoints.AddNotNull(spawnPoint as NPCSpawnPoint))
				{
					continue;
				}
			}
		}

		/// <summary>
		/// Find enemy spawnpoint that is the farest away from the player
		/// </summary>
		/// <returns></returns>
		private AgentSpawnPoint GetFarestSpawnPointFromPlayer()
		{
			// Starting at float.MinValue makes the first point always a candidate. Ties go to the
			// later point because only a strictly smaller distance is skipped: for distances 5, 9,
			// 9 the third point wins. With no enemy points the result is null.
			float distance = float.MinValue;
			AgentSpawnPoint optimalSpawnPoint = null;
			for (int i = 0, length = m_EnemySpawnPoints.Count; i < length; i++)
			{
				AgentSpawnPoint spawnPoint = m_EnemySpawnPoints[i];

				float distanceFromPlayer = Vector3.Distance(spawnPoint.Position, this.Player.Position);
				if(distanceFromPlayer < distance)
				{
					continue;
				}

				distance = distanceFromPlayer;
				optimalSpawnPoint = spawnPoint;
			}

			return optimalSpawnPoint;
		}

		private void InitializePlayer()
		{
			// The player's settings come from the AgentID of the first player spawn point in list
			// order.
			PlayerSpawnPoint spawnPoint = m_PlayerSpawnPoints.GetFirstOrDefault();
			AgentSettings playerSettings = SettingsManager.GetSettings<AgentSettings>(spawnPoint.AgentID);

			// The player is created with no parent and keeps its world position.
			this.Player = GameObject.Instantiate(playerSettings.Prefab, null, true) as Player;
			this.Player.Initialize(base.GameplayDirector, playerSettings);
		}

		private void InitializeAgents(List<AgentSpawnPoint> spawnPoints, GameObject parent, bool allowDuplicites = true)
		{
			for(int i = 0, length = spawnPoints.SafeCount(); i < length; i++)
			{
				AgentSpawnPoint spawnPoint = spawnPoints[i];
				if (spawnPoint == null)
				{
					continue;
				}

				string agentID = spawnPoint.AgentID;
				if (agentID.IsNullOrEmpty())
				{
					continue;
				}

				// Both callers use the default allowDuplicites of true, so every point with an ID
				// gets its own instance. Two enemy points that name the same agent therefore
				// produce two pooled agents, and each point receives one.
				if(m_AgentCache.Exists((obj)=>obj.Settings.ID == agentID) && !allowDuplicites)
				{
					continue;
				}

				AgentSettings settings = SettingsManager.GetSettings<AgentSettings>(agentID);
				Agent agent = GameObject.Instantiate(settings.Prefab, parent.transform, true);

				// Names the instance after its ToString value and the spawn point index, for
				// example "... + 3".
				agent.name = string.Format("{0} + {1}", agent.ToString(), i);
				agent.Initialize(base.GameplayDirector, settings);
				m_AgentCache.Add(agent);
			}
		}

		private void RegisterPatrolWaypoints(Enemy enemy, EnemySpawnPoint spawnPoint)
		{
			// Each waypoint records the enemy as an owner; UnregisterPatrolWaypoints undoes this
			// using the enemy's stored spawn point.
			PatrolWaypoint[] waypoints = spawnPoint.PatrolWaypoints;
			for(int i = 0, length = waypoints.SafeLength(); i < length; i++)
			{
				waypoints[i].RegisterOwner(enemy);
			}
		}

		private void UnregisterPatrolWaypoints(Enemy enemy)
		{
			PatrolWaypoint[] waypoints = (enemy.SpawnPoint as EnemySpawnPoint).PatrolWaypoints;
			for (int i = 0, length = waypoints.SafeLength(); i < length; i++)
			{
				waypoints[i].UnregisterOwner(enemy);
			}
		}

		private PlayerSpawnPoint GetPlayerSpawnPoint()
		{
			// Prefers the point whose Attempt matches the director's current attempt, else the
			// first point. With points for attempts 0 and 1, attempt 1 picks the second point and
			// attempt 2 falls back to the first.
			PlayerSpawnPoint spawnPoint = m_PlayerSpawnPoints.Find((obj) => obj.Attempt == base.GameplayDirector.Attempt);
			if(spawnPoint == null)
			{
				spawnPoint = m_PlayerSpawnPoints.GetFirstOrDefault();
			}

			return spawnPoint;
		}

		private Agent GetCachedAgent(string agentID)
		{
			int index = -1;
			// A linear search that stops at the first pooled agent whose settings ID matches.
			for (int i = 0; i < m_AgentCache.Count; i++)
			{
				Agent agent = m_AgentCache[i];
				if (agent.Settings.ID == agentID)
				{
					index = i;
					break;
				}
			}

			// No cached agent has that ID.
			if (index < 0)
			{
				return null;
			}

			Agent cachedAgent = m_AgentCache[index];
			// Removing the agent from the pool keeps it from being handed out twice before it is
			// returned.
			m_AgentCache.RemoveAt(index);

			return cachedAgent;
		}
	}
}
