/*
 * Serializable inclusive range of wish priorities, drawn and tested through the enum's underlying
 * integers in the same way as IntRange.
 */
using UnityEngine;
using System;
using Game.Settings;

namespace Game
{
    [Serializable]
    public class WishPriorityRange
    {
        #region Public_Variables

        /*Public variables*/
        public EWishPriority    Min;
        public EWishPriority    Max;

        #endregion

        #region Constructors

        /*Public constructor*/
        public WishPriorityRange(){}

        public WishPriorityRange(EWishPriority min, EWishPriority max)
        {
            Min = min;
            Max = max;
        }

        #endregion

        #region Public_Methods

        /* Methods */
        public EWishPriority GetRandomValue()
        {
            // Max + 1 is needed because Unity's int overload excludes its upper bound. For
            // example, Min 1 and Max 3 draw 1, 2 or 3 before the cast back to EWishPriority.
            return (EWishPriority)UnityEngine.Random.Range((int)Min, (int)Max + 1);
        }

        public bool IsInRange(EWishPriority priority)
        {
            return priority >= Min && priority <= Max;
        }

        #endregion
    }
}
