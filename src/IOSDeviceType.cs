/*
 * Coarse iOS device classes; iphone5 is value 0 and so the default.
 */
using UnityEngine;

public enum IOSDeviceType
{
	iphone5,
	iphone4,
	iphone3,
	ipad,
	ipad3
}
