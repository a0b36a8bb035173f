/*
 * Abstract base for level spawn points that draws editor gizmos: a colored sphere with a forward
 * arrow, and a larger sphere while the point is selected.
 */
using UnityEngine;

using Game;
using Game.Utils;

namespace Game.Gameplay
{
	public abstract class SpawnPoint : BaseBehaviour
	{
		private const float RADIUS = 0.2F;

		[Header("Editor")]
		[SerializeField]
		private Color m_EditorColor = Color.white;

		/// <summary>
		/// Subclasses override this to resize both gizmo spheres.
		/// </summary>
		protected virtual float GizmoRadius
		{
			get { return RADIUS; }
		}

		//- methods -----------------------------------------------

		/// <summary>
		/// Unity: OnDrawGizmos
		/// </summary>
		private void OnDrawGizmos()
		{

			Gizmos.color = m_EditorColor;
			Gizmos.DrawSphere(base.transform.position, GizmoRadius);

			// The arrow is always white, whatever the editor color.
			Gizmos.color = Color.white;
			GizmoUtils.DrawArrowForGizmo(this.Position, this.Forward*0.5F, 0.25f, 20f);
		}

		/// <summary>
		/// Unity: OnDrawGizmosSelected
		/// </summary>
		private void OnDrawGizmosSelected()
		{
			Gizmos.color = m_EditorColor;
			// The selected sphere is 1.5 times the radius, which is 0.3 with the default 0.2.
			Gizmos.DrawSphere(base.transform.position, GizmoRadius*1.5F);
		}
	}
}
