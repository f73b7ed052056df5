// A stand-in for the Unity engine, not the engine itself: only the members that src/ and example/
// call, doing the engine's part plainly (frames, gravity, box collisions, raycasts, triggers, keys
// and scene loading).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
    }

    public struct Vector3
    {
        public float x, y;
        /// <summary>
        /// Unity's Vector3 also has a z component; this stub keeps only x and y.
        /// </summary>
        public Vector3(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        internal float y;
        /// <summary>
        /// Only the y angle is kept, unlike Unity, which builds a full rotation from all three
        /// angles.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { y = y };
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum KeyCode { Space, Escape, LeftArrow, RightArrow }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class GameObject
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new();
        public Transform transform { get; }

        /// <summary>
        /// The name argument is ignored here, unlike Unity, where it becomes the object's name.
        /// </summary>
        public GameObject(string name)
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children)
                found ??= child.GetComponentInChildren<T>();
            return found;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion rotation;
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        /// <summary>A parent's turn about Y mirrors its children's x; only roots are set.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : new Vector3(
                parent.position.x + localPosition.x * MathF.Cos(parent.rotation.y * MathF.PI / 180), parent.position.y + localPosition.y);
            set => localPosition = value;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>A box collider: an axis-aligned box centred on its object.</summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's Collider2D is abstract and has no size; size and the box shape belong to its
        /// BoxCollider2D subclass.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        internal readonly HashSet<Collider2D> touching = new();

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return MathF.Abs(a.x - b.x) < (size.x + other.size.x) / 2 - 1e-4f
                && MathF.Abs(a.y - b.y) < (size.y + other.size.y) / 2 - 1e-4f;
        }

        internal bool Meets(Vector2 a, Vector2 b)
        {
            var c = transform.position;
            return MathF.Min(a.x, b.x) <= c.x + size.x / 2 && MathF.Max(a.x, b.x) >= c.x - size.x / 2
                && MathF.Min(a.y, b.y) <= c.y + size.y / 2 && MathF.Max(a.y, b.y) >= c.y - size.y / 2;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The scripts cast along the axes only.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var end = new Vector2(origin.x + direction.x * distance, origin.y + direction.y * distance);
            // This gives the first matching box in object order that the segment touches, unlike
            // Unity, which returns the closest hit.
            return new RaycastHit2D { collider = Engine.Boxes().FirstOrDefault(box => (layerMask & 1 << box.gameObject.layer) != 0 && box.Meets(origin, end)) };
        }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new(), heldBefore = new();

        internal static void Hold(KeyCode[] keys) => (heldBefore, held) = (held, new(keys));

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        /// <summary>Only the "Horizontal" axis: -1, 0 or 1 from the arrow keys.</summary>
        public static float GetAxisRaw(string axisName) =>
            (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Gizmos
    {
        /// <summary>
        /// Prints the line to the console, unlike Unity, which draws it in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) =>
            Console.WriteLine($"gizmo ({from.x:0.##}, {from.y:0.##}) to ({to.x:0.##}, {to.y:0.##})");
    }

    /// <summary>The host's side: the build list, the scene's objects and the frames.</summary>
    public static class Engine
    {
        const float step = 0.02f;
        /// <summary>The host's scenes in build order; each builds its objects.</summary>
        public static Action[] buildList = new Action[0];
        internal static readonly List<GameObject> objects = new();
        internal static int activeScene, sceneToLoad = -1;
        static readonly HashSet<Component> started = new();

        /// <summary>A pending scene load, Start, Update, then a physics step.</summary>
        public static void Frame(params KeyCode[] held)
        {
            if (sceneToLoad >= 0)
            {
                objects.Clear();
                started.Clear();
                activeScene = sceneToLoad;
                sceneToLoad = -1;
                buildList[activeScene]();
            }
            Input.Hold(held);
            var scripts = Scripts();
            foreach (var script in scripts.Where(started.Add))
                Send(script, "Start");
            foreach (var script in scripts)
                Send(script, "Update");
            var bodies = objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(body => body != null).ToList();
            foreach (var body in bodies)
            {
                body.velocity.y -= 9.81f * body.gravityScale * step;
                Move(body, true);
                Move(body, false);
            }
            // Only the moving body's own components get OnTriggerEnter2D here; Unity also sends it
            // to the trigger's object.
            foreach (var box in bodies.Select(body => body.GetComponent<Collider2D>()).Where(box => box != null))
                foreach (var trigger in Boxes().Where(other => other.isTrigger && other != box))
                    if (!box.Overlaps(trigger))
                        box.touching.Remove(trigger);
                    else if (box.touching.Add(trigger))
                        foreach (var component in box.gameObject.components)
                            Send(component, "OnTriggerEnter2D", trigger);
        }

        /// <summary>What the editor does to draw the scene's gizmos.</summary>
        public static void DrawGizmos()
        {
            foreach (var script in Scripts())
                Send(script, "OnDrawGizmos");
        }

        internal static IEnumerable<Collider2D> Boxes() => objects.Select(o => o.GetComponent<Collider2D>()).Where(box => box != null);

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Calls a message by name, private or not, as Unity does.</summary>
        internal static void Send(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        /// <summary>Moves a body along one axis; solid boxes stop solid boxes.</summary>
        static void Move(Rigidbody2D body, bool alongX)
        {
            var box = body.GetComponent<Collider2D>();
            var p = body.transform.position;
            float speed = alongX ? body.velocity.x : body.velocity.y;
            if (alongX) p.x += speed * step; else p.y += speed * step;
            body.transform.position = p;
            if (box == null || box.isTrigger || speed == 0)
                return;
            foreach (var solid in Boxes().Where(other => !other.isTrigger && other != box && box.Overlaps(other)))
            {
                var q = solid.transform.position;
                if (alongX) { p.x = q.x - MathF.Sign(speed) * (box.size.x + solid.size.x) / 2; body.velocity.x = 0; }
                else { p.y = q.y - MathF.Sign(speed) * (box.size.y + solid.size.y) / 2; body.velocity.y = 0; }
                body.transform.position = p;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        /// <summary>Loads at the next frame; an index outside the build list changes nothing.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.buildList.Length)
                Engine.sceneToLoad = sceneBuildIndex;
            else
                Console.Error.WriteLine($"error: scene {sceneBuildIndex} is not in the build list, so it can't be loaded");
        }
    }
}
