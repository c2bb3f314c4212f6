// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, CustomYieldInstruction, and the scheduler the frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's coroutines. A started routine runs to its first yield at once, and Advance
    /// records what it yielded, in which frame, and when a WaitForSeconds wakes. On later passes,
    /// Ready checks that record against Time, and a yielded IEnumerator runs as a child routine
    /// that its parent waits on.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Nothing in Ready handles this type, so the default case resumes it in the next frame's
    /// ordinary coroutine pass, while Unity resumes it right after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Wait;          // what the last yield returned
        internal int m_YieldFrame;       // frame of the last yield
        internal float m_WakeTime;       // for WaitForSeconds
        internal Coroutine m_Child;      // nested IEnumerator run in place
        internal Coroutine m_Parent;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_List = new List<Coroutine>();
        internal static int Count { get { return s_List.Count(c => !c.m_Done); } }
        internal static void Clear() { foreach (Coroutine c in s_List) c.m_Done = true; s_List.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName, bool nested)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            if (owner == null || owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            s_List.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_List.ToArray())
                if ((object)co.m_Owner == owner && co.m_Parent == null && which(co)) Kill(co);
        }
        static void Kill(Coroutine co)
        {
            co.m_Done = true;
            s_List.Remove(co);
            if (co.m_Child != null && co.m_Child.m_Parent == co) Kill(co.m_Child);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            co.m_Child = null;
            bool moved;
            try { moved = co.m_Routine.MoveNext(); }
            catch (Exception e) { EngineLoop.ReportException(e, co.m_Owner); moved = false; }
            if (co.m_Done) return;
            if (!moved) { Finish(co); return; }
            object y = co.m_Routine.Current;
            co.m_Wait = y;
            co.m_YieldFrame = Time.frameCount;
            if (y is WaitForSeconds w) co.m_WakeTime = Time.time + w.m_Seconds;
            else if (y is IEnumerator e && !(y is CustomYieldInstruction))
            {
                Coroutine child = new Coroutine { m_Owner = co.m_Owner, m_Routine = e, m_Parent = co };
                co.m_Child = child;
                s_List.Add(child);
                Advance(child);
            }
            else if (y is Coroutine c) co.m_Child = c;
        }
        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_List.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.m_Wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount <= co.m_YieldFrame) return false;
            switch (y)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.m_WakeTime;
                case Coroutine _: return co.m_Child == null || co.m_Child.m_Done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case IEnumerator _: return co.m_Child == null || co.m_Child.m_Done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in s_List.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner == null || co.m_Owner.m_Destroyed) { Kill(co); continue; }
                if (co.m_Child != null && !co.m_Child.m_Done && co.m_Child.m_Parent == co) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static bool AnyWaitingOnNetwork() { return s_List.Any(c => !c.m_Done && (c.m_Wait is WWW w && !w.m_Finished)); }
    }
}
