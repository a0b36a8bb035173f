/*
 * Base trigger volume that turns Unity trigger callbacks for Player- or Enemy-tagged colliders
 * carrying an Agent into public enter, exit and stay events plus virtual hooks for subclasses.
 * Events fire first, then the enemy or player hooks. The director arrives through
 * IGameplayObject.Initialize, which also runs OnInitialize; Deinitialize drops every event
 * subscriber and Reset forwards to OnReset.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(Collider))]
    public class Trigger : BaseBehaviour, IGameplayObject
    {
        /// <summary>
        /// Color of the collider gizmo in the scene view.
        /// </summary>
        [SerializeField]
        private Color m_EditorColor;

        private bool m_IsInitialized;

        /// <summary>
        /// Public add and remove wrap private events, so outside code can subscribe but not raise
        /// or clear them.
        /// </summary>
        public event Action<Agent> AgentEnter
        {
            add { m_AgentEnter += value; }
            remove { m_AgentEnter -= value; }
        }

        private event Action<Agent> m_AgentEnter;

        public event Action<Agent> AgentExit
        {
            add { m_AgentExit += value; }
            remove { m_AgentExit -= value; }
        }

        private event Action<Agent> m_AgentExit;

        public event Action<Agent> AgentStay
        {
            add { m_AgentStay += value; }
            remove { m_AgentStay -= value; }
        }

        private event Action<Agent> m_AgentStay;

        protected GameplayDirector GameplayDirector { get; private set; }

        #region Callbacks

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnPlayerEnter(Player player)
        {
        }

        protected virtual void OnPlayerExit(Player player)
        {
        }

        protected virtual void OnPlayerStay(Player player)
        {
        }

        protected virtual void OnEnemyEnter(Enemy enemy)
        {
        }

        protected virtual void OnEnemyExit(Enemy enemy)
        {
        } 

        protected virtual void OnReset()
        {
        }
        #endregion
        #region IGameplayObject
        bool IGameplayObject.IsInitialized => m_IsInitialized;

        GameplayDirector IGameplayObject.GameplayDirector => GameplayDirector;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            // Set before OnInitialize so subclasses can read GameplayDirector there; IsInitialized
            // turns true only after it returns.
            GameplayDirector = director;

            OnInitialize();
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
            // Removes every subscriber at once, whoever added it.
            m_AgentEnter = null;
            m_AgentExit = null;
            m_AgentStay = null;
        }

        void IGameplayObject.Reset()
        {
            OnReset();
        }
        #endregion

        private void OnTriggerEnter(Collider other)
        {
            bool isPlayer = other.CompareTag("Player");
            bool isEnemy = other.CompareTag("Enemy");
            if (!isPlayer && !isEnemy)
                return;

            // GetComponent looks only on the collider's own object, so an Agent on a parent is not
            // found.
            Agent agent = other.GetComponent<Agent>();
            if (agent == null)
                return;

            m_AgentEnter.SafeInvoke(agent);

            // The enemy hook keys on the tag, so it receives null if an Enemy-tagged collider's
            // Agent is not an Enemy; the player hook below keys on the type instead.
            if (isEnemy)
                OnEnemyEnter(agent as Enemy);

            Player player = agent as Player;
            if (player == null)
                return;

            OnPlayerEnter(player);
        }

        private void OnTriggerExit(Collider other)
        {
            bool isPlayer = other.CompareTag("Player");
            bool isEnemy = other.CompareTag("Enemy");
            if (!isPlayer && !isEnemy)
                return;

            Agent agent = other.GetComponent<Agent>();
            if (agent == null)
                return;

            m_AgentExit.SafeInvoke(agent);

            if (isEnemy)
                OnEnemyExit(agent as Enemy);

            Player player = agent as Player;
            if (player == null)
                return;

            OnPlayerExit(player);
        }

        private void OnTriggerStay(Collider other)
        {
            bool isPlayer = other.CompareTag("Player");
            bool isEnemy = other.CompareTag("Enemy");
            if (!isPlayer && !isEnemy)
                return;

            Agent agent = other.GetComponent<Agent>();
            if (agent == null)
                return;

            // Stay has no enemy hook, and here the player hook keys on the Player tag, unlike
            // enter and exit.
            m_AgentStay.SafeInvoke(agent);

            if (isPlayer)
                OnPlayerStay(agent as Player);
        }

        private void OnDrawGizmos()
        {
            var prev = Gizmos.color;
            Gizmos.color = m_EditorColor;

            Collider coll = GetComponent<Collider>();
            BoxCollider boxColl = coll as BoxCollider;
            if (boxColl != null)
            {
                // The box is drawn through the object's full transform, so rotation and scale
                // match the collider.
                Matrix4x4 mat = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
                Gizmos.matrix = mat;
                Gizmos.DrawCube(boxColl.center, boxColl.size);
                return;
            }

            SphereCollider sphereColl = coll as SphereCollider;
            if (sphereColl != null)
            {
                // The sphere ignores rotation, adds the center unscaled and scales the radius by
                // the x scale only.
                Gizmos.DrawSphere(sphereColl.transform.position + sphereColl.center, sphereColl.radius * sphereColl.transform.lossyScale.x);
                return;
            }
        }
    }
}
