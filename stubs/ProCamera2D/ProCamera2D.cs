// Stand-in for ProCamera2D (namespace Com.LuisPedroFonseca.ProCamera2D): the camera follows its targets each LateUpdate (stubs/ProCamera2D).
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public bool FollowHorizontal = true;
        public bool FollowVertical = true;
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f)
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveAllCameraTargets(float duration = 0f)
        {
            // The duration is ignored: targets drop out at once, where ProCamera2D fades their
            // influence out over it.
            CameraTargets.Clear();
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
        }

        /// <summary>
        /// Snaps to the weighted mean each frame, with no smoothing or offsets.
        /// </summary>
        void LateUpdate()
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == null);
            float x = 0f, y = 0f, h = 0f, v = 0f;
            foreach (var t in CameraTargets)
            {
                var p = t.TargetTransform.position;
                x += p.x * t.TargetInfluenceH;
                h += t.TargetInfluenceH;
                y += p.y * t.TargetInfluenceV;
                v += t.TargetInfluenceV;
            }
            var pos = transform.position;
            if (FollowHorizontal && h > 0f) pos.x = x / h;
            if (FollowVertical && v > 0f) pos.y = y / v;
            transform.position = pos;
        }
    }
}
