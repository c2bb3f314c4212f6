// Stand-in for Unity's MonoBehaviour: coroutines, Invoke by name, and print; the frame loop (EngineLoop) calls Start/Update/LateUpdate.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Its coroutine and Invoke methods forward to the Coroutines and Invokes registries for this
    /// behaviour. Leaving the active hierarchy stops its coroutines, and destruction also cancels
    /// its pending invokes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null, false); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.InvokeForEnumerator(this, methodName, value);
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Coroutines.Start(this, routine, methodName, false);
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, co => co.m_MethodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, co => co.m_Routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, co => co == routine); }
        public void StopAllCoroutines() { Coroutines.Stop(this, co => true); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }

        internal override void OnBecameInactive()
        {
            base.OnBecameInactive();
            StopAllCoroutines();
        }
        internal override void DestroyComponent()
        {
            base.DestroyComponent();
            StopAllCoroutines();
            Invokes.Cancel(this, null);
        }
    }
}
