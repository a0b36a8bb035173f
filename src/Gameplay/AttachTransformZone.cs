/*
 * Parents the entering player to this zone's transform so it moves with the zone, and unparents it
 * to the scene root on exit.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class AttachTransformZone : Trigger
    {
        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            player.transform.SetParent(transform);
        }

        protected override void OnPlayerExit(Player player)
        {
            base.OnPlayerExit(player);

            player.transform.SetParent(null);
        }
    }
}
