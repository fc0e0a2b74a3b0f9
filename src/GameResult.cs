/// <summary>
/// How a level ended; None until it ends.
/// </summary>
public enum GameResult
{
	None,
	Success,
	Crashed
}
