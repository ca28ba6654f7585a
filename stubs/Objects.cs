// Stand-in for UnityEngine's Object, GameObject, Component, Transform and RectTransform: the object tree, components, scene queries, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type form exists here; Unity's RequireComponent also takes two or three
        /// types, kept in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object equals null, as in Unity.
        internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        /// <summary>
        /// Equals is plain reference equality here, so for a destroyed object == null is true but
        /// Equals(null) is false; Unity's Equals follows the same destroyed-equals-null rule as ==.
        /// </summary>
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Instantiate(original, parent, true, position, rotation);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.FindAll(type).ToList();
            var arr = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            for (int i = 0; i < found.Count; i++) arr[i] = found[i];
            return arr;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Every object gets a RectTransform here, where Unity gives a non-UI object a plain
        /// Transform; GetComponent&lt;RectTransform&gt;() or a cast to RectTransform that finds
        /// nothing in Unity succeeds here.
        /// </summary>
        internal readonly RectTransform rect;
        internal bool activeSelfField = true;
        internal bool assetRoot;
        internal SceneManagement.SceneState ownScene;
        string goName = "", goTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            rect = new RectTransform { go = this };
            components.Add(rect);
            ownScene = SceneManagement.SceneManager.active;
            Engine.objects.Add(this);
            this.name = name;
            Engine.Index(Engine.byTag, goTag, this, true);
        }

        public override string name
        {
            get => goName;
            set { Engine.Index(Engine.byName, goName, this, false); goName = value ?? ""; Engine.Index(Engine.byName, goName, this, true); }
        }
        public string tag
        {
            get => goTag;
            // Any string is taken as a tag here and null becomes Untagged; Unity throws when the
            // tag is not defined in the project's tag list.
            set { Engine.Index(Engine.byTag, goTag, this, false); goTag = value ?? "Untagged"; Engine.Index(Engine.byTag, goTag, this, true); }
        }

        public Transform transform => rect;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (rect.parentT == null || rect.parentT.go.activeInHierarchy);
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        // A prefab asset, or an object anywhere under one: outside every scene, no lifecycle.
        internal bool IsAsset
        {
            get { for (var t = rect; t != null; t = (RectTransform)t.parentT) if (t.go.assetRoot) return true; return false; }
        }
        internal SceneManagement.SceneState Scene
        {
            get { var t = (Transform)rect; while (t.parentT != null) t = t.parentT; return t.go.ownScene; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return rect;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(c, this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        // Includes inactive children (the game relies on it).
        public T GetComponentInChildren<T>() => Tree(this, true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(this, includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (var child in root.rect.children.ToArray())
                foreach (var g in Tree(child.go, includeInactive)) yield return g;
        }

        // Scene queries: active objects in a scene only (no prefab assets).
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (!name.Contains('/')) return Engine.Bucket(Engine.byName, name).FirstOrDefault(Engine.Live);
            bool rootOnly = name.StartsWith("/");
            var parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in Engine.Bucket(Engine.byName, parts[0]).Where(Engine.Live))
            {
                if (rootOnly && g.rect.parentT != null) continue;
                if (parts.Length == 1) return g;
                var t = g.transform.Find(parts[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        /// <summary>
        /// A tag that no object has gives null here, and an empty array below; Unity throws for a
        /// tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Bucket(Engine.byTag, tag).FirstOrDefault(Engine.Live);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Bucket(Engine.byTag, tag).Where(Engine.Live).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enableState;
        internal Engine.Messages msgs;

        public GameObject gameObject => go;
        public Transform transform => go?.rect;
        public string tag { get => go?.tag; set => go.tag = value; }
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() => go == null ? default : go.GetComponent<T>();
        public Component GetComponent(Type type) => go?.GetComponent(type);
        public T GetComponentInChildren<T>() => go == null ? default : go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go == null ? new T[0] : go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go == null ? default : go.GetComponentInParent<T>();
    }

    // Position is the parent's position plus the local one; scale and rotation are held, not applied.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 position
        {
            // Parent scale and rotation are ignored: a parent at (1,0,0) with localScale (2,2,2)
            // and a child at local (1,0,0) puts the child at world x 2 here, where Unity gives 3;
            // a parent turned 90 degrees about z gives (2,0,0) here and (1,1,0) in Unity.
            get => parentT == null ? localPos : parentT.position + localPos;
            set => localPos = parentT == null ? value : value - parentT.position;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) { if (p == null) return; }
            for (var t = p; t != null; t = t.parentT) if (t == this) return; // cannot parent under itself
            var world = position;
            bool was = go.activeInHierarchy;
            var scene = go.Scene;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this); else go.ownScene = scene;
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) Engine.HierarchyActiveChanged(go, !was);
        }

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // A child by name, or a path "a/b" below this transform; inactive children count.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => !c.go.destroyed && c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
    }

    // Every GameObject's transform is one of these. anchoredPosition is the local x,y; the rest is held.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Always centred on the object, whatever the pivot or anchors: sizeDelta (100,100) gives x
        /// -50, y -50, width 100, height 100; Unity derives rect from the pivot and, with spread
        /// anchors, the parent's size, so a pivot of (0,0) there gives x 0, y 0.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal void CopyFrom(RectTransform s)
        {
            localPos = s.localPos; localScale = s.localScale; rotation = s.rotation;
            sizeDelta = s.sizeDelta; offsetMin = s.offsetMin; offsetMax = s.offsetMax; anchorMin = s.anchorMin; anchorMax = s.anchorMax;
        }
    }
}

namespace UnityEngine
{
    // Instantiate: clones the object tree with every component. A component is cloned as a new instance (its field initializers run)
    // with its serialized fields (public or [SerializeField], of a type Unity serializes) copied; references into the cloned tree are
    // pointed at the clones, also inside arrays and lists; [Serializable] plain classes are deep-copied, as Unity's serializer does.
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned here; Unity's Instantiate also copies
            // other Objects, such as a ScriptableObject.
            if (src == null) throw new ArgumentException("Instantiate: cannot clone a " + original.GetType().Name);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = CloneTree(src, null, map);
                clone.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (!worldPositionStays || position != null) clone.transform.SetParent(parent, false);
                else { clone.transform.localPosition = src.transform.position; clone.transform.SetParent(parent, true); }
                if (position != null) clone.transform.position = position.Value;
                if (rotation != null) clone.transform.rotation = rotation.Value;
            });
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, activeSelfField = src.activeSelfField };
            map[src] = g;
            map[src.transform] = g.transform;
            g.rect.CopyFrom(src.rect);
            if (parent != null) { g.rect.parentT = parent.rect; parent.rect.children.Add(g.rect); }
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledField = b.enabledField;
                map[c] = n;
                Engine.Attach(n, g);
            }
            foreach (var child in src.rect.children.ToArray())
                if (!child.go.destroyed) CloneTree(child.go, g, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize, from the type down to (not into) the engine's base classes.
        static FieldInfo[] Serialized(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (IsList(t)) return Element(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
        static bool Element(Type e) => !e.IsArray && !IsList(e) && Serializable(e);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return v is Object o && map.TryGetValue(o, out var m) ? m : v;
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t == typeof(string)) return v ?? "";
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
                return v is Events.UnityEventBase e ? e.CloneFor(map) : Activator.CreateInstance(t, true);
            if (t.IsArray)
            {
                var e = t.GetElementType();
                var a = v as Array;
                var n = Array.CreateInstance(e, a?.Length ?? 0);
                for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), e, map, depth), i);
                return n;
            }
            if (IsList(t))
            {
                var e = t.GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(t);
                if (v is IList l) foreach (var item in l) n.Add(Copy(item, e, map, depth));
                return n;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v; // the engine's plain structs
            if (depth > 7) return t.IsValueType ? Activator.CreateInstance(t) : null;
            // A [Serializable] plain class or struct: a new instance with its serialized fields copied (Unity never keeps it null).
            object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            if (v != null)
                foreach (var f in Serialized(t)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return copy;
        }
    }
}
