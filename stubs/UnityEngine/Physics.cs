// A stand-in for Unity's camera and physics: a perspective camera's rays and ray casts against box
// colliders, enough for a drag to pick the piece under the finger. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public const float fieldOfView = 60f;

        /// <summary>A ray from the camera through a screen point, (0, 0) at the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            var tan = (float)Math.Tan(fieldOfView / 2f * Mathf.Deg2Rad);
            var local = new Vector3(
                (2f * point.x / Screen.width - 1f) * tan * Screen.width / Screen.height,
                (2f * point.y / Screen.height - 1f) * tan,
                1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        internal float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest hit on a box of an active object; no box in the game turns, so boxes are axis-aligned.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var found = false;
            var boxes = GameObject.All.Where(o => o.activeSelf).Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null);
            foreach (var box in boxes)
            {
                if (HitBox(ray, box.transform.position, box.size * 0.5f, out var hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        private static bool HitBox(Ray ray, Vector3 center, Vector3 half, out RaycastHit hit)
        {
            hit = default;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var nearAxis = 0;
            var o = ray.origin - center;
            for (var i = 0; i < 3; i++)
            {
                float d = ray.direction[i], p = o[i];
                if (d == 0f)
                {
                    if (Math.Abs(p) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - p) / d, t2 = (half[i] - p) / d;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    nearAxis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f)
                return false;
            var normal = new float[3];
            normal[nearAxis] = -Math.Sign(ray.direction[nearAxis]);
            hit = new RaycastHit
            {
                point = ray.origin + ray.direction * near,
                normal = new Vector3(normal[0], normal[1], normal[2]),
                distance = near
            };
            return true;
        }
    }
}
