/*
 * Scales the slider value into the sensitivity range and passes the result as this preference's
 * volume.
 */
using UnityEngine;

public class AudioSlider : PrefSlider 
{
	public float minSensitivity;
	public float maxSensitivity = 1f;
	
	protected override void UpdatePrefValue(float val)
	{
		base.UpdatePrefValue(val);
		AudioManager.Instance.ChangeVolume(pref, minSensitivity + (maxSensitivity - minSensitivity) * val);
	}
}
