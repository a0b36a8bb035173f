/*
 * Moves a NavMeshAgent across an off-mesh link by hand, as a coroutine run once per frame. It
 * takes over rotation, steps the transform toward the link's end at the agent's speed, and returns
 * control to the agent once it has crossed. If the agent leaves the link midway, rotation is
 * restored without completing the link.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay.AI
{
	/// <summary>
	/// Util class for the AI.
	/// </summary>
	public static class AIUtils
	{
		public static IEnumerator TraverseOffMeshLink(Agent agent, OffMeshLinkData data)
		{
			if (agent == null)
			{
				yield break;
			}

			if (agent.NavMeshAgent == null)
			{
				yield break;
			}

			NavMeshAgent navMeshAgent = agent.NavMeshAgent;
			Vector3 dir = data.endPos - navMeshAgent.transform.position;
			float distance = dir.magnitude;
			// A non-positive speed falls back to 2 units per second. For example, with a distance
			// of 4 and a speed of 2, time is 2 seconds.
			float speed = navMeshAgent.speed > 0 ? navMeshAgent.speed : 2;
			float time = speed > 0 ? distance / speed : 0;

			// Rotation is driven by hand below, so the agent must not overwrite it each frame.
			navMeshAgent.updateRotation = false;
			// A zero direction, when the agent is already at the end, is skipped so LookRotation
			// never gets a zero vector; the 360-degree step turns it fully in one call.
			if (dir.normalized.magnitude > 0)
			{
				Quaternion lookDir = Quaternion.LookRotation(dir.normalized);
				navMeshAgent.transform.rotation = Quaternion.RotateTowards(navMeshAgent.transform.rotation, lookDir, 360F);
			}

			// The loop runs until the agent is within 0.1 units and the estimated time has run
			// out, so it can keep yielding after arriving.
			while (distance > 0.1F || time > 0)
			{
				if (!navMeshAgent.isOnOffMeshLink)
				{
					navMeshAgent.updateRotation = true;
					yield break;
				}

				dir = data.endPos - navMeshAgent.transform.position;
				// The step is clamped to the remaining distance, so the agent never overshoots the
				// end point.
				navMeshAgent.transform.position += dir.normalized * Mathf.Min(speed * Time.deltaTime, dir.magnitude);

				if (dir.normalized.magnitude > 0)
				{
					Quaternion lookDir = Quaternion.LookRotation(dir.normalized);
					navMeshAgent.transform.rotation = Quaternion.RotateTowards(navMeshAgent.transform.rotation, lookDir, 360F);
				}

				distance = Vector3.Distance(navMeshAgent.transform.position, data.endPos);

				time -= Time.deltaTime;
				yield return null;
			}

			// Snaps exactly onto the end point before handing control back. The link is completed
			// only while the NavMeshAgent is enabled.
			navMeshAgent.transform.position = data.endPos;
			navMeshAgent.updateRotation = true;
			if (navMeshAgent.enabled)
			{
				navMeshAgent.CompleteOffMeshLink();
			}
		}
	}
}
