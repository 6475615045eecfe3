// Stands in for the Unity engine's memory profiler (UnityEngine.Profiling.Profiler), reporting the runtime's own memory figures.
using System;
using System.Diagnostics;

namespace UnityEngine.Profiling
{
	/// <summary>
	/// Reports .NET GC and process working-set byte counts, capped to the uint range, as profiler
	/// figures.
	/// </summary>
	public sealed class Profiler
	{
		private static uint Clamp(long bytes)
		{
			return (uint)Math.Max(0L, Math.Min(uint.MaxValue, bytes));
		}

		public static uint usedHeapSize
		{
			get { return Clamp(GC.GetTotalMemory(false)); }
		}

		public static uint GetMonoHeapSize()
		{
			return Clamp(GC.GetGCMemoryInfo().HeapSizeBytes);
		}

		public static uint GetMonoUsedSize()
		{
			return Clamp(GC.GetTotalMemory(false));
		}

		public static uint GetTotalAllocatedMemory()
		{
			return Clamp(GC.GetTotalAllocatedBytes());
		}

		public static uint GetTotalReservedMemory()
		{
			return Clamp(Process.GetCurrentProcess().WorkingSet64);
		}

		public static uint GetTotalUnusedReservedMemory()
		{
			return Clamp(Process.GetCurrentProcess().WorkingSet64 - GC.GetTotalMemory(false));
		}
	}
}
