/*
 * Serializable holder for an array of audio clips, so a group of clips can be set up as one field.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class Sounds
    {
        #region Public_Variables

        /* Public variables */
        public AudioClip[]      Clips;

        #endregion
    }
}
