// Stand-in for the Unity engine (UnityEngine.Object, Component, Behaviour): identity, Unity's ==
// (a destroyed object equals null), Destroy/DestroyImmediate and Instantiate (a copy of the hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Runs when the object is really destroyed (end of frame, DestroyImmediate, reset).
        internal virtual void DestroyNow() { destroyed = true; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj != null) Host.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj != null) obj.DestroyNow(); }
        /// <summary>
        /// Does nothing in this stub; Unity keeps the target alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // This is a shallow copy, so array, list and other reference fields of the clone
                // share the original's objects. Unity gives the clone its own copies of serialized
                // arrays, lists and serializable classes.
                var copy = (T)original.MemberwiseClone();
                copy.id = ++lastId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo.transform, map).gameObject;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            clone.name = srcGo.name + "(Clone)";
            if (parent != null) clone.transform.Attach(parent);
            else if (srcGo.transform.parent != null)
            {
                var s = srcGo.transform;
                clone.transform.localPosition = s.position; clone.transform.rotation = s.rotation; clone.transform.localScale = s.lossyScale;
            }
            clone.Refresh();
            return (T)map[original];
        }

        static Transform CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            var sg = src.gameObject;
            var go = new GameObject(sg.name) { tag = sg.tag, layer = sg.layer };
            go.self = sg.self;
            var t = go.transform;
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            t.euler = src.euler;
            map[sg] = go; map[src] = t;
            foreach (var c in sg.components)
                if (!(c is Transform)) map[c] = go.Create(c.GetType());
            foreach (var kid in src.kids) CloneTree(kid, map).Attach(t);
            return t;
        }

        // Fields of the component's own classes are copied: values, strings, engine objects (those inside the
        // copied hierarchy point to the copies), and arrays/lists of those. [NonSerialized] fields, delegates
        // and other objects keep what the new component's initialisers gave them.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
            for (var type = src.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied here even without [SerializeField], while Unity
                    // copies only public and [SerializeField] fields. Unity also copies the fields
                    // of [Serializable] classes, which here stay at their initial values.
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    object v = f.GetValue(src);
                    if (Copyable(f.FieldType)) f.SetValue(dst, Remap(v, map));
                    else if (v is Array a && f.FieldType.IsArray && Copyable(f.FieldType.GetElementType()))
                    {
                        var na = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                        f.SetValue(dst, na);
                    }
                    else if (v is IList l && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        && Copyable(f.FieldType.GetGenericArguments()[0]))
                    {
                        var nl = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var e in l) nl.Add(Remap(e, map));
                        f.SetValue(dst, nl);
                    }
                }
        }

        static bool Copyable(Type t) { return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t); }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && map.TryGetValue(o, out var copy) ? copy : v;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { if (!go.destroyed) Debug.LogError("Destroying the Transform component is not allowed."); return; }
            (this as MonoBehaviour)?.Teardown();
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool on = true;
        public bool enabled
        {
            get { return on; }
            set { if (on == value) return; on = value; (this as MonoBehaviour)?.Sync(go != null && go.activeInHierarchy); }
        }
    }
}
