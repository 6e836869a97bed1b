// A plain stand-in for the Unity engine: objects, components and the frame loop that calls the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        /// <summary>
        /// Unity's ToString puts the type in brackets after the name; here it is the name alone.
        /// </summary>
        public override string ToString() => name;
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position, rotation);
        /// <summary>
        /// Only this object is flagged here; Unity also destroys a GameObject's components and
        /// children with it.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => activeInHierarchy && !destroyed;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public void Invoke(string methodName, float time) => Engine.Step(this, Later(methodName, time));
        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        public Vector3 eulerAngles => rotation.euler;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// gravityScale is never applied here: bodies move only by their velocity, with no gravity,
        /// unlike Unity.
        /// </summary>
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour { }
    public class SpriteRenderer : Component { public Color color = Color.white; }
    public class AudioSource : Behaviour { public float volume = 1; }
    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.live && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    // The host's side: it runs frames, says which objects touch, and lists the objects.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static double now;

        // events: the frame's contacts and UI clicks, after the Starts and before the Updates.
        public static void Frame(float seconds, Action events = null, bool click = false, float wheel = 0, params KeyCode[] held)
        {
            Input.Next(held, click, wheel);
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            // Only Start and Update are sent here, followed by coroutines and movement; Awake,
            // OnEnable, FixedUpdate and LateUpdate, which Unity calls, never are.
            var behaviours = objects.SelectMany(o => o.GetComponents<Behaviour>()).ToArray();
            foreach (var b in behaviours)
                if (Awake(b) && started.Add(b)) Send(b, "Start");
            events?.Invoke();
            foreach (var b in behaviours)
                if (Awake(b) && started.Contains(b)) Send(b, "Update");
            routines.RemoveAll(r => r.owner.destroyed || !r.owner.gameObject.live);
            foreach (var r in routines.Where(r => r.at <= now + 1e-4).ToArray())
            {
                routines.Remove(r);
                Step(r.owner, r.routine);
            }
            foreach (var rb in objects.Where(o => o.live).SelectMany(o => o.GetComponents<Rigidbody2D>()))
                rb.transform.position = new Vector3(rb.transform.position.x + rb.velocity.x * Time.deltaTime, rb.transform.position.y + rb.velocity.y * Time.deltaTime, rb.transform.position.z);
            SceneManagement.SceneManager.Finish();
            objects.RemoveAll(o => o.destroyed);
            foreach (var o in objects) o.components.RemoveAll(c => c.destroyed);
            started.RemoveWhere(b => b.destroyed || b.gameObject.destroyed);
        }

        public static void Touch(GameObject a, GameObject b, bool enter)
        {
            // Contacts happen only when Touch is called, whatever the positions, and a missing
            // collider is passed as null; Unity sends trigger messages only for overlapping
            // colliders.
            if (!a.live || !b.live) return;
            var message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
            foreach (var c in a.components.ToArray()) Send(c, message, colliderB);
            foreach (var c in b.components.ToArray()) Send(c, message, colliderA);
        }

        static bool Awake(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.live;

        internal static void Send(Component c, string message, params object[] args)
        {
            var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try { if (!routine.MoveNext()) return; }
            catch (Exception e) { Debug.LogError(e); return; }
            routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only this object's components are copied, not its children, unlike Unity's
            // Instantiate.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy, [original.transform] = copy.transform };
            foreach (var c in original.components.Skip(1))
            {
                var clone = c.Clone();
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var clone in copy.components.Skip(1))
                for (var type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(clone);
                        if (value is Array array)
                        {
                            array = (Array)array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array.GetValue(i) is object item && map.TryGetValue(item, out var mapped)) array.SetValue(mapped, i);
                            field.SetValue(clone, array);
                        }
                        else if (value != null && map.TryGetValue(value, out var mapped))
                            field.SetValue(clone, mapped);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }
}
