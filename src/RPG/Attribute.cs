/*
 * Holds one attribute's value as the sum of the values of all registered data entries, recomputed
 * on every register and unregister. For example, entries of 5 and -2 give 3, and no entries give
 * 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.RPG
{
    public class Attribute
    {
        public EAttributeType   Type { get; private set; }
        public float            Value { get; private set; }

        private List<AttributeData> m_Data = new List<AttributeData>(4);

        public Attribute(EAttributeType type)
        {
            Type = type;
        }

        public void Register(AttributeData data)
        {
            m_Data.Add(data);
            Calculate();
        }

        public void Unregister(AttributeData data)
        {
            m_Data.Remove(data);
            Calculate();
        }

        public float Calculate()
        {
            Value = 0f;
            
            for (int i = 0; i < m_Data.Count; i++)
            {
                Value += m_Data[i].Value;
            }

            return Value;
        }
    }
}
