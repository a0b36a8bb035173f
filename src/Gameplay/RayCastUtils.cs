using UnityEngine;

namespace Game.Gameplay
{
	public static class RayCastUtils
	{
		/// <summary>
		/// Returns first hitinfo that the forward vector has hit
		/// </summary>
		public static RaycastHit GetFirstHitInfo(RaycastHit[] hits, int count)
		{
			RaycastHit result = new RaycastHit();
			float minDistance = float.MaxValue;

			for(int i = 0; i < count;i++)
			{
				RaycastHit hit = hits[i];
				// Ties replace the earlier hit. With count 0 a default hit is returned.
				if(hit.distance > minDistance)
				{
					continue;
				}

				minDistance = hit.distance;
				result = hit;
			}

			return result;
		}
	}
}
