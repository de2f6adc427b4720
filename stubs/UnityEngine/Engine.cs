// A plain stand-in for the Unity engine, not Unity itself: the host's side, which builds scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Each scene is built by a method of the host's, as the editor's scene file would be.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, int frame)> destroys = new List<(GameObject, int)>();
        internal static string sceneToLoad;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // An object kept out of the scene, for Instantiate to copy into it.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        // The scene's objects go, the named scene is built and its objects are woken.
        public static void Load(string name)
        {
            objects.Clear();
            destroys.Clear();
            touching.Clear();
            sceneToLoad = null;
            scene = name;
            scenes[name]();
            foreach (var obj in objects.ToList())
                Send(obj, "Awake");
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Frame()
        {
            var live = objects.ToList();
            var scripts = live.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(s => s.started && s.enabled))
                Call(script, "Update");

            // Here bodies move and contacts are checked after every Update, whereas Unity runs its
            // physics step and contact messages before Update.
            foreach (var body in live.SelectMany(o => o.components).OfType<Rigidbody2D>())
                body.Move();
            var colliders = objects.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    // Unlike Unity, neither object needs a Rigidbody2D for these messages; any two
                    // enabled circles on different objects that are closer than their summed radii
                    // touch.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            touching = now;

            var due = destroys.Where(d => d.frame <= Time.frame).Select(d => d.obj).ToList();
            destroys.RemoveAll(d => due.Contains(d.obj));
            objects.RemoveAll(o => Gone(o.transform, due));
            if (sceneToLoad != null)
                Load(sceneToLoad);
            Input.EndFrame();
            Time.frame++;
        }

        static bool Gone(Transform t, List<GameObject> due) => t != null && (due.Contains(t.gameObject) || Gone(t.parent, due));

        // Messages are found by name, private or not; an exception is printed and the frame goes on.
        internal static void Send(GameObject obj, string message, params object[] args)
        {
            foreach (var script in obj.components.OfType<MonoBehaviour>().ToList())
                Call(script, message, args);
        }

        static void Call(MonoBehaviour script, string message, params object[] args)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{script.GetType().Name}.{message}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }
    }
}
