// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, lookup by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, asset;
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        // An asset (a loaded prefab) is not in the scene: no messages, not found, never active in hierarchy.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            tr = (Transform)Create(typeof(Transform));
            if (!asset) Host.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws for a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy
        {
            get { return self && !asset && !destroyed && (tr.p == null || tr.p.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Refresh();
        }

        // Brings every behaviour below this object in line with its active state (Awake, OnEnable, OnDisable).
        internal void Refresh()
        {
            if (asset || destroyed) return;
            bool act = activeInHierarchy;
            foreach (var c in components.ToArray()) (c as MonoBehaviour)?.Sync(act);
            foreach (var k in tr.kids.ToArray()) k.go.Refresh();
        }

        // Makes a component without running any message.
        internal Component Create(Type type)
        {
            var c = (Component)FormatterServices.GetUninitializedObject(type);
            c.go = this;
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { ctor.Invoke(c, null); } catch (TargetInvocationException e) { throw e.InnerException; }
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
            var c = Create(type);
            if (!asset && c is MonoBehaviour mb) mb.Sync(activeInHierarchy);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            // This stub also searches inactive parents, while Unity's GetComponentInParent skips
            // inactive objects by default.
            for (var t = tr; t != null; t = t.p)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.OfType<T>());
            foreach (var k in tr.kids) k.go.Collect(list, includeInactive);
        }

        // Calls the named method on every script of this object (a parameter is passed where the method takes one).
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) mb.Send(methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Host.objects.ToArray())
                {
                    if (root.tr.p != null || root.name != parts[0] || !root.activeInHierarchy) continue;
                    var t = parts.Length > 1 ? root.tr.Find(parts[1]) : root.tr;
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// An undefined tag just gives null here, unlike Unity, which throws for a tag it does not
        /// know.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            var all = new List<GameObject>();
            Gather(all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray()) (c as MonoBehaviour)?.Sync(false);
            foreach (var g in all)
                foreach (var c in g.components.ToArray()) (c as MonoBehaviour)?.Teardown();
            tr.Attach(null);
            foreach (var g in all)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                Host.objects.Remove(g);
            }
        }
        void Gather(List<GameObject> all)
        {
            if (destroyed) return;
            all.Add(this);
            foreach (var k in tr.kids.ToArray()) k.go.Gather(all);
        }
    }
}
