namespace Game.Gameplay
{
    /// <summary>
    /// A scripted visitor: its AIScriptCommandManager runs the command list of the NPC spawn point
    /// it is spawned at.
    /// </summary>
    public class NPC : Agent
    {
    }
}
