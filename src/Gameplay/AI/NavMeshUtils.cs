using UnityEngine.AI;
using UnityEngine;

namespace Game.Gameplay.AI
{
    public static class NavMeshUtils
    {
        /// <summary>
        /// One path object reused by every call to avoid allocating. Results are read before the
        /// next call overwrites it.
        /// </summary>
        private static NavMeshPath path = new NavMeshPath();

        /// <summary>
        /// Finds the navmesh point nearest the position within maxDistance (2 by default) that a
        /// path can also reach. A complete path gives the sampled point, and a partial path gives
        /// its last corner. Returns false with result zero when sampling or pathing fails.
        /// </summary>
        public static bool GetSafeNavmeshPosition(Vector3 position, int areaMask, out Vector3 result, float maxDistance = 2.0f)
        {
            result = Vector3.zero;
            NavMeshHit hit = new NavMeshHit();
            bool sampleResult = NavMesh.SamplePosition(position, out hit, maxDistance, areaMask);
            if (sampleResult == false)
                return false;

            bool pathResult = NavMesh.CalculatePath(position, hit.position, areaMask, path);
            if (pathResult == false)
                return false;

            switch (path.status)
            {
                // campo livre. Usarei a posição sampleada
                case NavMeshPathStatus.PathComplete:
                    result = hit.position;
                    break;

                // caminho parcial. Usarei o último ponto do caminho parcial encontrado
                case NavMeshPathStatus.PathPartial:
                    result = path.corners.GetLast();
                    break;

                // sem um caminho possível para a posição a informada, eu não posso ir até ela
                case NavMeshPathStatus.PathInvalid:
                    return false;
            }
            return sampleResult;
        }
    }
}
