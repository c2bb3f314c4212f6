// Stand-ins for Unity's Profiler (memory figures from the .NET runtime) and GUIUtility (no GUI, so no effect).
using System;

namespace UnityEngine
{
    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
        public static uint GetMonoHeapSize() { return (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes); }
        public static uint GetMonoUsedSize() { return usedHeapSize; }
        public static uint GetTotalAllocatedMemory() { return usedHeapSize; }
        public static uint GetTotalReservedMemory() { return GetMonoHeapSize(); }
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        /// <summary>
        /// A plain string kept in memory, unlike Unity, which reads and writes the system
        /// clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
        public static Vector2 GUIToScreenPoint(Vector2 p) { return p; }
    }
}
