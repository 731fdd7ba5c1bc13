// The start, the host's part: the reflective routine that leaves a built object the way Unity's
// serializer and a scene would. A public or [SerializeField] field of a component or GameObject type
// that is still null gets a child object named after the field carrying that component (a field
// whose type is a component already on the object or above it points at that one); strings become
// "", lists and arrays empty unless the scene builder gives a length; [Serializable] data gets an
// instance. Everything runs while Host holds Awake back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static class Wiring
    {
        /// <summary>Lengths of lists/arrays a job needs ("Class.field" -> length); the rest stay empty.</summary>
        public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();
        /// <summary>Components a field's object must carry besides the field's own type ("Class.field").</summary>
        public static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>();
        /// <summary>Fields the scenes leave empty ("Class.field"), where the code checks for null.</summary>
        public static readonly HashSet<string> Empty = new HashSet<string>();
        /// <summary>Components a class needs on its own object (it looks them up with GetComponent).</summary>
        public static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>();
        /// <summary>Called before and after a component's fields are filled (the hand-made touches).</summary>
        public static Action<Component> BeforeWire, AfterWire;
        /// <summary>Atlas given to every UISprite still without one.</summary>
        public static UIAtlas Atlas;

        const int MaxDepth = 14;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static GameObject Child(GameObject parent, string name)
        {
            Transform t = parent.transform.Find(name);
            if (t != null) return t.gameObject;
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

        /// <summary>Adds a component (once) with the ones it requires, as Unity's AddComponent does.</summary>
        public static Component Add(GameObject go, Type type)
        {
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type == typeof(Renderer)) type = typeof(MeshRenderer);
            Component c = go.GetComponent(type);
            if (c != null) return c;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null) Add(go, t);
            Type[] more;
            if (Companions.TryGetValue(type, out more)) foreach (Type t in more) Add(go, t);
            c = go.GetComponent(type) ?? go.AddComponent(type);
            return c;
        }

        /// <summary>Wires every component of go and of its children, depth first.</summary>
        public static void WireTree(GameObject go) { WireTree(go, 0); }

        static void WireTree(GameObject go, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (Component c in go.GetComponents<Component>()) Wire(c, depth);
            List<GameObject> kids = new List<GameObject>();
            foreach (Transform t in go.transform) kids.Add(t.gameObject);
            foreach (GameObject k in kids) WireTree(k, depth + 1);
        }

        static readonly HashSet<Component> wired = new HashSet<Component>();

        static void Wire(Component c, int depth)
        {
            if (c == null || !wired.Add(c)) return;
            if (c is UISprite && ((UISprite)c).atlas == null && Atlas != null) ((UISprite)c).atlas = Atlas;
            if (BeforeWire != null) BeforeWire(c);
            for (Type t = c.GetType(); t != null && Project(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Inst))
                    if (Serialized(f)) Fill(c, c.gameObject, f, t.Name + "." + f.Name, depth);
            if (AfterWire != null) AfterWire(c);
        }

        /// <summary>Project classes only: the engine and the plug-in stand-ins keep their own fields.</summary>
        static bool Project(Type t)
        {
            if (t.Assembly == typeof(GameObject).Assembly || t.Assembly != typeof(SceneManager).Assembly) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("Holoville")) return false;
            if (t == typeof(UISpriteAnimationCustom) || t == typeof(HSPUnityPluginController)) return true;
            return !(t.Name.StartsWith("UI") || t.Name.StartsWith("tk2d") || t.Name.StartsWith("HSP"));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool IsData(Type t)
        {
            return t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly == typeof(SceneManager).Assembly && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static void Fill(object owner, GameObject at, FieldInfo f, string key, int depth)
        {
            Type ft = f.FieldType;
            object v = f.GetValue(owner);
            bool hidden = f.IsDefined(typeof(HideInInspector), true);
            if (ft == typeof(string)) { if (v == null) f.SetValue(owner, ""); return; }
            if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (v != null && ((ICollection)v).Count > 0) return;
                Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                int n;
                Lengths.TryGetValue(key, out n);
                if (!ft.IsArray && v == null) { v = Activator.CreateInstance(ft); f.SetValue(owner, v); }
                if (ft.IsArray && (v == null || n > 0)) { v = Array.CreateInstance(et, n); f.SetValue(owner, v); }
                for (int i = 0; i < n; i++)
                {
                    object e = Element(at, f.Name + i, et, key, depth);
                    if (ft.IsArray) ((Array)v).SetValue(e, i); else ((IList)v).Add(e);
                }
                return;
            }
            if (hidden || Empty.Contains(key)) return;
            if (IsData(ft))
            {
                if (v == null) { v = Activator.CreateInstance(ft); f.SetValue(owner, v); }
                WireData(v, at, f.Name, depth);
                return;
            }
            if (v != null && !(v is UnityEngine.Object && (UnityEngine.Object)v == null)) return;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Transform))
                    for (Transform p = at.transform; p != null; p = p.parent)
                    {
                        Component up = p.GetComponent(ft);
                        if (up != null) { f.SetValue(owner, up); return; }
                    }
                if (depth >= MaxDepth) return;
                f.SetValue(owner, Element(at, f.Name, ft, key, depth));
                return;
            }
            if (ft == typeof(Material)) f.SetValue(owner, Art.Material());
            else if (typeof(Texture).IsAssignableFrom(ft)) f.SetValue(owner, Art.Texture());
            else if (ft == typeof(AnimationClip)) f.SetValue(owner, Art.Clip(f.Name, 1f));
        }

        /// <summary>One object for a field or an element: a child named after it, wired in turn.</summary>
        static object Element(GameObject at, string name, Type t, string key, int depth)
        {
            if (IsData(t))
            {
                object d = Activator.CreateInstance(t);
                WireData(d, at, name, depth);
                return d;
            }
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return null;
            GameObject go = Child(at, name);
            Type[] more;
            if (Extras.TryGetValue(key, out more)) foreach (Type m in more) Add(go, m);
            string low = name.ToLowerInvariant();
            if (low.Contains("button") || t == typeof(UICheckbox)) Add(go, typeof(BoxCollider));
            Component c = null;
            if (t == typeof(Transform)) c = go.transform;
            else if (t != typeof(GameObject) && !t.IsAbstract) c = Add(go, t);
            // Blank placeholder art: a sprite still without an image shows one named after its field.
            foreach (UISprite sprite in go.GetComponents<UISprite>())
                if (sprite.spriteName == "") sprite.spriteName = name.TrimEnd("0123456789".ToCharArray());
            WireTree(go, depth + 1);
            return t == typeof(GameObject) ? (object)go : c;
        }

        /// <summary>[Serializable] data: its object fields become children of a holder named after the field.</summary>
        static void WireData(object d, GameObject at, string name, int depth)
        {
            if (depth > MaxDepth) return;
            GameObject holder = null;
            foreach (FieldInfo f in d.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!Serialized(f)) continue;
                Type ft = f.FieldType;
                bool obj = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) || ft.IsArray || ft.IsGenericType || IsData(ft);
                if (obj && holder == null) holder = Child(at, name);
                Fill(d, obj ? holder : at, f, d.GetType().Name + "." + f.Name, depth + 1);
            }
        }

        public static void Reset() { wired.Clear(); }
    }
}
