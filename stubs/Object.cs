// Stand-in for the Unity engine (objects, components, transforms): not Unity's code, a plain
// replacement that lets the game's scripts run here. Rotation and scale are not inherited.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics.Vector3;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool alive
        {
            get { return true; }
        }

        /// <summary>
        /// Only a GameObject is passed on to the host for removal. A component given here is left
        /// in place, unlike Unity, which destroys components as well.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Host.Doom(gameObject);
            }
        }

        // Every active object's component of type T, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in Host.objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null && obj.alive;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        private readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        private bool active = true;

        /// <summary>
        /// Of the types passed, only RectTransform is checked, and only to pick the kind of
        /// transform. None are added as components, unlike Unity, which adds each listed type.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal override bool alive
        {
            get { return !destroyed; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Host.AwakeTree(this);
            }
            if (was && !activeInHierarchy)
            {
                Host.StopInactiveCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (!Host.building && activeInHierarchy)
            {
                Host.Awake(this);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject gameObject in Host.objects)
            {
                Transform node = gameObject.transform;
                int i = path.Length - 1;
                while (i >= 0 && node != null && node.name == path[i])
                {
                    node = node.parent;
                    i--;
                }
                if (i < 0 && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool alive
        {
            get { return gameObject.alive; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 euler;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        /// <summary>
        /// Only direct children are searched, and the name is compared whole, so "a/b" is not
        /// followed as a path. Unity's Transform.Find walks such paths down the hierarchy.
        /// </summary>
        public Transform Find(string name)
        {
            return children.Find(child => child.name == name);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Euler angles in degrees, each kept within 0..360, turned in Unity's order: z, then x, then y.
        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Vector3 forward
        {
            get { return Rotate(new Vector3(0, 0, 1)); }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = (worldPosition - position).normalized;
            if (direction.magnitude > 0)
            {
                eulerAngles = new Vector3(-Degrees(Math.Asin(Math.Clamp(direction.y, -1, 1))), Degrees(Math.Atan2(direction.x, direction.z)), 0);
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Q turn = Q.CreateFromAxisAngle(N.Normalize(new N(axis.x, axis.y, axis.z)), angle * MathF.PI / 180);
            position = point + Turn(position - point, turn);
            Q rotation = turn * Rotation;
            Vector3 front = Turn(new Vector3(0, 0, 1), rotation);
            Vector3 right = Turn(new Vector3(1, 0, 0), rotation);
            Vector3 up = Turn(new Vector3(0, 1, 0), rotation);
            float x = -Degrees(Math.Asin(Math.Clamp(front.y, -1, 1)));
            if (Math.Abs(front.y) < 0.9999f)
            {
                eulerAngles = new Vector3(x, Degrees(Math.Atan2(front.x, front.z)), Degrees(Math.Atan2(right.y, up.y)));
            }
            else
            {
                eulerAngles = new Vector3(x, Degrees(Math.Atan2(-right.z, right.x)), 0);
            }
        }

        internal Vector3 Rotate(Vector3 vector)
        {
            return Turn(vector, Rotation);
        }

        private Q Rotation
        {
            get { return Q.CreateFromYawPitchRoll(euler.y * MathF.PI / 180, euler.x * MathF.PI / 180, euler.z * MathF.PI / 180); }
        }

        private static Vector3 Turn(Vector3 vector, Q rotation)
        {
            N turned = N.Transform(new N(vector.x, vector.y, vector.z), rotation);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }

        private static float Degrees(double radians)
        {
            return (float)(radians * 180 / Math.PI);
        }

        private static float Wrap(float angle)
        {
            angle %= 360;
            angle = angle < 0 ? angle + 360 : angle;
            return angle >= 360 ? 0 : angle;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
