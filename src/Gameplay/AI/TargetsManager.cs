namespace Game.Gameplay.AI
{
    /// <summary>
    /// The entity's target, read from its facts: the agent of the newest valid visual fact, as long
    /// as that agent is not hidden.
    /// </summary>
    public class TargetsManager
    {
        private readonly IAIEntity m_AIEntity;

        public TargetsManager(IAIEntity aiEntity)
        {
            m_AIEntity = aiEntity;
        }

        public Agent Target
        {
            get { return GetTarget(); }
        }

        public bool HasValidTarget
        {
            get { return GetTarget() != null; }
        }

        private Agent GetTarget()
        {
            Fact fact = m_AIEntity.Facts.GetFact(EFactType.TargetVisual);
            if (fact == null)
                return null;

            Agent target = fact.TargetVisual;
            if (target == null || target.IsHidden)
                return null;

            return target;
        }
    }
}
