/*
 * Base for agent sensors: it keeps an active flag and, on every assignment through IsActive, calls
 * OnActivate or OnDeactivate for subclasses to override; the hooks run even when the value is
 * unchanged.
 */
namespace Game.Gameplay
{
    public abstract class ComponentSensor : AgentComponent
    {
        protected bool m_IsActive;

        public bool IsActive
        {
            get { return m_IsActive; }
            set { SetIsActive(value); }
        }

        protected virtual void OnActivate()
        {

        }

        protected virtual void OnDeactivate()
        {

        }

        private void SetIsActive(bool isActive)
        {
            m_IsActive = isActive;

            if (m_IsActive == true)
            {
                OnActivate();
            }
            else
            {
                OnDeactivate();
            }
        }
    }
}
