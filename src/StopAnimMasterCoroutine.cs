/// <summary>
/// A callback that receives the int ID of an animation coroutine to stop.
/// </summary>
public delegate void StopAnimMasterCoroutine(int ID);
