/*
 * A piece of information an AI entity holds or passes on: its kind, its sender, the agent or
 * attractive object it concerns, a position, and range and lifetime values. A fact can be reset to
 * defaults or overwritten field by field from another fact. IsSameType decides whether two facts
 * describe the same thing.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class Fact
    {
        public EFactType Type;
        
        public float MaxDistance;
        public float Lifetime;
        
        public IAIEntity Sender;
        public Agent TargetVisual;
        public IAttractiveObject TargetObject;
        
        public Vector3 Position;
        
        public bool IsInspected;
        public bool IsValid = true;
        
        public void Reset()
        {
            Type = EFactType.TargetVisual;
            MaxDistance = 0f;
            Lifetime = 0f;
            
            Sender = null;
            TargetVisual = null;
            TargetObject = null;
            
            Position = Vector3.zero;
            
            IsInspected = false;
            IsValid = true;
        }

        public void Update(Fact copyFrom)
        {
            Type = copyFrom.Type;
            MaxDistance = copyFrom.MaxDistance;
            Lifetime = copyFrom.Lifetime;
            
            Sender = copyFrom.Sender;
            TargetVisual = copyFrom.TargetVisual;
            TargetObject = copyFrom.TargetObject;
            
            Position = copyFrom.Position;
            
            IsValid = copyFrom.IsValid;
            IsInspected = copyFrom.IsInspected;
        }

        /// <summary>
        /// Facts match only when they have the same sender and the same type. After that,
        /// TargetVisual compares the seen agent, TargetObject compares the object, TargetLost
        /// always matches, and any other type never matches. Position, distances, lifetime and
        /// flags are not compared.
        /// </summary>
        public bool IsSameType(Fact other)
        {
            if (Sender != other.Sender)
            {
                return false;
            }
            
            if (Type != other.Type)
            {
                return false;
            }

            switch (Type)
            {
                
                case EFactType.TargetVisual:
                {
                    return TargetVisual == other.TargetVisual;
                }
                case EFactType.TargetLost:
                {
                    return true;
                }
                case EFactType.TargetObject:
                {
                    return TargetObject == other.TargetObject;
                }
            }

            return false;
        }
    }

    public static class FactExtensions
    {
         /// <summary>
         /// Null-tolerant check in which a null fact counts as invalid.
         /// </summary>
         public static bool IsValid(this Fact @this)
        {
            return @this != null && @this.IsValid;
        }
    }
}
