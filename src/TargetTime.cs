/*
 * Shows the current level's first time threshold, formatted as a time, in this label whenever a
 * level loads.
 */
using UnityEngine;

/// <summary>
/// Target time.
/// </summary>
public class TargetTime : Label
{
	protected override void Awake ()
	{
		base.Awake ();
		GameManager.Instance.LevelLoaded += this.HandleLevelLoaded;
	}
	
	private void HandleLevelLoaded ()
	{
		this.spriteFont.text = StringUtils.TimeFormater (GameManager.Instance.CurrentLevelSettings.timeThresholds[0]);
	}
}
