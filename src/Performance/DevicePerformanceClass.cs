/*
 * Speed classes in ascending order, so a comparison such as >= Medium ranks devices by speed.
 */
namespace Performance
{
	
public enum DevicePerformanceClass
{
	Slow,
	Medium_Slow,
	Medium,
	Medium_Fast,
	Fast
}
}
