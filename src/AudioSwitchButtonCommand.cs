/*
 * Forwards a switch change to AudioManager as volume valueOn times the state converted by
 * BoolToInt.
 */
using UnityEngine;

public class AudioSwitchButtonCommand : FloatPrefSwitchButtonCommand
{
    public float valueOn = 1f;
    protected override void SetValue(bool val)
    {
        base.SetValue(val);
        AudioManager.Instance.ChangeVolume(pref, valueOn * Util.BoolToInt(val));
    }
}
