/*
 * Holds the MovementSpeed and Strength attributes and routes modifier data to them. Register and
 * Unregister each ask a modifier to fill a shared scratch list with AttributeData, then pass every
 * entry to the attribute of matching type. Entries with a positive Duration are also tracked as
 * expiring, and Update counts those timers down and unregisters each entry when its time runs out.
 * Initialize must run first, because GetAttribute only finds the attributes created there.
 */
using System;
using System.Collections.Generic;

namespace Game.RPG
{
    public sealed class AttributeManager
    {
        public Attribute MovementSpeed;
        public Attribute Strength;

        public bool IsInitialized
        { get; private set; }

        private List<Attribute> m_Attributes = new List<Attribute>(4);
        private List<AttributeData> m_AttributeData = new List<AttributeData>(8);

        private List<ExpirableData> m_Expirables = new List<ExpirableData>(16);

        public AttributeManager()
        {
        }

        public void Initialize()
        {
            MovementSpeed = new Attribute(EAttributeType.MovementSpeed);
            Strength = new Attribute(EAttributeType.Strength);

            m_Attributes.Add(MovementSpeed);
            m_Attributes.Add(Strength);

            IsInitialized = true;
        }

        /// <summary>
        /// Registers attributes from modifier to the attribute system
        /// </summary>
        /// <param name="modifer"></param>
        public void Register(IAttributeModifier modifer)
        {
            // The scratch list is cleared before each fill so entries from an earlier modifier are
            // not applied again.
            m_AttributeData.Clear();
            modifer.GetModifiers(m_AttributeData);

            for (int i = 0; i < m_AttributeData.Count; i++)
            {
                AttributeData data = m_AttributeData[i];
                Attribute attribute = GetAttribute(m_AttributeData[i].Type);

                // A zero or negative Duration means the entry stays until Unregister removes it.
                if (data.Duration > 0)
                {
                    m_Expirables.Add(new ExpirableData()
                    {
                        Data = data,
                        Expiration = data.Duration
                    });
                }

                attribute.Register(data);
            }
        }
        
        /// <summary>
        /// Unregister attributes from modifier to the attribute system.
        /// Please note that this should only be used if temporary attributes have to be reset early.
        /// Otherwise, they will automatically expire inside <see cref="AttributeManager.Update(float)"/>
        /// </summary>
        /// <param name="modifer"></param>
        public void Unregister(IAttributeModifier modifer)
        {
            m_AttributeData.Clear();
            modifer.GetModifiers(m_AttributeData);

            for (int i = 0; i < m_AttributeData.Count; i++)
            {
                AttributeData data = m_AttributeData[i];
                Attribute attribute = GetAttribute(m_AttributeData[i].Type);

                if (data.Duration > 0)
                {
                    // Drops every pending timer whose data equals this entry, so Update will not
                    // unregister it a second time.
                    m_Expirables.RemoveAll(obj => obj.Data == data);
                }

                attribute.Unregister(data);
            }
        }

        public void Update(float deltaTime)
        {
            int i = m_Expirables.Count;
            // Walks backwards so that removing the current entry does not shift entries still to
            // be visited. Example: with Duration 5, three Update(2) calls leave 3, then 1, then
            // -1, and the entry is unregistered on the third call.
            while (i-- > 0)
            {
                ExpirableData expIt = m_Expirables[i];
                expIt.Expiration -= deltaTime;

                if (expIt.Expiration > 0)
                {
                    continue;
                }

                Attribute attribute = GetAttribute(expIt.Data.Type);
                attribute.Unregister(expIt.Data);
                
                m_Expirables.Remove(expIt);
            }
        }

        private Attribute GetAttribute(EAttributeType type)
        {
            int i = m_Attributes.Count;
            while (i-- > 0)
            {
                Attribute attr = m_Attributes[i];
                if (attr.Type == type)
                {
                    return attr;
                }
            }

            return null;
        }

        /// <summary>
        /// A class rather than a value, so Update can lower Expiration in place through the list
        /// element.
        /// </summary>
        private class ExpirableData
        {
            public AttributeData Data;
            public float Expiration;
        }
    }
}
