// A plain stand-in for the Unity engine, not Unity itself: the built-in components that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps parameters by name; nothing is animated, a host reads them back.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetInteger(name) != 0;
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);
    }

    public class SpriteRenderer : Behaviour { }

    public class Rigidbody2D : Component
    {
        public float drag;
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;

        internal void Move()
        {
            transform.position = (Vector2)transform.position + velocity * Time.deltaTime;
            velocity *= MathF.Max(0, 1 - drag * Time.deltaTime);
        }
    }

    // A circle of the given radius around its object.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Carried out at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
