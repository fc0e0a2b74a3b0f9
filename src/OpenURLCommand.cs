/*
 * Opens the configured URL on press, with surrounding whitespace trimmed.
 */
using UnityEngine;

public class OpenURLCommand : ButtonCommand
{
	public string url;
	
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		Application.OpenURL(url.Trim());
	}
}
