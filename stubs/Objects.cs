// A stand-in for the Unity engine, not Unity itself: objects, components, behaviours and the frame loop
// that the host runs. Only what src/, example/ and tests/ call.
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

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) gameObject.destroyed = true;
        }

        /// <summary>Copies the object with every component (fields copied, references shared), active, and wakes it.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { layer = original.layer, tag = original.tag };
            copy.components.Clear();
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            foreach (var behaviour in copy.components.OfType<MonoBehaviour>()) behaviour.Send("Awake");
            return copy;
        }

        public static T[] FindObjectsOfType<T>() => GameObject.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public bool activeSelf { get; private set; } = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];

        // Destroyed objects stay until the end of the frame, as in Unity.
        internal static List<GameObject> Live() => all.Where(g => g.activeSelf).ToList();

        public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds a component; a behaviour on an active object wakes at once, as in Unity.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            // Unity's serializer leaves public lists and arrays empty, never null.
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(field.FieldType))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
            components.Add(component);
            if (activeSelf) (component as MonoBehaviour)?.Send("Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Calls the script's own method of that name, public or private, if it has one.</summary>
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>The host's part of the stand-in: the scenes it registers, the frame it runs and its quit flag.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;

        /// <summary>One frame: Start, FixedUpdate, the physics step, Start, Update, LateUpdate, then the destroyed objects go.</summary>
        public static void Frame()
        {
            StartPass();
            Send("FixedUpdate");
            Physics2D.Step();
            StartPass();
            Send("Update");
            Send("LateUpdate");
            GameObject.all.RemoveAll(g => g.destroyed);
            Input.EndFrame();
        }

        internal static void Load(string scene)
        {
            GameObject.all.Clear();
            scenes[scene]();
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

        // Behaviours made during a Start get theirs in the same pass.
        static void StartPass()
        {
            for (MonoBehaviour next; (next = Behaviours().FirstOrDefault(b => !b.started)) != null; )
            {
                next.started = true;
                next.Send("Start");
            }
        }

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours())
                if (behaviour.started && behaviour.gameObject.activeSelf)
                    behaviour.Send(message);
        }
    }
}
