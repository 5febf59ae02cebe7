// Stand-in for the Unity engine: input, time, scenes and the player loop that the host calls
// once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Input
    {
        internal static ICollection<string> keys = new string[0], held;
        internal static ICollection<int> buttons;
        internal static float horizontal;

        public static bool GetKeyDown(string name) => keys.Contains(name) && !held.Contains(name);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    // Frames of 0.02 s, scaled by timeScale, which is kept across scene loads
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime => 0.02f * timeScale;

        internal static void Tick() => time += deltaTime;
    }

    public static class PlayerLoop
    {
        internal static readonly List<(MonoBehaviour behaviour, string methodName, float time)> invokes = new();

        // Runs one frame with its input, the button clicks and the ball's collisions; returns
        // whether a scene was loaded at its end
        public static bool Frame(ICollection<string> keys, ICollection<int> buttons, float horizontal,
            IEnumerable<Collision2D> collisions, Action clicks)
        {
            Input.held = Input.keys;
            Input.keys = keys;
            Input.buttons = buttons;
            Input.horizontal = horizontal;
            Time.Tick();
            foreach (MonoBehaviour behaviour in Behaviours(GameObject.all).Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                Behaviours(GameObject.all).ForEach(b => Call(b, "FixedUpdate"));
                foreach (Collision2D collision in collisions)
                {
                    Behaviours(new[] { collision.otherCollider.gameObject }).ForEach(b => Call(b, "OnCollisionEnter2D", collision));
                }
            }
            clicks?.Invoke();
            Behaviours(GameObject.all).ForEach(b => Call(b, "Update"));
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.behaviour, due.methodName);
            }
            return SceneManager.LoadPending();
        }

        private static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) =>
            objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        // The scripts' messages are private, so they are called by name
        private static void Call(MonoBehaviour behaviour, string methodName, params object[] args) =>
            behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // The scenes in build order: each one's name and what makes its objects
        public static readonly List<(string name, Action build)> scenesInBuild = new();

        private static int active = -1;
        private static int pending = -1;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = scenesInBuild.FindIndex(s => s.name == sceneName);
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // Replaces every object with those of the pending scene
        internal static bool LoadPending()
        {
            if (pending < 0)
            {
                return false;
            }
            active = pending;
            pending = -1;
            GameObject.all.Clear();
            PlayerLoop.invokes.Clear();
            scenesInBuild[active].build();
            return true;
        }
    }
}
