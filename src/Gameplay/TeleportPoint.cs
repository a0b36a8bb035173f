/*
 * Editor-only marker for a teleport destination: a magenta sphere with an arrow along its forward,
 * drawn larger when selected; it adds no runtime behavior.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class TeleportPoint : BaseBehaviour
    {
        private void OnDrawGizmos()
        {
            DrawGizmos(Color.magenta, 0.25f);
        }

        private void OnDrawGizmosSelected()
        {
            DrawGizmos(Color.magenta, 0.35f);
        }

        private void DrawGizmos(Color color, float radius)
        {
            Gizmos.color = color;
            Gizmos.DrawSphere(transform.position, radius);
            GizmoUtils.DrawArrowForGizmo(transform.position, transform.forward, 0.25f, 20f);
        }
    }
}
