// Stand-in for the Unity engine (renderers, sound, bodies, colliders, raycasts, camera): not
// Unity's code, a plain replacement that lets the game's scripts run here. Components only hold
// their state; nothing is drawn or heard, and no physics moves a body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth;
        public float endWidth;
        private readonly Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        /// <summary>
        /// Here isPlaying stays true once Play is called; Unity's turns false when a non-looping
        /// system has finished.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// Here isPlaying never turns back to false, while Unity's does when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            velocity += transform.Rotate(force);
        }
    }

    // A box centred on the object's world position, sized by its localScale.
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        // Every active collider on the ray, nearest first, but none that holds the ray's origin.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            // Boxes here are axis-aligned and sized by localScale alone, so an object's rotation
            // and its parents' scale are ignored, unlike Unity's colliders. Unity also leaves the
            // order of RaycastAll's results undefined, whereas this method sorts them.
            Vector3 d = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject gameObject in Host.objects)
            {
                Collider collider = gameObject.GetComponent<Collider>();
                if (collider == null || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 centre = gameObject.transform.position;
                Vector3 size = gameObject.transform.localScale;
                float[] c = { centre.x, centre.y, centre.z };
                float[] half = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
                float[] o = { origin.x, origin.y, origin.z };
                float[] v = { d.x, d.y, d.z };
                float near = 0;
                float far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float low = c[i] - half[i];
                    float high = c[i] + half[i];
                    bool within = o[i] >= low && o[i] <= high;
                    inside &= within;
                    if (v[i] == 0)
                    {
                        far = within ? far : -1;
                        continue;
                    }
                    float t1 = (low - o[i]) / v[i];
                    float t2 = (high - o[i]) / v[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    hits.Add(new RaycastHit { collider = collider, point = origin + d * near, distance = near });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        // The active, enabled camera on an object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Host.objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Orthographic: Screen.height pixels span twice orthographicSize.
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Every camera is treated as orthographic whatever its orthographic flag says, so a
            // perspective camera gets parallel rays here, unlike in Unity.
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 right = transform.Rotate(new Vector3(1, 0, 0)) * ((position.x - Screen.width / 2f) * unit);
            Vector3 up = transform.Rotate(new Vector3(0, 1, 0)) * ((position.y - Screen.height / 2f) * unit);
            return new Ray(transform.position + right + up, transform.forward);
        }
    }
}
