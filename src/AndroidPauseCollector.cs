using UnityEngine;
/// <summary>
/// Реализует логика сбора события паузы игры на платформе Android
/// </summary>
public class AndroidPauseCollector : MonoBehaviour {
	/// <summary>
	/// Raises PMMakePauseEvent so that subscribers receive the pause; it does nothing when there
	/// are none.
	/// </summary>
	public void CollectPause(){
		if(PMMakePauseEvent != null)
			PMMakePauseEvent();
	}
	public event AdAction PMMakePauseEvent;
}
