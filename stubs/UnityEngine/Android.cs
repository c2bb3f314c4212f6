// Stand-ins for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, jvalue): no Java here; calls do nothing and answer default values.
using System;
#pragma warning disable CS8981 // jvalue is Unity's own lower-case name

namespace UnityEngine
{
    public struct jvalue { public bool z; public byte b; public char c; public short s; public int i; public long j; public float f; public double d; public IntPtr l; }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        internal AndroidJavaObject() { }
        public string ClassName { get; protected set; }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { ClassName = className; }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return false; }
        public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0; }
        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return null; }
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { }
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
    }

    public static class AndroidJNIHelper
    {
        public static bool debug { get; set; }
        /// <summary>
        /// Each slot stays a default jvalue in this stub, where Unity fills one slot per argument
        /// from that argument's value.
        /// </summary>
        public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args?.Length ?? 0]; }
        public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs) { }
    }
}
