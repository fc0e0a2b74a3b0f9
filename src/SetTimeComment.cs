using UnityEngine;

/// <summary>
/// Set time comment.
/// </summary>
public class SetTimeComment : Label 
{
	/// <summary>
	/// Conditional text component.
	/// </summary>
	private ConditionalText conditionalText;

	private void Start ()
	{
		// A ConditionalText must sit on the same object.
		this.conditionalText = this.GetComponent <ConditionalText> ();
		GameManager.Instance.GameFinished += HandleGameFinished;
	}
	
	private void HandleGameFinished ()
	{
		// The comment text is picked from the level's elapsed time when the game finishes.
		this.spriteFont.text = this.conditionalText.GetText (GameManager.Instance.ElapsedTime);
	}
}
