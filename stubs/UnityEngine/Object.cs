// A plain stand-in for the Unity engine, not Unity itself: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject into the running scene: a new instance of each component with the
        // original's public field values, woken at once.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            // Only public fields are copied and children are left behind, unlike Unity, which also
            // copies serialized private fields and child objects.
            foreach (var component in source.components.Skip(1))
            {
                var clone = copy.AddComponent(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(clone, field.GetValue(component));
            }
            Engine.Send(copy, "Awake");
            return copy as T;
        }

        // The object goes at the end of the frame in which the delay has passed.
        public static void Destroy(Object obj, float t = 0)
        {
            // The cast means a component cannot be destroyed on its own, which Unity allows.
            Engine.destroys.Add(((GameObject)obj, Time.frame + (int)MathF.Round(t / Time.deltaTime)));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that no object has gives null here, unlike Unity, which throws for a tag not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        /// <summary>
        /// Setting parent keeps the local position, so the world position shifts, while Unity's
        /// parent property keeps the world position.
        /// </summary>
        public Transform parent;
        internal Vector3 localPosition;

        // World position, following the parent.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }
}
