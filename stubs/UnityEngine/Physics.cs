// A stand-in for Unity: the camera, its ray through a screen point, and the raycast against capsule colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        // orthographic only: half the view's height in world units
        public float orthographicSize;
        public int pixelWidth, pixelHeight;

        /// <summary>
        /// The first camera of any kind, unlike Unity, which takes one tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        float halfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var across = new Vector3((pos.x * 2 / pixelWidth - 1) * halfWidth, (pos.y * 2 / pixelHeight - 1) * orthographicSize, 0f);
            return new Ray(transform.position + transform.rotation * across, transform.rotation * new Vector3(0f, 0f, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / halfWidth + 1) * pixelWidth / 2, (local.y / orthographicSize + 1) * pixelHeight / 2, local.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // the nearest live capsule that the ray meets within maxDistance
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var nearest = maxDistance;

            foreach (var capsule in Object.FindObjectsOfType<CapsuleCollider>())
            {
                var distance = capsule.Distance(ray);
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.transform = capsule.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    // upright along Y
    public class CapsuleCollider : Component
    {
        public Vector3 center;
        public float height, radius;

        // along the ray to the surface, or infinity where the ray misses it: each step goes as far as the surface is near
        internal float Distance(Ray ray)
        {
            var half = MathF.Max(height / 2 - radius, 0f);
            var distance = 0f;

            for (var step = 0; step < 100; step++)
            {
                var offset = ray.origin + ray.direction * distance - transform.position - center;
                offset.y -= Math.Clamp(offset.y, -half, half);
                var gap = offset.magnitude - radius;

                if (gap < 1e-4f)
                {
                    return distance;
                }
                distance += gap;
            }
            return float.PositiveInfinity;
        }
    }
}
