// A plain stand-in for the Unity engine: what src/ calls, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => default;
        public static Vector2 operator *(Vector2 v, float f) => new Vector2 { x = v.x * f, y = v.y * f };
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Mathf
    {
        // To nearest, halves to even; adding 0 turns a negative zero into 0.
        public static float Round(float f) => MathF.Round(f) + 0f;
    }

    public static class Time
    {
        public static float timeScale = 1;
        // Every frame is one 0.02 s physics step.
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Unity's deltaTime is the measured time of the last frame, scaled; here it is always 0.02
        /// times timeScale.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new();

        // The example holds a key by setting its axis.
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>
        /// An unset axis reads 0 here, where Unity throws for an axis missing from its input
        /// settings; GetButton here is just that axis being nonzero.
        /// </summary>
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetButton(string name) => GetAxis(name) != 0;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform
    {
        /// <summary>
        /// These are fields here, so a part such as position.z can be set in place; Unity's
        /// properties return copies, and such an assignment does not compile there.
        /// </summary>
        public Vector3 position, eulerAngles;
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Collider2D : Component { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class GameObject
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new();

        public GameObject() { Engine.objects.Add(this); }
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal void Send(string message, params object[] args) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(message, args));
    }

    public class MonoBehaviour : Component
    {
        class Routine { public IEnumerator body; public float wait; public int frame; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool started;
        readonly List<Routine> routines = new();

        internal void Send(string message, object[] args) => GetType().GetMethod(message, Any)?.Invoke(this, args);

        public void StartCoroutine(string name) => StartCoroutine((IEnumerator)GetType().GetMethod(name, Any).Invoke(this, null));
        public void StartCoroutine(IEnumerator body) => Run(new Routine { body = body });

        // Runs up to the next yield; a routine does not resume in the frame that it yielded in.
        void Run(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
                routine.frame = Engine.frame;
                routines.Add(routine);
            }
        }

        internal void Resume()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame == Engine.frame || (routine.wait -= Time.deltaTime) > 1e-4f)
                {
                    continue;
                }
                routines.Remove(routine);
                Run(routine);
            }
        }
    }

    // The engine's player loop: each call runs one frame of the loaded scene.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static int frame;
        static readonly HashSet<(GameObject, GameObject)> touching = new();

        internal static void Unload()
        {
            objects.Clear();
            touching.Clear();
        }

        public static void Frame()
        {
            frame++;
            List<GameObject> active = objects.Where(o => o.activeSelf).ToList();
            List<MonoBehaviour> behaviours = active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            List<MonoBehaviour> fresh = behaviours.Where(b => !b.started).ToList();
            // Awake and Start both wait for the next frame with the object active; Unity calls
            // Awake as soon as the component is added to an active object.
            fresh.ForEach(b => b.Send("Awake", null));
            fresh.ForEach(b => { b.started = true; b.Send("Start", null); });
            if (Time.timeScale > 0)
            {
                behaviours.ForEach(b => b.Send("FixedUpdate", null));
                Step(active);
            }
            behaviours.ForEach(b => b.Send("Update", null));
            behaviours.ForEach(b => b.Resume());
        }

        // Moves the bodies, then tells each pair of unit squares that has just come to overlap.
        static void Step(List<GameObject> active)
        {
            foreach (Rigidbody2D body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                // Moves by velocity only, with no gravity, unlike a Unity Rigidbody2D under the
                // default gravity and gravity scale.
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y) * Time.fixedDeltaTime;
            }
            List<GameObject> solid = active.Where(o => o.GetComponent<Collider2D>() != null).ToList();
            for (int i = 0; i < solid.Count; i++)
            {
                for (int j = i + 1; j < solid.Count; j++)
                {
                    GameObject a = solid[i], b = solid[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if (Math.Abs(d.x) >= 1 || Math.Abs(d.y) >= 1)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        // Any two colliders get OnTriggerEnter2D here; Unity needs a trigger
                        // collider and a Rigidbody2D on the pair.
                        a.Send("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                        b.Send("OnTriggerEnter2D", a.GetComponent<Collider2D>());
                    }
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new();
        static Scene active;

        // The example registers how a scene is built, as the engine would read it from its file.
        public static void AddScene(string name, Action build) => builders[name] = build;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            Engine.Unload();
            active.name = name;
            builders[name]();
        }
    }
}
