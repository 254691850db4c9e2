// Stand-in for the Unity engine's player loop: not Unity's code. The host (the example or a test)
// registers the scenes and drives frames, mouse events and the physics engine's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // The build list: a name and a builder for each build index.
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string Name, Action Build)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        private static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // One frame: a pending scene load, then Start, Update, due coroutines and destruction.
        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                LoadScene();
            }
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Running(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.resumeFrame <= Time.frameCount && coroutines.Contains(coroutine) && !Step(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (GameObject gameObject in doomed.ToArray())
            {
                Destroy(gameObject.transform);
                gameObject.transform.SetParent(null);
            }
            doomed.Clear();
            StopInactiveCoroutines();
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        // A mouse event at a screen pixel (origin bottom left), passed to every OnGUI.
        public static void Mouse(EventType type, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Event.current = new Event { type = type, mousePosition = new Vector2(x, Screen.height - y) };
            // OnGUI receives only this one event here; Unity's runs OnGUI several times a frame,
            // with Layout and Repaint events as well.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Running(behaviour))
                {
                    Call(behaviour, "OnGUI");
                }
            }
        }

        // What the physics engine does when a body enters a trigger or hits another.
        public static void Send(GameObject gameObject, string message, object argument)
        {
            // Only the named object's scripts get the message; Unity's physics also sends one to
            // the other object in a collision or trigger contact.
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Call(behaviour, message, argument);
            }
        }

        internal static void Doom(GameObject gameObject)
        {
            doomed.Add(gameObject);
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            if (!building && gameObject.activeInHierarchy)
            {
                Awake(gameObject);
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    AwakeTree(child.gameObject);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (Step(coroutine))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopInactiveCoroutines()
        {
            coroutines.RemoveAll(coroutine => !coroutine.owner.gameObject.activeInHierarchy);
        }

        private static void LoadScene()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            activeScene = pendingScene;
            pendingScene = -1;
            building = true;
            try
            {
                Scenes[activeScene].Build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    Awake(gameObject);
                }
            }
        }

        private static void Destroy(Transform transform)
        {
            transform.gameObject.destroyed = true;
            objects.Remove(transform.gameObject);
            foreach (Transform child in transform.children)
            {
                Destroy(child);
            }
        }

        // Runs a coroutine to its next yield; false once it has ended or thrown.
        private static bool Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            // WaitForSeconds counts frames at a fixed 60 a second: 0.5 gives ceil(30 - 0.001) = 30
            // frames, while Unity waits on scaled game time. Any other yield waits one frame.
            int frames = coroutine.routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds * 60 - 0.001) : 1;
            coroutine.resumeFrame = Time.frameCount + Math.Max(1, frames);
            return true;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
            {
                behaviours.AddRange(gameObject.GetComponents<MonoBehaviour>());
            }
            return behaviours;
        }

        private static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        // Calls a message by name, private ones included; a script's exception is printed and the
        // loop goes on, as in Unity.
        private static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != arguments.Length)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
        }
    }
}
