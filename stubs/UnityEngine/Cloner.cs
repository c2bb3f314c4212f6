// Instantiate's copying: a GameObject with its children and components, the serialized fields (public or [SerializeField])
// copied, references into the copied hierarchy pointed at the copies; assets are copied member by member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_All = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> s_Bases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };

        // Fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized]; inherited ones too.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Serialized)
            {
                if (s_Serialized.TryGetValue(type, out FieldInfo[] fs)) return fs;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !s_Bases.Contains(t); t = t.BaseType)
                    list.AddRange(t.GetFields(Flags).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                return s_Serialized[type] = list.ToArray();
            }
        }
        static FieldInfo[] AllFields(Type type)
        {
            lock (s_All)
            {
                if (s_All.TryGetValue(type, out FieldInfo[] fs)) return fs;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !s_Bases.Contains(t); t = t.BaseType) list.AddRange(t.GetFields(Flags).Where(f => !f.IsLiteral));
                return s_All[type] = list.ToArray();
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return CloneGameObject(go, parent, null);
            if (original is Component c)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                CloneGameObject(c.gameObject, parent, map);
                return map[c];
            }
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneGameObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            int savedMode = EngineLoop.s_AssetMode;
            EngineLoop.s_AssetMode = 0;
            GameObject root;
            try
            {
                root = Shell(src, null, map);
                root.m_ActiveSelf = false;
                root.name = src.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> kv in map.ToArray())
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
            }
            finally { EngineLoop.s_AssetMode = savedMode; }
            if (src.m_ActiveSelf) root.SetActive(true);
            return root;
        }

        static GameObject Shell(GameObject src, GameObject parentCopy, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parentCopy != null) { dst.transform.SetParent(parentCopy.transform, false); dst.m_ActiveSelf = src.m_ActiveSelf; }
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component d = dst.AddComponentInternal(c.GetType());
                if (c is Behaviour b) ((Behaviour)d).m_Enabled = b.m_Enabled;
                map[c] = d;
            }
            foreach (Transform child in src.transform.ChildrenSnapshot()) Shell(child.gameObject, dst, map);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in engineType ? AllFields(src.GetType()) : SerializedFields(src.GetType()))
            {
                if (f.IsInitOnly) continue;
                object v = f.GetValue(src);
                if (!engineType && IsUnserializable(f.FieldType)) continue;
                f.SetValue(dst, CopyValue(v, map, 0, engineType));
            }
        }

        static bool IsUnserializable(Type t)
        {
            // Unity does not serialize multidimensional arrays: the copy keeps what its own initializer made.
            if (t.IsArray && t.GetArrayRank() > 1) return true;
            // Every struct passes as serializable here; Unity serializes a custom struct only when
            // it carries [Serializable], besides its own built-in types such as Vector3, so in
            // Unity other struct fields keep the clone's initializer value.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsArray) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            // Dictionary and other framework types marked [Serializable] pass this test and get
            // copied, while Unity does not serialize dictionaries and leaves the clone's own
            // value.
            return !t.IsDefined(typeof(SerializableAttribute), false) || t.IsInterface || t.IsAbstract;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool shallow)
        {
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || shallow && !(v is Array)) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1, shallow), i);
                return copy;
            }
            if (depth > 8) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1, shallow));
                return list;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in AllFields(t))
                if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(obj, CopyValue(f.GetValue(v), map, depth + 1, shallow));
            return obj;
        }
    }
}
