using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Money left where a wish item was taken. It falls onto the item's place.
    /// </summary>
    public class Money : BaseBehaviour
    {
        [SerializeField]
        private EPriceType m_Price;

        private Vector3 m_Target;
        private float m_DropHeight;
        private float m_Duration;
        private float m_Time;
        private bool m_IsDropping;

        public EPriceType Price
        {
            get { return m_Price; }
        }

        /// <summary>
        /// Starts dropHeight above the pickup's position and lands there after duration seconds.
        /// </summary>
        public void Place(Pickup pickup, float dropHeight, float duration)
        {
            m_Target = pickup.Position;
            m_DropHeight = dropHeight;
            m_Duration = duration;
            m_Time = 0f;
            m_IsDropping = true;

            Position = m_Target + Vector3.up * dropHeight;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!m_IsDropping)
            {
                return;
            }

            m_Time += Time.deltaTime;
            float t = m_Duration > 0f ? Mathf.Min(m_Time / m_Duration, 1f) : 1f;

            // The height falls with the square of time, as in a free fall.
            Position = m_Target + Vector3.up * (m_DropHeight * (1f - t * t));
            m_IsDropping = t < 1f;
        }
    }
}
