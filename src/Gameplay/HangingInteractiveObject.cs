using UnityEngine;

namespace Game.Gameplay

{
    /// <summary>
    ///  Some objects in the game are hanging. This class unhangs them
    /// </summary>
    public class HangingInteractiveObject : InteractiveObject
    {
        [SerializeField] private bool m_IsStatic;

        private Rigidbody m_Rigidbody;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Rigidbody = GetComponent<Rigidbody>();
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            // In case if this hanging thing must always stay. Like block in puzzle
            if (m_IsStatic) return;

            // Turning off kinematic and turning on gravity lets physics drop the object.
            m_Rigidbody.isKinematic = false;
            m_Rigidbody.useGravity = true;
        }
    }
}
