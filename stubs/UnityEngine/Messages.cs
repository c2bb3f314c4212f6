// Stand-in for Unity's by-name calls: life cycle hooks, SendMessage and Invoke reach methods of any visibility, inherited ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Calls methods by name. Find looks them up and caches the result per type and name under a
    /// lock. Pick chooses an overload for the argument, Args fits the argument to that overload's
    /// parameter, and Call invokes it. When a MonoBehaviour that is not destroyed returns an
    /// IEnumerator, Call starts it as a coroutine, and it reports exceptions through
    /// EngineLoop.ReportException instead of throwing. Invokes keeps a list of timed calls that Run
    /// fires once Time.time reaches each entry's time. A repeating entry moves its time on by its
    /// rate and fires at most 100 times in one Run.
    /// </summary>
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        // Methods of that name, most derived first; a base method hidden by a derived one of the same parameters is left out.
        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                            && !list.Any(o => o.GetParameters().Select(p => p.ParameterType).SequenceEqual(m.GetParameters().Select(p => p.ParameterType))))
                            list.Add(m);
                found = list.ToArray();
                s_Cache[(type, name)] = found;
                return found;
            }
        }

        static MethodInfo Pick(MethodInfo[] methods, bool hasValue, object value)
        {
            if (hasValue)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            }
            return methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods.FirstOrDefault();
        }

        static object[] Args(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type pt = ps[0].ParameterType;
            if (value == null && pt.IsValueType) return new object[] { Activator.CreateInstance(pt) };
            if (value != null && !pt.IsInstanceOfType(value))
            {
                try { value = Convert.ChangeType(value, pt); }
                catch (Exception) { value = pt.IsValueType ? Activator.CreateInstance(pt) : null; }
            }
            return new object[] { value };
        }

        internal static object Call(Component target, MethodInfo m, object value)
        {
            try
            {
                object r = m.Invoke(target, Args(m, value));
                if (r is IEnumerator e && target is MonoBehaviour mb && !mb.m_Destroyed) Coroutines.Start(mb, e, m.Name, false);
                return r;
            }
            catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e, target); }
            catch (Exception e) { EngineLoop.ReportException(e, target); }
            return null;
        }

        // A zero-argument life cycle hook (Awake, Start, OnEnable, OnDestroy ...); Start may be a coroutine.
        internal static void CallHook(Component target, string name)
        {
            MethodInfo m = Find(target.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m != null) Call(target, m, null);
        }
        internal static void CallHook(Component target, string name, object arg)
        {
            MethodInfo[] ms = Find(target.GetType(), name);
            if (ms.Length > 0) Call(target, Pick(ms, true, arg), arg);
        }

        // SendMessage: every script on an active object that has the method gets it.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo[] ms = Find(c.GetType(), name);
                if (ms.Length == 0) continue;
                any = true;
                Call(c, Pick(ms, value != null, value), value);
            }
            return any;
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour target, string name, object value)
        {
            MethodInfo[] ms = Find(target.GetType(), name).Where(m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType)).ToArray();
            if (ms.Length == 0) return null;
            MethodInfo pick = Pick(ms, value != null, value);
            try { return (IEnumerator)pick.Invoke(target, Args(pick, value)); }
            catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e, target); return null; }
        }
    }

    // Invoke / InvokeRepeating: calls by name at a time on the game clock (Time.time).
    internal static class Invokes
    {
        internal class Entry { public MonoBehaviour target; public string method; public float time; public float rate; }
        static readonly List<Entry> s_List = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float delay, float rate)
        {
            s_List.Add(new Entry { target = target, method = method, time = Time.time + Math.Max(0f, delay), rate = rate });
        }
        internal static void Cancel(MonoBehaviour target, string method) { s_List.RemoveAll(e => (object)e.target == target && (method == null || e.method == method)); }
        internal static bool IsInvoking(MonoBehaviour target, string method) { return s_List.Any(e => (object)e.target == target && (method == null || e.method == method)); }
        internal static void Clear() { s_List.Clear(); }

        internal static void Run()
        {
            foreach (Entry e in s_List.ToArray())
            {
                if (!s_List.Contains(e)) continue;
                if (e.target.m_Destroyed) { s_List.Remove(e); continue; }
                int guard = 0;
                while (e.time <= Time.time && guard++ < 100)
                {
                    if (e.rate > 0f) e.time += e.rate; else s_List.Remove(e);
                    MethodInfo m = Messages.Find(e.target.GetType(), e.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called."); s_List.Remove(e); break; }
                    Messages.Call(e.target, m, null);
                    if (e.rate <= 0f || !s_List.Contains(e) || e.target.m_Destroyed) break;
                }
            }
        }
    }
}
