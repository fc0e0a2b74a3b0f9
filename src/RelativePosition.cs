/// <summary>
/// Each member is a distinct bit, so positions combine; for example, Back | Left is 9.
/// </summary>
[System.Flags]
public enum RelativePosition
{
	Back = 1, Front = 2, Right = 4, Left = 8, Center = 16, Free = 32
}
