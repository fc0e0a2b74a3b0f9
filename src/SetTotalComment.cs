using UnityEngine;

/// <summary>
/// Set total comment.
/// </summary>
public class SetTotalComment : Label 
{
	/// <summary>
	/// The total comments.
	/// </summary>
	private TotalComments totalComments;
	
	private void Start ()
	{
		// A TotalComments must sit on the same object.
		this.totalComments = this.GetComponent <TotalComments> ();
		GameManager.Instance.GameFinished += HandleGameFinished;
	}
	
	private void HandleGameFinished ()
	{
		// The comment is picked from the final score and star count when the game finishes.
		this.spriteFont.text = this.totalComments.GetText (GameManager.Instance.Score.finalScore, GameManager.Instance.Score.StarCount);
	}
}
