// A stand-in for the Unity engine, which can't be had here: objects, components, the frame and
// input, written from what src/ calls. Engine is the host's side: it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string ownName;

        public virtual string name { get => ownName; set => ownName = value; }

        public override string ToString() => name;

        /// <summary>
        /// Frees obj. Here nothing else holds the tiles it is called on, so the garbage collector
        /// frees them.
        /// </summary>
        public static void Destroy(Object obj)
        {
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object
    {
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }
    }

    public class Canvas : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public bool flipX { get; set; }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        /// <summary>
        /// The box in world space, centred on the transform's position.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 half = new Vector3(size.x / 2, size.y / 2);
                return new Bounds { min = transform.position - half, max = transform.position + half };
            }
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first camera made since the scene was reset.
        /// </summary>
        public static Camera main { get; internal set; }

        public float orthographicSize { get; set; } = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        public Camera()
        {
            main ??= this;
        }

        /// <summary>
        /// Maps a pixel to the world for an orthographic view centred on this camera: half the
        /// screen's height spans orthographicSize units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (point.y - Screen.height / 2f) * unitsPerPixel, centre.z + point.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(routine);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running routine: it runs at once up to its first yield, then on the frames when what it
    /// yielded is ready (null: the next frame; WaitForSeconds: once that time has passed; a
    /// Coroutine: once that one has ended).
    /// </summary>
    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        internal Func<bool> ready;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
            Engine.coroutines.Add(this);
            Step();
        }

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            int frame = Time.frameCount;
            float end = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            Coroutine other = routine.Current as Coroutine;
            ready = other != null ? () => other.done : () => Time.frameCount > frame && Time.time >= end;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Host side: set by Quit; the host stops after the frame.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
    }

    public enum KeyCode
    {
        None,
        T,
    }

    public static class Input
    {
        // Host side: what the user does before a frame. The scroll and the key last one frame.
        public static Vector3 mousePosition { get; set; }
        public static bool leftButtonHeld;
        public static float scroll;
        public static KeyCode keyPressed;
        private static bool heldLastFrame;

        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !heldLastFrame;

        public static bool GetMouseButton(int button) => button == 0 && leftButtonHeld;

        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;

        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyPressed;

        internal static void EndFrame()
        {
            heldLastFrame = leftButtonHeld;
            scroll = 0f;
            keyPressed = KeyCode.None;
        }
    }

    /// <summary>
    /// The host's side of the stand-in: it clears the scene and runs frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Forgets every object, the main camera, the time, the input and a quit, before a new
        /// scene is built.
        /// </summary>
        public static void Reset()
        {
            behaviours.Clear();
            coroutines.Clear();
            Camera.main = null;
            Time.time = 0f;
            Time.frameCount = 0;
            Application.quitRequested = false;
            Input.leftButtonHeld = false;
            Input.EndFrame();
        }

        /// <summary>
        /// Runs one frame: Awake on the components not yet awake, Start on those not yet started,
        /// Update on all, then the coroutines that are ready.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (var behaviour in behaviours.Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
            foreach (var behaviour in behaviours.Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            behaviours.ToList().ForEach(b => Call(b, "Update"));
            // A routine that waits on another resumes in the same frame that one ends.
            for (bool stepped = true; stepped;)
            {
                stepped = false;
                foreach (var coroutine in coroutines.Where(c => !c.done && c.ready()).ToList())
                {
                    coroutine.Step();
                    stepped = true;
                }
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            behaviour.GetType().GetMethod(method, flags, Type.EmptyTypes)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
