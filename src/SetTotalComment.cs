using UnityEngine;

/// <summary>
/// Set total comment.
/// </summary>
public class SetTotalComment : Label 
{
	/// <summary>
	/// The conditional text.
	/// </summary>
	private TotalComments conditionalText;
	
	private void Start ()
	{
		// A TotalComments must sit on the same object.
		this.conditionalText = this.GetComponent <TotalComments> ();
		GameManager.Instance.GameFinished += HandleGameFinished;
	}
	
	private void HandleGameFinished ()
	{
		// The comment is picked from the final score and star count when the game finishes.
		this.spriteFont.text = this.conditionalText.GetText (GameManager.Instance.Score.finalScore, GameManager.Instance.Score.StarCount);
	}
}
