/*
 * Sets the director's player crouching-zone flag on entering and clears it on exiting, writing to
 * GameplayDirector.Player rather than the player argument.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class CrouchZone : Trigger
    {
        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            // Allow crouching here
            GameplayDirector.Player.IsInCrouchingZone = true;
        }

        protected override void OnPlayerExit(Player player)
        {
            base.OnPlayerExit(player);

            // Disallow crouching here
            GameplayDirector.Player.IsInCrouchingZone = false;
        }
    }
}
