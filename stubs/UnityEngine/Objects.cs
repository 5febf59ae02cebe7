// Stand-in for the Unity engine: objects, components and the scripts' base class.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        // Takes a GameObject out of the scene and out of its parent
        public static void Destroy(Object obj)
        {
            // Removal happens at once and only for GameObjects. A destroyed component stays
            // attached, and the children stay in the scene. Unity, by contrast, delays destruction
            // to the end of the frame and removes destroyed components and children too.
            if (obj is GameObject gameObject)
            {
                GameObject.all.Remove(gameObject);
                gameObject.transform.parent = null;
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();

        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public static GameObject Find(string name) => all.Find(o => o.name == name && o.activeSelf);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new();
        private Transform parentTransform;

        public Vector3 position { get; set; }
        public int childCount => children.Count;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Calls the named method once that much scaled time has passed
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.behaviour == this && i.methodName == methodName);
    }
}
