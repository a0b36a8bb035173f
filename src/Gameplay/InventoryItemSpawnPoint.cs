/*
 * Spawn point for inventory pickups. Its allowed IDs are tagged with SettingsID for
 * InventoryItemSettings, and it holds the objects to deactivate and activate, the force-spawn and
 * rotation flags, and an effect. As with the booster point, all of these are reachable only
 * through explicit IItemSpawnPoint members, and Position is forwarded from the SpawnPoint base.
 */
using UnityEngine;

using Game;
using Game.Attributes;
using Game.Settings;

namespace Game.Gameplay
{
	public class InventoryItemSpawnPoint : SpawnPoint, IItemSpawnPoint
	{
		[SettingsID(typeof(InventoryItemSettings))]
		[SerializeField]
		private string[] m_AllowedItems;

		[SerializeField]
		private UnityEngine.GameObject[] m_ToDeactivate;

		[SerializeField]
		private UnityEngine.GameObject[] m_ToActivate;

		[SerializeField]
		private bool m_ForceSpawn;

		[SerializeField]
		private bool m_IgnoreForwardRotation;

		[SerializeField]
		private bool m_SyncRotation;

		[SerializeField]
		private GameplayEffectData m_EffectData;

		/// <summary>
		/// Explicit implementations: a caller must cast to IItemSpawnPoint before it can read these
		/// values.
		/// </summary>
		string[] IItemSpawnPoint.AllowedItems
		{
			get { return m_AllowedItems; }
		}

		Vector3 IItemSpawnPoint.Position
		{
			get { return base.Position; }
		}

		bool IItemSpawnPoint.ForceSpawn
		{
			get { return m_ForceSpawn; }
		}

		bool IItemSpawnPoint.IgnoreForwardRotation
		{
			get { return m_IgnoreForwardRotation; }
		}

		bool IItemSpawnPoint.SyncRotation
		{
			get { return m_SyncRotation; }
		}

		UnityEngine.GameObject[] IItemSpawnPoint.ToDeactivate
		{
			get { return m_ToDeactivate; }
		}

		UnityEngine.GameObject[] IItemSpawnPoint.ToActivate
		{
			get { return m_ToActivate; }
		}

		GameplayEffectData IItemSpawnPoint.EffectData
		{
			get { return m_EffectData; }
		}
	}
}
