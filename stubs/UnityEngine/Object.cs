// Stand-in for Unity's engine API (UnityEngine): objects, game objects, components and transforms,
// with only the members the game's scripts call. Not Unity: a plain replacement that lets them run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects: every game object registers with Engine when built, and
    /// Instantiate copies a whole hierarchy, clones each component and then points the clone's
    /// object fields and arrays at the copied parts. Activation, enabling, invokes and coroutines
    /// are handed to Engine.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and is false, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool x = a, y = b; return (!x && !y) || ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the object's whole game object with its children and components; references inside
        /// the copy to the original's parts point at the copy's own parts.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                Repoint(c, map);
            Engine.Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Behaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children.ToList())
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Repoint(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var mine))
                        f.SetValue(c, mine);
                    else if (v is Array a)
                    {
                        a = (Array)a.Clone();
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) is Object e && map.TryGetValue(e, out var m))
                                a.SetValue(m, i);
                        f.SetValue(c, a);
                    }
                }
        }

        /// <summary>
        /// A component passed here is ignored, whereas Unity removes that component from its game
        /// object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && go)
                Engine.Remove(go);
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept, prefab;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed &&
            (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
            else if (was && !activeInHierarchy)
                Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found && c)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            // Each component keeps its own name, taken from the game object when added or cloned;
            // in Unity a component's name reads and writes its game object's name, so renaming the
            // object here leaves its components' names unchanged.
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
                Engine.Wake(b);
            return c;
        }

        /// <summary>The first active object with that name.</summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.Routine { owner = this, name = methodName, resumeAt = Time.time + time });

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, null, routine);

        public void StartCoroutine(string methodName) =>
            Engine.Run(this, methodName, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);

        public void StopAllCoroutines() => Engine.Stop(this, null);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTransform;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;

        public Vector3 position
        {
            // World position here is the parent's position plus the local offset, ignoring the
            // parent's rotation and any scale, whereas Unity rotates and scales the local position
            // by its parents.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }
}
