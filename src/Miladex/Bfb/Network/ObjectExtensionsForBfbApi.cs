/*
 * Extension helpers for the API models. AfterSetupIfRequired walks a parsed object graph and calls
 * AfterSetup on anything implementing IDataAfterSetup. AsBfbJsonizable converts values into the
 * form passed to JsonHelper when building request parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Miladex.Bfb.Network {
    static class ObjectExtensionsForBfbApi {
        /// <summary>
        /// Branch order matters. An object implementing IDataAfterSetup gets only AfterSetup and is
        /// not walked further. A dictionary has only its values visited, never its keys. Null
        /// matches no branch, nor do ints or other boxed scalars. A string matches the IEnumerable
        /// branch, so it is logged and its characters visited, without effect.
        /// </summary>
        internal static void AfterSetupIfRequired(this object o) {
            if (o is IDataAfterSetup) {
                UnityEngine.Debug.Log("AfterSetupIfRequired: data = " + o.GetType());
                IDataAfterSetup data = (IDataAfterSetup)o;
                data.AfterSetup();
            }
            else if (o is IDictionary) {
                UnityEngine.Debug.Log("AfterSetupIfRequired: dict = " + o.GetType());
                IDictionary dict = (IDictionary)o;
                foreach (var v in dict.Values) {
                    AfterSetupIfRequired(v);
                }
            }
            else if (o is IEnumerable) {
                UnityEngine.Debug.Log("AfterSetupIfRequired: enumerable = " + o.GetType());
                IEnumerable ie = (IEnumerable)o;
                foreach (var v in ie) {
                    AfterSetupIfRequired(v);
                }
            }
        }

        // JsonHelper の引き渡しで使用する場合は !!! must call AsBfbJsonizable() !!!
        internal static object AsBfbJsonizable(this object o) {
            // Lists are rebuilt as List<object> with each element converted recursively, so nested
            // lists become nested List<object>. Enums become their int value. Anything else goes
            // through ObjectToJson; if that throws, the object is returned unchanged.
            if (o is IList)
            {
                var list = new List<object>();
                foreach (var v in (IList)o)
                {
                    list.Add(v.AsBfbJsonizable());
                }
                return list;
            }
            else if (o is Enum)
            {
                return (int)o;
            }

            try
            {
                var jsitem = JsonHelper.ObjectToJson(o);
                return jsitem;
            }
            catch (Exception)
            {
                // そのまま返しておいて JsonHelper.ObjectToJson() に任せる
                return o;
            }
        }
    }
}
