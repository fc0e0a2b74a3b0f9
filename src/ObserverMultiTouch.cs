/// <summary>
/// Several fingers at once; only its type is used so far.
/// </summary>
public class ObserverMultiTouch
{
}
