// Stands in for Unity's device queries (SystemInfo, Profiler, Security): values from this machine where .NET
// has them, else plain ones.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>The device: this machine, no graphics device.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// A string here, whereas Unity's deviceType is the DeviceType enum.
		/// </summary>
		public static string deviceType { get { return "Desktop"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Gives the process architecture name, such as X64, whereas Unity gives the processor's
		/// model name.
		/// </summary>
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		/// <summary>Megabytes.</summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		/// <summary>
		/// No graphics device is reported: ids and sizes are zero, the names are "None" and every
		/// supports flag below is false, whereas Unity reports the machine's GPU and what it
		/// supports.
		/// </summary>
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static string npotSupport { get { return "None"; } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsRenderToCubemap { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsSparseTextures { get { return false; } }
		public static bool supportsStencil { get { return false; } }
		public static bool supportsVibration { get { return false; } }
	}

	/// <summary>Memory figures from the .NET heap.</summary>
	public static class Profiler
	{
		public static uint usedHeapSize { get { return Clip(GC.GetTotalMemory(false)); } }
		public static uint GetMonoUsedSize() { return Clip(GC.GetTotalMemory(false)); }
		public static uint GetMonoHeapSize() { return Clip(GC.GetGCMemoryInfo().HeapSizeBytes); }
		public static uint GetTotalAllocatedMemory() { return Clip(GC.GetTotalMemory(false)); }
		public static uint GetTotalReservedMemory() { return Clip(GC.GetGCMemoryInfo().HeapSizeBytes); }
		public static uint GetTotalUnusedReservedMemory() { return Clip(GC.GetGCMemoryInfo().HeapSizeBytes - GC.GetTotalMemory(false)); }

		static uint Clip(long l) { return (uint)Math.Clamp(l, 0, uint.MaxValue); }
	}

	/// <summary>Socket policy (web player only): nothing to fetch.</summary>
	public static class Security
	{
		public static bool PrefetchSocketPolicy(string ip, int atPort) { return true; }
	}
}
