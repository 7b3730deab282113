// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): a camera follower that, while
// enabled, keeps its transform's x on its first target's x plus OffsetX (y and z stay).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float OffsetX;

        /// <summary>
        /// Moves onto the target at once.
        /// </summary>
        public void CenterOnTargets()
        {
            Follow();
        }

        /// <summary>
        /// Stops any pending motion. The camera follows without easing, so nothing is ever pending.
        /// </summary>
        public void ResetMovement()
        {
        }

        private void LateUpdate()
        {
            Follow();
        }

        private void Follow()
        {
            if (CameraTargets.Count <= 0 || CameraTargets[0] == null || CameraTargets[0].TargetTransform == null)
            {
                return;
            }
            Vector3 position = transform.position;
            position.x = CameraTargets[0].TargetTransform.position.x + OffsetX;
            transform.position = position;
        }
    }
}
