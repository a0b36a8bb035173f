/*
 * Serializable entry holding an attribute type, a value and a duration.
 */
using System;
using UnityEngine;

namespace Game.RPG
{
    [Serializable]
    public sealed class AttributeData
    {
        public EAttributeType Type;
        public float    Value;
        public float    Duration;
    }
}
