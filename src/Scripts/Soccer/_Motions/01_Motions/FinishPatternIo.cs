/*
 * Nested enumerator that starts the RtoC_Cross coroutine on its first MoveNext and forwards each
 * step, copying the current value into bzm. Once the coroutine ends, or on Dispose, it sets bzl to
 * -1; Reset throws, so it cannot be restarted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class FinishPattern : MonoBehaviour
{
    // サイド平行クロス（右→中）のコルーチン。RtoC_Cross を進める
    private sealed partial class io
    {
        private IEnumerator body;

        public bool MoveNext()
        {
            if (body == null)
            {
                body = bzn.RtoC_Cross();
            }
            if (body.MoveNext())
            {
                bzm = body.Current;
                return true;
            }
            bzl = -1;
            return false;
        }

        [DebuggerHidden]
        public void Dispose()
        {
            bzl = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
