/*
 * Serializable pair of inclusive int bounds for drawing a random value and testing membership. For
 * example, Min 2 and Max 5 can yield 2, 3, 4 or 5.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class IntRange
    {
        #region Public_Variables

        /* Public variables */
        public int  Min;
        public int  Max;

        #endregion

        #region Constructors

        /*Public constructor*/
        public IntRange() { }

        public IntRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        #endregion

        #region Public_Methods

        /* Methods */

        public int GetRandomValue()
        {
            // Unity's int overload of Random.Range excludes its upper argument, hence the Max + 1.
            return UnityEngine.Random.Range(Min, Max + 1);
        }

        public bool IsInRange(int value)
        {
            return value >= Min && value <= Max;
        }

        #endregion
    }
}
