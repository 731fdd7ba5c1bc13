// Stand-in for Unity's engine: Object (identity, fake-null, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed, doomed, dying;

        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// Equals compares references only; Unity's Equals follows the == rules, so a destroyed
        /// object equals null there but not here.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj, true);
        /// <summary>
        /// allowDestroyingAssets is ignored here and true is always passed on; Unity refuses to
        /// destroy an asset when it is false.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Host.DestroyNow(obj, true);

        public static Object Instantiate(Object original) => Clone(original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var o = Clone(original);
            var t = o is GameObject g ? g.transform : o is Component c ? c.transform : null;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        internal virtual void OnCloned() { }

        static Object Clone(Object original)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go);
            if (original is Component comp)
            {
                var root = CloneTree(comp.gameObject);
                return root.Components[comp.gameObject.Components.IndexOf(comp)];
            }
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            copy.OnCloned();
            return copy;
        }

        // Deep copy of a hierarchy: components memberwise, references inside the copy re-pointed.
        static GameObject CloneTree(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            GameObject Copy(GameObject s, Transform parent)
            {
                var d = new GameObject(s.name, s.activeSelfFlag);
                map[s] = d; map[s.transform] = d.transform;
                var dt = d.transform; var st = s.transform;
                dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
                if (parent != null) { dt._parent = parent; parent.children.Add(dt); }
                foreach (var c in s.Components)
                {
                    if (c is Transform || c.destroyed) continue;
                    var k = (Component)c.MemberwiseClone();
                    k.go = d; k.awoken = k.started = false; k.doomed = false;
                    k.OnCloned();
                    d.Components.Add(k); Host.comps.Add(k);
                    map[c] = k; made.Add(k);
                }
                foreach (var ch in st.children.ToArray()) Copy(ch.gameObject, dt);
                return d;
            }
            var root = Copy(src, null);
            root.name = src.name + "(Clone)";
            foreach (var k in made) Repoint(k, map);
            Host.AfterCreate(root);
            return root;
        }

        static void Repoint(Component k, Dictionary<Object, Object> map)
        {
            var asm = typeof(Object).Assembly;
            for (var t = k.GetType(); t != null && t.Assembly != asm; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(k);
                    if (v == null) continue;
                    if (v is Delegate) f.SetValue(k, null);
                    else if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(k, n); }
                    else if (v is Array a)
                    {
                        var c = (Array)a.Clone();
                        for (int i = 0; i < c.Length; i++)
                            if (c.GetValue(i) is Object e && map.TryGetValue(e, out var n)) c.SetValue(n, i);
                        f.SetValue(k, c);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var c = (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < c.Count; i++)
                            if (c[i] is Object e && map.TryGetValue(e, out var n)) c[i] = n;
                        f.SetValue(k, c);
                    }
                }
        }
    }
}
