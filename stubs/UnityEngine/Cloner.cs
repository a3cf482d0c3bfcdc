// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Instantiate: copies an object tree with its components and their serialized field values; references
    // to objects inside the copied tree point to the copies.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? pose)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other Objects, such as ScriptableObjects and
            // materials; in this stub any Object that is neither a GameObject nor a Component
            // throws instead.
            if (src == null) throw new ArgumentException("Only game objects and their components are copied here.");

            var map = new Dictionary<Object, Object>();
            bool building = Engine.s_Building;
            Engine.s_Building = true;
            GameObject root;
            try
            {
                root = CloneTree(src, map);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                root.name = src.name + "(Clone)";
                Transform t = root.transform, st = src.transform;
                t.SetParent(parent, false);
                if (pose.HasValue) { t.position = pose.Value.pos; t.rotation = pose.Value.rot; }
                else if (parent == null || worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            }
            finally { Engine.s_Building = building; }
            if (!building) Engine.ActivateTree(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { layer = src.layer, m_Tag = src.m_Tag, hideFlags = src.hideFlags };
            go.m_Active = src.m_Active;
            if (src.transform is RectTransform) Transform.Upgrade(go);
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform srt) CopyFields(srt, t, map);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                copy.Added();
                map[c] = copy;
            }
            foreach (Transform ch in st.m_Children)
            {
                GameObject cg = CloneTree(ch.m_GameObject, map);
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return go;
        }

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        // Copies the fields Unity would serialize: public, not static/readonly/[NonSerialized], of a serializable type.
        // The engine's own components keep all their state.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = EngineType(t) && t != typeof(Transform);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t == typeof(Behaviour) && f.Name != "m_Enabled") continue;
                    // In this stub a private field marked [SerializeField] is skipped and keeps
                    // the value its constructor gave it, unlike Unity, which serializes and copies
                    // such fields.
                    if (!all && (!f.IsPublic || !Serializable(f.FieldType))) continue;
                    object v = f.GetValue(from);
                    f.SetValue(to, v == null && !all ? Empty(f.FieldType) : CopyValue(v, map, depth, all));
                }
            }
        }

        // Unity's serializer never leaves a saved list or array null: it comes back empty.
        static object Empty(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            // A null field of a [Serializable] class type stays null in this stub, while Unity's
            // serializer fills such a field with a new instance.
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) : null;
        }

        // A component read from a prefab file: its saved lists and arrays are empty, not null.
        internal static void FillSaved(Component c)
        {
            for (Type t = c.GetType(); t != null && !EngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (f.IsPublic && !f.IsInitOnly && f.GetValue(c) == null && Serializable(f.FieldType))
                        f.SetValue(c, Empty(f.FieldType));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && EngineType(t)) return true;
            return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool all)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth, all), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CopyValue(e, map, depth, all));
                    return list;
            }
            Type t = v.GetType();
            if (t.IsValueType || all || depth >= 10 || typeof(Delegate).IsAssignableFrom(t)) return v;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
