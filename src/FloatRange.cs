/*
 * Serializable pair of float bounds, used to draw a random value between them or to test whether a
 * value lies within them, with both ends included.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class FloatRange
    {
        #region Public_Variables

        /*Public variables*/
        public float    Min;
        public float    Max;

        #endregion

        #region Constructors

        /*Public constructor*/
        public FloatRange() { }

        public FloatRange(float min, float max)
        {
            Min = min;
            Max = max;
        }

        #endregion

        #region Public_Methods

        /* Methods */
        public float GetRandomValue()
        {
            // Unity's float overload of Random.Range can return either bound, so every drawn value
            // passes IsInRange when Min is not above Max.
            return UnityEngine.Random.Range(Min, Max);
        }

        public bool IsInRange(float value)
        {
            return value >= Min && value <= Max;
        }

        #endregion
    }
}
