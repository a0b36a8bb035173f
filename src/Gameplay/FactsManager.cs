/*
 * Per-agent store of facts, whose Fact objects come from a pool shared by every FactsManager
 * through static lists. AddFact stores a fact locally and, by default, hands it through SendFact
 * to every other director enemy within the fact's MaxDistance. Receivers get it through
 * ReceiveFact, which does not forward it further. ReceiveFact merges the fact into a matching
 * existing one or takes a new one from the pool, and a None or TargetLost fact marks every other
 * fact invalid. Update counts lifetimes down and returns expired facts to the pool, and Clean
 * returns all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Gameplay.AI;

namespace Game.Gameplay
{
    public class FactsManager
    {
        /// <summary>
        /// Static, so the pool is shared by all managers; when empty it grows by 8.
        /// </summary>
        private static List<Fact> m_FactCache = new List<Fact>(128);
        /// <summary>
        /// Pool entries currently handed out.
        /// </summary>
        private static List<Fact> m_FactUsed = new List<Fact>(128);

        private IAIEntity m_AIEntity;
        private Agent m_Owner;
        private GameplayDirector m_Director;
        private List<Fact> m_Facts = new List<Fact>(32);

        public FactsManager(IAIEntity aiEntity)
        {
            m_AIEntity = aiEntity;
            m_Owner = aiEntity.Owner;
            m_Director = m_Owner.GameplayDirector;
        }

        public void Update(float deltaTime)
        {
            int count = m_Facts.SafeCount();
            // Walks backward so that RemoveAt does not shift entries not yet visited.
            while (count-- > 0)
            {
                Fact fact = m_Facts[count];
                fact.Lifetime -= deltaTime;
                // Example: lifetime 0.5 with deltaTime 0.3 leaves 0.2; the next such frame gives
                // -0.1 and the fact goes back to the pool.
                if (fact.Lifetime <= 0.0f)
                {
                    m_Facts.RemoveAt(count);
                    ReturnFact(fact);
                }
            }
        }

        public Fact GetEmptyFact()
        {
            return GetCachedFact();
        }

        public Fact GetFact(EFactType type)
        {
            int count = m_Facts.Count;
            // Newest entries are checked first, so the most recently added valid fact of the type
            // is returned.
            while (count-- > 0)
            {
                Fact fact = m_Facts[count];
                if (!fact.IsValid)
                    continue;

                if (fact.Type == type)
                    return fact;
            }
            return null;
        }

        public Fact GetLastFactToInspect()
        {
            int count = m_Facts.Count;
            while (count-- > 0)
            {
                Fact fact = m_Facts[count];
                if (!fact.IsValid)
                    continue;

                // Result is the newest valid fact that is not yet inspected.
                if (fact.IsInspected)
                    continue;

                return fact;
            }
            return null;
        }

        public void AddFact(Fact fact, bool sendToOthers = true)
        {
            ReceiveFact(fact);
            if (sendToOthers)
                SendFact(fact);
        }

        public void Clean()
        {
            int count = m_Facts.Count;
            while (count-- > 0)
            {
                Fact fact = m_Facts[count];
                m_Facts.RemoveAt(count);
                ReturnFact(fact);
            }
        }

        private void SendFact(Fact fact)
        {
            List<Enemy> allEnemies = m_Director.Enemies;
            Vector3 senderPosition = fact.Sender.Owner.Position;
            int count = allEnemies.SafeCount();
            for (int i = 0; i < count; i++)
            {
                IAIEntity receiver = allEnemies[i];
                // The sender is skipped because AddFact already stored the fact in its own list.
                if (receiver == fact.Sender)
                    continue;

                float distance = Vector3.Distance(senderPosition, receiver.Owner.Position);
                if (distance > fact.MaxDistance)
                    continue;

                // Calls ReceiveFact rather than AddFact, so a fact travels one hop and receivers
                // never broadcast it again.
                receiver.Facts.ReceiveFact(fact);
            }
        }

        private void ReceiveFact(Fact receivedFact)
        {
            // A matching fact is reused, so repeated reports refresh one entry instead of adding
            // more.
            Fact fact = TryGetExistingFact(receivedFact);
            if (fact == null)
            {
                fact = GetCachedFact();
                fact.Update(receivedFact);
                m_Facts.Add(fact);
            }
            else
                fact.Update(receivedFact);

            // Both None and TargetLost invalidate every other fact, leaving only the one just
            // updated.
            if (receivedFact.Type == EFactType.None)
            {
                InvalidateOtherFacts(fact);
            }
            else if (receivedFact.Type == EFactType.TargetLost)
            {
                InvalidateOtherFacts(fact);
            }
        }

        private Fact TryGetExistingFact(Fact originalFact)
        {
            for (int i = 0; i < m_Facts.Count; i++)
            {
                Fact fact = m_Facts[i];
                // Only the first match in list order is reused.
                if (fact.IsSameType(originalFact))
                    return fact;
            }
            return null;
        }

        private void InvalidateOtherFacts(Fact ignoredFact)
        {
            int count = m_Facts.Count;
            while (count-- > 0)
            {
                Fact fact = m_Facts[count];
                if (fact == ignoredFact)
                    continue;

                fact.IsValid = false;
            }
        }

        private void PreCacheItems(int factsToPrecache = 32)
        {
            for (int i = 0; i < factsToPrecache; i++)
                m_FactCache.Add(new Fact());
        }

        private Fact GetCachedFact()
        {
            // An empty pool is refilled with 8 new facts before one is handed out.
            if (m_FactCache.Count == 0)
                PreCacheItems(8);

            // Taking the last element avoids shifting the list.
            int last = m_FactCache.GetLastIndex();
            Fact fact = m_FactCache[last];
            m_FactCache.RemoveAt(last);
            m_FactUsed.Add(fact);
            fact.Reset();
            return fact;
        }

        private void ReturnFact(Fact fact)
        {
            fact.Reset();
            m_FactUsed.Remove(fact);
            m_FactCache.Add(fact);
        }
    }
}
