/// <summary>
/// Interpolation curve shapes: linear, S-curve, square and square root; Linear is the default.
/// </summary>
public enum Interpolation
{
	Linear,
	SCurve,
	Square,
	SquareRoot
}
