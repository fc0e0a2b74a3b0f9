/// <summary>
/// Which hand steers; Right is value 0 and the default.
/// </summary>
public enum SteeringHand
{
    Right,
    Left
}
