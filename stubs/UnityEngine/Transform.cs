// Stand-in for the Unity engine (UnityEngine.Transform): parent and ordered children, local and world
// position, rotation and scale; Euler angles read back in [0, 360).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;
        internal Vector3 euler;

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; euler = Norm(value.eulerAngles); } }
        public Vector3 localEulerAngles { get { return euler; } set { euler = Norm(value); lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return p == null ? lp : p.TransformPoint(lp); }
            set { lp = p == null ? value : p.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return p == null ? lr : p.rotation * lr; }
            set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return Norm(rotation.eulerAngles); } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This multiplies local scales down the chain and ignores rotation. Unity derives
        /// lossyScale from the world matrix, so the two differ under rotated parents with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }

        public Vector3 TransformPoint(Vector3 v)
        {
            v = lp + lr * Vector3.Scale(ls, v);
            return p == null ? v : p.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            if (p != null) v = p.InverseTransformPoint(v);
            v = Quaternion.Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static float Norm(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 360f ? 0f : a + 0f; }
        static Vector3 Norm(Vector3 v) { return new Vector3(Norm(v.x), Norm(v.y), Norm(v.z)); }

        public Transform parent { get { return p; } set { SetParent(value, true); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent != null && parent.destroyed) parent = null;
            for (var t = parent; t != null; t = t.p)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            go.Refresh();
        }
        // Moves this transform under parent (last child) without touching local values or messages.
        internal void Attach(Transform parent)
        {
            p?.kids.Remove(this);
            p = parent;
            parent?.kids.Add(this);
        }

        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.kids.Find(k => k.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Any root gives 0 here, and SetSiblingIndex leaves roots in place. Unity orders root
        /// transforms within their scene.
        /// </summary>
        public int GetSiblingIndex() { return p == null ? 0 : p.kids.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (p == null) return;
            p.kids.Remove(this);
            p.kids.Insert(Mathf.Clamp(index, 0, p.kids.Count), this);
        }
    }
}
