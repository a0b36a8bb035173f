/*
 * Runs an NPC's script as a queue of command data entries copied from its NPC spawn point, with
 * one command active at a time. One reusable instance of each command class is created and bound
 * to the agent at initialization. Each entry is matched to the first instance whose Type equals
 * the entry's Type. Each frame the active command is updated until it reports finished; it is then
 * deactivated and the next entry is activated. When there is no next entry, or no instance matches
 * it, the current command becomes null and the script stops.
 */
using System.Collections.Generic;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandManager : AgentComponent
    {
        /// <summary>
        /// False before the first spawn, and once the entries run out or an entry matches no
        /// command.
        /// </summary>
        public bool IsRunning { get { return m_CurrentCommand != null; }}     
        
        private AIScriptCommand m_CurrentCommand;

        private List<AIScriptCommand> m_AvailableCommands = new List<AIScriptCommand>();
        private List<AIScriptCommandData> m_CommandData = new List<AIScriptCommandData>(16);
        
        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            m_AvailableCommands.Add(new AIScriptCommandIdle());
            m_AvailableCommands.Add(new AIScriptCommandWalkTo());
            m_AvailableCommands.Add(new AIScriptCommandDead());
            m_AvailableCommands.Add(new AIScriptCommandDespawn());
            m_AvailableCommands.Add(new AIScriptCommandInteract());
            m_AvailableCommands.Add(new AIScriptCommandRotateTo());
            m_AvailableCommands.Add(new AIScriptCommandWait());
            m_AvailableCommands.Add(new AIScriptCommandActivateObject());
            m_AvailableCommands.Add(new AIScriptCommandDeactivateObject());

            foreach (AIScriptCommand command in m_AvailableCommands)
            {
                command.Initialize(agent);
            }
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            // Clearing first drops any entries left over from a previous spawn before this spawn
            // point's list is copied in.
            m_CommandData.Clear();
            m_CommandData.AddRange((agent.SpawnPoint as NPCSpawnPoint).Commands);

            m_CurrentCommand = ActivateCommand(m_CommandData.GetFirstOrDefault(true));
        }
        
        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (m_CurrentCommand == null)
            {
                return;
            }

            // A finished command gets no further Update. Its replacement is activated in this same
            // frame but first updated on the next one.
            if (!m_CurrentCommand.IsFinished)
            {
                m_CurrentCommand.Update(Time.deltaTime);
                return;
            }

            // Calisan operasyon bitmis, siradaki operasyon isletilmeli.
            m_CurrentCommand.Deactivate();
            // The next entry is activated only after the finished command has been deactivated,
            // because consecutive entries of the same type reuse one instance. Deactivating
            // afterwards would set IsFinished on the step that had just started.
            m_CurrentCommand = ActivateCommand(m_CommandData.GetFirstOrDefault(true));
        }

        private AIScriptCommand ActivateCommand(AIScriptCommandData data)
        {          
            if (data == null)
            {
                return null;
            }

            int commandCount = m_AvailableCommands.Count;
            for (int i = 0; i < commandCount; i++)
            {
                AIScriptCommand command = m_AvailableCommands[i];
                if (command.Type != data.Type)
                {
                    continue;
                }

                command.Activate(data);
                return command;
            }

            return null;
        }
    }
}
