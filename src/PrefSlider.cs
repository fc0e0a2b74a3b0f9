using UnityEngine;

/// <summary>
/// A slider along this object's box collider: a finger on it sets a value from 0 (left end) to 1
/// (right end), moves the knob there and keeps the value in PlayerPrefs under the pref's name. The
/// saved value is shown and applied on start.
/// </summary>
[RequireComponent(typeof(BoxCollider), typeof(ObserverCollider))]
public class PrefSlider : MonoBehaviour
{
    public PrefNames pref;
    public float defaultValue = 1f;
    public Transform knob;

    private void Start()
    {
        ObserverCollider observer = GetComponent<ObserverCollider>();
        observer.TouchDown += HandleTouch;
        observer.BeginMove += HandleTouch;
        observer.Moving += HandleTouch;
        SetValue(PlayerPrefs.GetFloat(pref.ToString(), defaultValue));
    }

    private void HandleTouch(ObserverTouch touch)
    {
        Bounds box = collider.bounds;
        float x = DragObserver.Instance.Cam.ScreenToWorldPoint(touch.LastPos).x;
        SetValue(Mathf.Clamp01((x - box.min.x) / box.size.x));
    }

    private void SetValue(float val)
    {
        if (knob != null) {
            Bounds box = collider.bounds;
            knob.position = new Vector3(box.min.x + box.size.x * val, knob.position.y, knob.position.z);
        }
        UpdatePrefValue(val);
    }

    protected virtual void UpdatePrefValue(float val)
    {
        PlayerPrefs.SetFloat(pref.ToString(), val);
    }
}
