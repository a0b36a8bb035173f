/*
 * Fills the HUD life slots from the gameplay director's lives count whenever the player spawns or
 * respawns.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDLivesControl : HUDControl
	{
		private HUDLifeItem[] m_Lives;

		/*==================================================================================================================*/

		protected override void OnInitialize()
		{
			base.OnInitialize();

			Messages.Subscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
			Messages.Subscribe(MessageID.Player.Respawned, this, OnPlayerSpawned);

			m_Lives = GetComponentsInChildren<HUDLifeItem>(true);
		}

		/*==================================================================================================================*/

		private void OnPlayerSpawned(object sender, object data)
		{
			int lives = this.Frontend.GameplayDirector.Lives;

			for (int i = 0; i < m_Lives.Length; i++)
			{
				// Slot i is filled when i + 1 <= lives. For example, 2 lives with 3 slots fills
				// slots 0 and 1 and empties slot 2. A count above the slot count fills all slots,
				// and 0 fills none.
				m_Lives[i].IsFilled = (i + 1) <= lives;
			}
		}
	}
}
