/*
 * Activates an effect only when one exists, so a missing effect is skipped.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public static class GameplayEffectExtensions
    {
        public static void SafeActivate(this GameplayEffect effect)
        {
            if (effect == null) return;

            effect.Activate();
        }
    }
}
