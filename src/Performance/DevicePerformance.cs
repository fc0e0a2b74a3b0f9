using UnityEngine;

namespace Performance
{

/// <summary>
/// Rates the phone once, from the processor count and memory the engine reports.
/// </summary>
public class DevicePerformance
{
	private static DevicePerformance instance;

	public static DevicePerformance Instance
	{
		get
		{
			if (instance == null) {
				instance = new DevicePerformance();
			}
			return instance;
		}
	}

	public DevicePerformanceClass PerformanceClass
	{
		get
		{
			int memory = SystemInfo.systemMemorySize;
			if (memory < 256) {
				return DevicePerformanceClass.Slow;
			}
			if (memory < 512) {
				return DevicePerformanceClass.Medium_Slow;
			}
			if (SystemInfo.processorCount < 2) {
				return DevicePerformanceClass.Medium;
			}
			return memory < 1024 ? DevicePerformanceClass.Medium_Fast : DevicePerformanceClass.Fast;
		}
	}
}
}
