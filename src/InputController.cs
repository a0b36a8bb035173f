/*
 * Looks up an ETCJoystick and an ETCTouchPad among its children at Start; neither is read further
 * within this class.
 */
using UnityEngine;

namespace Game
{
	public class InputController : MonoBehaviour
	{
		private ETCJoystick m_MovementControl;
		private ETCTouchPad m_LookControl;

		void Start()
		{
			m_MovementControl = GetComponentInChildren<ETCJoystick>();
			m_LookControl = GetComponentInChildren<ETCTouchPad>();
		}
	}
}
