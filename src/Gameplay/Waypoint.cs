using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// A point of the level that agents walk to. Subclasses choose the colour of its gizmo.
    /// </summary>
    public class Waypoint : BaseBehaviour
    {
        protected virtual Color GetGizmoColor()
        {
            return Color.white;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = GetGizmoColor();
            Gizmos.DrawSphere(transform.position, 0.25f);
            GizmoUtils.DrawArrowForGizmo(transform.position, transform.forward, 0.25f, 20.0f);
        }
    }
}
