/*
 * Apple device models with Unknown as value 0 and the default; PMAndroidDeviceType holds only
 * Unknown. Appending members keeps existing numeric values, while inserting shifts them.
 */
using UnityEngine;

public enum PMDeviceType
{
    Unknown,
    iPhone1G,
    iPhone3G,
    iPhone3GS,
    iPhone4,
    iPhone4S,
    iPhone5,
    iPhone5C,
	iPhone5S,
    iPhone6,
    iPhone6Plus,
    iPodTouch1,
    iPodTouch2,
    iPodTouch3,
    iPodTouch4,
    iPodTouch5,
    iPad1,
    iPad2,
    iPad3,
    iPad4,
    iPadAir,
    iPadMini,
    iPadMiniRetina
}

public enum PMAndroidDeviceType
{
    Unknown
}
