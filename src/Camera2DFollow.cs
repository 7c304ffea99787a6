using UnityEngine;

namespace UnityStandardAssets._2D
{
    /// <summary>
    /// Keeps its object centred on the targets that Game hands it each physics step, at its own z.
    /// </summary>
    public class Camera2DFollow : MonoBehaviour
    {
        public Transform[] targets;

        void LateUpdate()
        {
            Vector3 centre = Vector3.zero;
            foreach (Transform target in targets)
            {
                centre += target.position / targets.Length;
            }
            centre.z = transform.position.z;
            transform.position = centre;
        }
    }
}
