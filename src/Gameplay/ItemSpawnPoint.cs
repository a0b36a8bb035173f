/*
 * Spawn point for general pickups whose allowed IDs are tagged with SettingsID for ItemSettings.
 * It adds two options the other item points lack: an optional parent transform and a
 * shine-after-spawn flag. It also exposes some values publicly while still implementing
 * IItemSpawnPoint explicitly. Its gizmo is drawn smaller than the base default.
 */
using UnityEngine;

using Game;
using Game.Attributes;
using Game.Settings;

namespace Game.Gameplay
{
	public class ItemSpawnPoint : SpawnPoint, IItemSpawnPoint
	{
		[SettingsID(typeof(ItemSettings))]
		[SerializeField]
		private string[] m_AllowedItems;

		[SerializeField]
		private UnityEngine.GameObject[] m_ToDeactivate;

		[SerializeField]
		private UnityEngine.GameObject[] m_ToActivate;

		[SerializeField]
		private UnityEngine.Transform m_ParentOverride;

		[SerializeField]
		private bool m_IsShiningAfterSpawn;

		[SerializeField]
		private bool m_ForceSpawn;

		[SerializeField]
		private bool m_IgnoreForwardRotation;

		[SerializeField]
		private bool m_SyncRotation;

		[SerializeField]
		private GameplayEffectData m_EffectData;

		//- properties -------------------------------------------

		public UnityEngine.Transform ParentOverride
		{
			// May be null when no override was assigned in the inspector.
			get { return m_ParentOverride; }
		}

		public string[] AllowedItems
		{
			get { return m_AllowedItems; }
		}

		public bool IsShiningAfterSpawn
		{
			get { return m_IsShiningAfterSpawn; }
		}

		/// <summary>
		/// These public properties read the same fields as the explicit IItemSpawnPoint members
		/// below, so both routes always agree.
		/// </summary>
		public bool ForceSpawn
		{
			get { return m_ForceSpawn; }
		}

		public UnityEngine.GameObject[] ToDeactivate
		{
			get { return m_ToDeactivate; }
		}

		protected override float GizmoRadius
		{
			// Overrides the base gizmo radius of 0.2, so the selected sphere becomes 0.15.
			get { return 0.1F; }
		}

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

		/// <summary>
		/// IgnoreForwardRotation, SyncRotation, ToActivate and EffectData have no public accessor
		/// and are readable only through IItemSpawnPoint.
		/// </summary>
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
