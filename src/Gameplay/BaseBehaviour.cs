using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// MonoBehaviour base of the gameplay classes. Unity's Start and Update are handed on to the
    /// OnStart and OnUpdate hooks, so subclasses override the hooks and call the base.
    /// </summary>
    public abstract class BaseBehaviour : MonoBehaviour
    {
        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 Forward
        {
            get { return transform.forward; }
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// The named child component, as MonoBehaviourExtensions finds it; an instance method so
        /// that subclasses can call it without "this.".
        /// </summary>
        public T GetComponentInChildren<T>(string name, bool includeInactive) where T : Component
        {
            return MonoBehaviourExtensions.GetComponentInChildren<T>(this, name, includeInactive);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }
    }
}
