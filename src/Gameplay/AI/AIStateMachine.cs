/*
 * Chooses and runs one AI state at a time for the owning agent from a fixed list built at
 * initialization, in which later entries take priority. A new state is picked only when there is
 * none or the current one reports itself invalid. The pick is the last valid state in the list,
 * with the idle state as fallback. A higher-priority state that becomes valid therefore does not
 * interrupt a current state that is still valid. Updates are skipped while the owner is missing or
 * inactive, or while the game is not running.
 */
using System.Collections.Generic;

namespace Game.Gameplay.AI
{
    public class AIStateMachine : AgentComponent
    {
        public bool IsPursuitState { get { return m_CurrentState is PursuitState; }}

        /// <summary>
        /// Name of the current state, or "None". It is refreshed every update before the guards, so
        /// it stays current even while the machine is paused.
        /// </summary>
        public string CurrentState;
        
        private AIState m_CurrentState;
        private AIState m_DefaultState;

        private List<AIState> m_States = new List<AIState>();

        /// <summary>
        /// Exits the running state and lets every state clean itself. It then clears the current
        /// state, so the next running update selects a fresh one.
        /// </summary>
        public void Clean()
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.ExitState();
            }

            int count = m_States.Count;
            for (int i = 0; i < count; i++)
            {
                var state = m_States[i];
                state.Clean();
            }

            m_CurrentState = null;
        }
        
        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            var entity = agent as IAIEntity;
         
            // The order matters: GetNextState checks from DisabledState back to IdleState. For
            // example, if both Pursuit and Patrol are valid, Pursuit is chosen.
            m_DefaultState = new IdleState(entity);
            m_States.Add(m_DefaultState);
            m_States.Add(new PatrolState(entity));
            m_States.Add(new EmoteState(entity));
            m_States.Add(new SeekingState(entity));
            m_States.Add(new AlertState(entity));
            m_States.Add(new PursuitState(entity));
            m_States.Add(new AttackState(entity));
            m_States.Add(new DisabledState(entity));
        }
        
        protected override void OnDeinitialize(Agent agent)
        {
            m_States.Clear();
            
            base.OnDeinitialize(agent);
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            Owner.NavMeshAgent.updatePosition = true;
            Owner.NavMeshAgent.updateRotation = true;
            // On each spawn, NavMesh speed is set from the agent's settings and position and
            // rotation updates are turned back on.
            Owner.NavMeshAgent.speed = agent.Settings.Speed;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            
            CurrentState = m_CurrentState != null ? m_CurrentState.ToString() : "None";

            if (Owner == null)
            {
                return;
            }

            if (!Owner.isActiveAndEnabled)
            {
                return;
            }

            if (!Owner.GameplayDirector.IsGameRunning)
            {
                return;
            }

            if (m_CurrentState == null)
            {
                m_CurrentState = GetNextState();
                m_CurrentState.EnterState();
            }
            
            if (!m_CurrentState.IsValid)
            {
                m_CurrentState.ExitState();
                m_CurrentState = GetNextState();
                m_CurrentState.EnterState();
            }

            m_CurrentState.Update(deltaTime);
        }
        
        private AIState GetNextState()
        {
            // Sondaki daha oncelikli state oldugu icin, loopu sondan basa dogru donduruyoruz.
            int i = m_States.Count;
            while (i-- > 0)
            {
                var state = m_States[i];
                if (state.IsValid)
                {
                    return state;
                }
            }
            
            return m_DefaultState;
        }
   }
}
