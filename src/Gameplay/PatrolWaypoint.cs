/*
 * Patrol waypoint that keeps a list of agents registered to it and a single lock holder, so only
 * one agent at a time can claim it. Lock succeeds only when nobody holds it, and ReleaseLock
 * clears the lock only for its holder unless forced. Clear drops all owners and force-releases the
 * lock.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Gameplay.AI;

namespace Game.Gameplay
{
    public class PatrolWaypoint : Waypoint
    {
        private Agent m_LockOwner;
        private List<Agent> m_Owners = new List<Agent>(8);

        /// Propriedades
        //----------------------------------------------------------------------------

        public bool IsLocked
        {
            get { return m_LockOwner != null; }
        }

        public Agent LockOwner
        {
            get { return m_LockOwner; }
        }

        //----------------------------------------------------------------------------
        /// Métodos
        //----------------------------------------------------------------------------

        protected override Color GetGizmoColor()
        {
            return Color.magenta;
        }

        public void RegisterOwner(Agent agent)
        {
            m_Owners.AddUnique(agent);
        }

        public void UnregisterOwner(Agent agent)
        {
            m_Owners.Remove(agent);
            // Unregistering also drops the lock if this agent held it; otherwise ReleaseLock
            // returns false and nothing changes.
            ReleaseLock(agent);
        }

        public void Clear()
        {
            m_Owners.Clear();
            ReleaseLock(null, true);
        }

        public bool IsOwner(Agent agent)
        {
            return m_Owners.Contains(agent);
        }

        public bool IsLockOwner(Agent agent)
        {
            return m_LockOwner == agent;
        }

        public bool Lock(Agent agent)
        {
            // Fails even when the same agent already holds the lock.
            if (IsLocked)
                return false;

            m_LockOwner = agent;
            return true;
        }

        public bool ReleaseLock(Agent agent, bool force = false)
        {
            // With no lock held, IsLockOwner(null) is true, so ReleaseLock(null) returns true.
            if (!IsLockOwner(agent) && !force)
                return false;

            m_LockOwner = null;
            return true;
        }
    }
}
