// Stand-in for the Unity engine (UnityEngine): Unity can't be had here. It holds only the members that
// the game's scripts and the example call, and does their work for real: the object hierarchy, the frame
// loop (Awake, OnEnable, Start, Update and coroutines), scaled time and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class GameObject
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly int scene = Engine.scene;
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Awake when added; OnEnable too where the object is active.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Send("Awake");
                if (activeInHierarchy) behaviour.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Itself first, then its active children.
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Where(child => child.gameObject.activeSelf)
                .Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Activated(value);
        }

        // OnEnable when it becomes active; its coroutines stop when it becomes inactive.
        void Activated(bool active)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
            {
                if (active) behaviour.Send("OnEnable");
                else behaviour.routines.Clear();
            }
            foreach (var child in transform.children.Where(child => child.gameObject.activeSelf))
                child.gameObject.Activated(active);
        }
    }

    public class MonoBehaviour : Component
    {
        internal readonly List<Routine> routines = new List<Routine>();
        internal bool started;

        // Calls one of the engine's messages, found by name as Unity finds it, private ones too.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        // Runs the coroutine at once up to its first yield; the frames go on with it.
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Routine(routine);
            if (coroutine.MoveNext()) routines.Add(coroutine);
        }
    }

    class Routine
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float wakeAt;
        int frame;

        internal Routine(IEnumerator routine) => stack.Push(routine);

        internal bool Due => frame < Engine.frame && Time.time >= wakeAt;

        // Runs to the next yield: a yielded IEnumerator runs to its end first, WaitForSeconds waits that long
        // in scaled time, a WWW until its download is done (the frame waits for it), anything else one frame.
        // False once the routine has ended.
        internal bool MoveNext()
        {
            frame = Engine.frame;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) stack.Pop();
                else if (top.Current is IEnumerator nested) stack.Push(nested);
                else
                {
                    (top.Current as WWW)?.download.Wait();
                    wakeAt = Time.time + (top.Current is WaitForSeconds wait ? wait.seconds : 0);
                    return true;
                }
            }
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The stand-in's own frame loop: the host calls Step once a frame.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int scene;
        internal static int frame;

        // One frame of the given length: Start before a behaviour's first Update, Update while its object is
        // active in the current scene, then the coroutines that are due.
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(Runs).Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours.Where(Runs)) behaviour.Send("Update");
            foreach (var behaviour in behaviours)
                foreach (var routine in behaviour.routines.ToList())
                    if (Runs(behaviour) && behaviour.routines.Contains(routine) && routine.Due && !routine.MoveNext())
                        behaviour.routines.Remove(routine);
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour.gameObject.scene == scene && behaviour.gameObject.activeInHierarchy;

        // Ends the current scene's objects: no more Update or coroutines.
        internal static void EndScene()
        {
            scene++;
            objects.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        // Tells the host to end its loop.
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}
