/// <summary>
/// Screen edges listed clockwise from Top; Top is the default.
/// </summary>
public enum OffscreenPlacement { Top, Right, Bottom, Left }
