// Stands in for the old UnityEngine.Profiler (the scripts use that one): heap size from the .NET GC.
namespace UnityEngine
{
    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)System.GC.GetTotalMemory(false); } }
    }
}
