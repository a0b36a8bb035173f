using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Editor drawing helpers.
    /// </summary>
    public static class GizmoUtils
    {
        /// <summary>
        /// Draws direction from position with a two-stroke arrow head at its end, each stroke
        /// arrowHeadLength long and arrowHeadAngle degrees off the shaft.
        /// </summary>
        public static void DrawArrowForGizmo(Vector3 position, Vector3 direction, float arrowHeadLength, float arrowHeadAngle)
        {
            if (direction == Vector3.zero)
            {
                return;
            }

            Gizmos.DrawRay(position, direction);

            Quaternion rotation = Quaternion.LookRotation(direction);
            Vector3 forward = new Vector3(0.0f, 0.0f, 1.0f);
            Vector3 right = rotation * Quaternion.Euler(0.0f, 180.0f + arrowHeadAngle, 0.0f) * forward;
            Vector3 left = rotation * Quaternion.Euler(0.0f, 180.0f - arrowHeadAngle, 0.0f) * forward;
            Gizmos.DrawRay(position + direction, right * arrowHeadLength);
            Gizmos.DrawRay(position + direction, left * arrowHeadLength);
        }
    }
}
