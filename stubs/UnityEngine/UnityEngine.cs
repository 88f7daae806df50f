// Stand-in for the Unity engine, written from the calls of src/Assets and the host example; not Unity.
// The scene is a list of GameObjects that Engine.Frame runs as Unity's frame loop does; colliders are
// spheres for Physics.Raycast; the host says what input is down; a sound is a line on standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        static List<(IEnumerator routine, double at)> waiting = new List<(IEnumerator, double)>();
        static double now, fixedTime;

        public static void Reset()
        {
            scene.Clear();
            waiting.Clear();
            Resources.assets.Clear();
        }

        // One frame of deltaTime seconds: Start, FixedUpdate for each 0.02 s step, Update, then the coroutines.
        public static void Frame(float deltaTime)
        {
            // Unity gives Time.fixedDeltaTime inside FixedUpdate; here deltaTime keeps the frame's
            // value there too.
            Time.deltaTime = deltaTime;
            now += deltaTime;
            var objects = scene.ToList();
            // Awake and OnEnable, which Unity calls before Start, are never called by this stub.
            foreach (var behaviour in Behaviours(objects).Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            for (fixedTime += deltaTime; fixedTime >= 0.02; fixedTime -= 0.02)
                foreach (var behaviour in Behaviours(objects)) Call(behaviour, "FixedUpdate");
            foreach (var behaviour in Behaviours(objects)) Call(behaviour, "Update");
            foreach (var wait in waiting.Where(w => w.at <= now).ToList())
            {
                waiting.Remove(wait);
                Resume(wait.routine);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> objects) =>
            objects.Where(g => g.activeInHierarchy && scene.Contains(g)).SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal static void Call(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) waiting.Add((routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    public class Object
    {
        public string name;

        // A copy of a GameObject with copies of its components, in the scene and not yet started.
        public static Object Instantiate(Object original)
        {
            // Only this object's own components are copied and its Transform keeps the original's
            // parent; Unity also copies the children and leaves a clone made without a parent
            // argument with no parent.
            var copy = (GameObject)original.MemberwiseClone();
            copy.components = ((GameObject)original).components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            Engine.scene.Add(copy);
            return copy;
        }

        /// <summary>
        /// Removal is immediate here; Unity destroys the object only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => Engine.scene.Remove(obj as GameObject);
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>()) Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();

        internal Component CopyTo(GameObject copy)
        {
            var component = (Component)MemberwiseClone();
            component.gameObject = copy;
            if (component is MonoBehaviour behaviour) behaviour.started = false;
            return component;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.AngleAxis(0, Vector3.up);
        public Transform parent { get; private set; }
        public Vector3 forward => N.Vector3.Transform(Vector3.forward, rotation.q);

        /// <summary>
        /// worldPositionStays is ignored and position never changes; in Unity, false keeps the
        /// local position, so the world position follows the new parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) => this.parent = parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Component
    {
        // No sound device here: the sound is a line naming its object and the clip.
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{gameObject.name} plays {clip.name}");
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first camera in scene order, active or not; Unity takes the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.scene.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest collider of an active object that the ray meets within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var unit = N.Vector3.Normalize(direction);
            foreach (var collider in Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
            {
                var toCentre = (N.Vector3)collider.transform.position - origin;
                float along = N.Vector3.Dot(toCentre, unit);
                float distance = along - MathF.Sqrt(collider.radius * collider.radius - toCentre.LengthSquared() + along * along);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // What the host says is down in this frame.
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static HashSet<int> mouseButtonsDown = new HashSet<int>();

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);

        /// <summary>
        /// True in every frame while the host keeps the button in the set, where Unity reports only
        /// the frame it went down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Screen
    {
        public static bool lockCursor;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out var asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion { q = N.Quaternion.CreateFromAxisAngle(axis, angle * MathF.PI / 180) };

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, t) };
    }
}
