// Stand-in for the Unity engine: its objects and components, and the host's part that runs their frames and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString() => $"{name} ({GetType().FullName})";
        public static void Destroy(Object obj) => Host.destroyed.Add(obj);
        public static void DontDestroyOnLoad(Object target) => Host.kept.Add(target is Component c ? c.gameObject : (GameObject)target);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Only each object's own activeSelf is checked here, so a child of an inactive object,
        /// such as Message, is still found; Unity's FindObjectsOfType skips objects that are
        /// inactive in the hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// SetActive only sets the flag in this stub; Unity also sends OnEnable or OnDisable to the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched here too; Unity's GetComponentInChildren skips them by
        /// default.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponent<T>() ?? Host.objects.Where(g => g.transform.parent == transform)
            .Select(g => g.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeSelf && g.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() =>
            GetComponent<T>() ?? (gameObject.transform.parent == null ? default : gameObject.transform.parent.GetComponentInParent<T>());
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }

        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.Step(routine);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    // The host's part: what Unity does around the scripts, driven by the example and the tests.
    public static class Host
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Action<string> createScene;
        internal static HashSet<Object> destroyed = new HashSet<Object>(), kept = new HashSet<Object>();
        internal static string scene, sceneToLoad;
        static List<(IEnumerator routine, float wake)> coroutines = new List<(IEnumerator, float)>();

        public static void Frame(float deltaTime)
        {
            if (sceneToLoad != null)
            {
                objects.RemoveAll(g => !kept.Contains(g));
                (scene, sceneToLoad) = (sceneToLoad, null);
                createScene(scene);
            }
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Awake is sent at the first frame after the component was added, and all Awakes run
            // before all Starts; Unity sends Awake as soon as a component is added to an active
            // object.
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "Update");
            foreach (var c in coroutines.Where(c => c.wake <= Time.time).ToList())
            {
                coroutines.Remove(c);
                Step(c.routine);
            }
            Input.heldBefore = new HashSet<string>(Input.held);
            foreach (var o in destroyed)
                if (o is Component c) c.gameObject.components.Remove(c); else objects.Remove((GameObject)o);
            destroyed.Clear();
        }

        // A contact phase (Enter, Stay or Exit) between two colliders, sent to both objects' behaviours.
        public static void Contact(string phase, Collider2D a, Collider2D b)
        {
            if (Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || Physics2D.GetIgnoreCollision(a, b)) return;
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(behaviour, trigger ? $"OnTrigger{phase}2D" : $"OnCollision{phase}2D",
                        trigger ? other : new Collision2D { gameObject = other.gameObject });
        }

        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            kept.Clear();
            coroutines.Clear();
            scene = sceneToLoad = null;
            Physics2D.ignoredLayers.Clear();
            Physics2D.ignoredColliders.Clear();
            Input.axes.Clear();
            Input.held.Clear();
            Input.heldBefore.Clear();
            Time.time = 0;
            Application.quitting = null;
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Send(MonoBehaviour target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }
}
