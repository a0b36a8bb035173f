/*
 * Tests FactsManager on the two guards of a fresh level. It covers how facts from one sender
 * replace each other, how each fact expires, and when a fact is passed on to the other guard. The
 * constructor clears both guards' facts so each test starts empty. Fact fills an entry taken from
 * the first guard's GetEmptyFact, with a lifetime of 10 and a MaxDistance of 0 unless given.
 * Passing false to AddFact keeps a fact from going to the other guard, as the third test shows
 * against the default call.
 */
using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    /// <summary>
    /// The two guards of the level on Normal, about 5 m apart; no frame runs while the facts are
    /// handed around.
    /// </summary>
    public class FactsManagerTests
    {
        private readonly Enemy m_Guard;
        private readonly Enemy m_Other;
        private readonly Player m_Player;

        public FactsManagerTests()
        {
            var session = new GameSession().StartLevel();
            m_Guard = session.Director.Enemies[0];
            m_Other = session.Director.Enemies[1];
            m_Player = session.Player;
            m_Guard.Facts.Clean();
            m_Other.Facts.Clean();
        }

        [Fact]
        public void ASenderKeepsOneFactPerTargetAndTargetLostInvalidatesTheOthers()
        {
            FactsManager facts = m_Guard.Facts;
            facts.AddFact(Fact(EFactType.TargetVisual, m_Player, Vector3.one), false);
            // A second TargetVisual for the same target replaces the first, so only the later
            // position, Vector3.right, is found.
            facts.AddFact(Fact(EFactType.TargetVisual, m_Player, Vector3.right), false);

            Fact seen = facts.GetFact(EFactType.TargetVisual);
            Assert.Equal(Vector3.right, seen.Position);
            // Once the stored fact is marked inspected, nothing is left to inspect.
            seen.IsInspected = true;
            Assert.Null(facts.GetLastFactToInspect());

            // A fact about a different target is kept alongside and becomes the one to inspect.
            facts.AddFact(Fact(EFactType.TargetVisual, m_Other, Vector3.up), false);
            Assert.Same(m_Other, facts.GetLastFactToInspect().TargetVisual);

            // TargetLost for the player removes every TargetVisual fact, including the one about
            // the other guard, and keeps its own position.
            facts.AddFact(Fact(EFactType.TargetLost, m_Player, Vector3.forward), false);
            Assert.Null(facts.GetFact(EFactType.TargetVisual));
            Assert.Equal(Vector3.forward, facts.GetFact(EFactType.TargetLost).Position);

            // After the loss, a new sighting of the player is accepted again.
            facts.AddFact(Fact(EFactType.TargetVisual, m_Player, Vector3.left), false);
            Assert.Equal(Vector3.left, facts.GetFact(EFactType.TargetVisual).Position);
        }

        [Fact]
        public void EachFactExpiresWithItsOwnLifetime()
        {
            FactsManager facts = m_Guard.Facts;
            facts.AddFact(Fact(EFactType.TargetVisual, m_Player, Vector3.one, 1.0f), false);
            facts.AddFact(Fact(EFactType.TargetLost, m_Player, Vector3.one, 3.0f), false);

            // The times add up to 1.0, so the visual fact is gone at exactly its lifetime. The
            // lost fact, with a lifetime of 3.0, lasts until the further 2.0 brings the total to
            // 3.0.
            facts.Update(0.9f);
            Assert.NotNull(facts.GetFact(EFactType.TargetLost));
            facts.Update(0.1f);
            Assert.Null(facts.GetFact(EFactType.TargetVisual));
            Assert.NotNull(facts.GetFact(EFactType.TargetLost));
            facts.Update(2.0f);
            Assert.Null(facts.GetFact(EFactType.TargetLost));
        }

        [Fact]
        public void AFactReachesTheOtherGuardsOnlyWhenSentAndWithinItsDistance()
        {
            // The guards' real gap sets the distances: one unit over it is in reach, and one unit
            // under it is out of reach.
            float distance = Vector3.Distance(m_Guard.Position, m_Other.Position);

            // The fact is within reach but is not sent on, because false is passed.
            m_Guard.Facts.AddFact(Fact(EFactType.TargetVisual, m_Player, Vector3.one, 5.0f, distance + 1.0f), false);
            Assert.Null(m_Other.Facts.GetFact(EFactType.TargetVisual));

            // The fact is sent, but the receiver lies beyond MaxDistance.
            m_Guard.Facts.AddFact(Fact(EFactType.TargetLost, m_Player, Vector3.one, 5.0f, distance - 1.0f));
            Assert.Null(m_Other.Facts.GetFact(EFactType.TargetLost));

            // The fact is sent with room to spare. The other guard gets it with the first guard as
            // sender and the same position.
            m_Guard.Facts.AddFact(Fact(EFactType.TargetVisual, m_Player, Vector3.up, 5.0f, distance + 1.0f));
            Fact shared = m_Other.Facts.GetFact(EFactType.TargetVisual);
            Assert.Same(m_Guard, shared.Sender);
            Assert.Equal(Vector3.up, shared.Position);
        }

        private Fact Fact(EFactType type, Agent target, Vector3 position, float lifetime = 10.0f, float maxDistance = 0.0f)
        {
            Fact fact = m_Guard.Facts.GetEmptyFact();
            fact.Type = type;
            fact.Sender = m_Guard;
            fact.TargetVisual = target;
            fact.Position = position;
            fact.Lifetime = lifetime;
            fact.MaxDistance = maxDistance;
            return fact;
        }
    }
}
