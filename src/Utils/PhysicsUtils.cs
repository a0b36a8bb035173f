/*
 * Searches outward from a pivot for a point where a sphere touches no non-trigger collider in the
 * given layers. It steps along the forward direction one unit at a time from startDistance, and at
 * each distance sweeps the point around the pivot about the Y axis in scanAngle steps. The first
 * free point is returned, or Vector3.zero if none is found. All checks share one static 40-entry
 * buffer.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Game.Utils
{
	public static class PhysicsUtils
	{
		private static Collider[] colliderHits = new Collider[40];

		private static bool IsValidPosition(Vector3 position, float radius, int layerMask)
		{
			// Only whether the count is zero matters, so the buffer's contents are never read.
			int count = Physics.OverlapSphereNonAlloc(position, radius, colliderHits, layerMask, QueryTriggerInteraction.Ignore);
			return count == 0;
		}

		/// <summary>
		/// Finds first valid position for in the desired direction within <paramref name="sphereRadius"/>
		/// </summary>
		public static Vector3 GetValidSpherePosition(Vector3 pivot, Vector3 forward, float sphereRadius, float startDistance,
			float maxDistance, float scanAngle, int layerMask, List<Vector3> checkedPositions = null)
		{
			// A non-positive maxDistance returns Vector3.zero, the same value as when no position
			// is found.
			if (maxDistance <= 0)
			{
				return Vector3.zero;
			}

			// When maxDistance is raised to equal startDistance, the loop below runs zero times;
			// for example, start 2 and max 1 return zero.
			maxDistance = maxDistance < startDistance ? startDistance : maxDistance;

			Vector3 position = Vector3.zero;
			bool isValid = false;
			float fullCircle = 360f;

			// A non-positive angle defaults to 30 degrees, giving 12 checks per ring.
			scanAngle = scanAngle <= 0 ? fullCircle / 12 : scanAngle;
			Vector3 dAngle = new Vector3(0f, scanAngle, 0f);

			// Distances grow by whole units: start 1.5 and max 4 test 1.5, 2.5 and 3.5.
			for (float d = startDistance; d < maxDistance; d++)
			{
				float angle = 0f;
				Vector3 checkPosition = pivot + (forward * d);
				while (angle < fullCircle && !isValid)
				{
					if (checkedPositions != null)
					{
						// Every tested position is recorded, including the one that turns out to
						// be valid.
						checkedPositions.Add(checkPosition);
					}

					isValid = IsValidPosition(checkPosition, sphereRadius, layerMask);
					if (isValid)
					{
						break;
					}

					checkPosition = RotatePointAroundPivot(checkPosition, pivot, dAngle);
					angle += scanAngle;
				}

				if (isValid)
				{
					position = checkPosition;
					break;
				}
			}

			return position;
		}

		private static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
		{
			// Rotates the point's offset from the pivot by the Euler angles, then adds the pivot
			// back.
			return Quaternion.Euler(angles) * (point - pivot) + pivot;
		}
	}
}
