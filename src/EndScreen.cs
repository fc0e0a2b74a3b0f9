/*
 * Builds the end-of-level results screen when the game manager reports a finish: it opens an end
 * menu, then runs one coroutine that resets the panels, pauses the level, requests both world
 * ranks and counts the labels up from zero. Rank replies arrive later through a static plugin
 * event and are sent to one of two labels by leaderboard ID. A success adds the score count-up and
 * up to three stars, and a crash adds the fail sign. The finish sounds play last, once starsPlayed
 * holds its final count. Loading a level stops every coroutine here and clears the playing flag,
 * so the next finish starts a fresh run.
 */
using IAP;
using Settings;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// End screen class.
/// </summary>
public class EndScreen : MonoBehaviour 
{
	/// <summary>
	/// Elapsed Time Label.
	/// </summary>
	public exSpriteFont timeFont;
	
	/// <summary>
	/// Time Score Label.
	/// </summary>
	public exSpriteFont timeScoreFont;
	
	/// <summary>
	/// Target Time Label.
	/// </summary>
	public exSpriteFont targetTime;

	/// <summary>
	/// Personal best Label.
	/// </summary>
	public exSpriteFont personalBest;

	/// <summary>
	/// Personal Best Score Label.
	/// </summary>
	public exSpriteFont personalBestScore;
	
	/// <summary>
	/// World Rank Label.
	/// </summary>
	public exSpriteFont worldRank;

	/// <summary>
	/// Word Time Rank Label.
	/// </summary>
	public exSpriteFont wordTimeRank;

	/// <summary>
	/// You crashed label!
	/// </summary>
	public exSpriteFont youCrashed;
	
	/// <summary>
	/// World Best Time Label.
	/// </summary>
	public exSpriteFont worldBestTime;
	
	/// <summary>
	/// World Best Drift Label
	/// </summary>
	public exSpriteFont worldBestDrift;
	
	/// <summary>
	/// Career My Best Time Label.
	/// </summary>
	public exSpriteFont carrerMyBestTime;
	
	/// <summary>
	/// Career My Best Label.
	/// </summary>
	public exSpriteFont carrerMyBest;
	
	/// <summary>
	/// Level name to be shown in end screen.
	/// </summary>
	public exSpriteFont levelName;

	/// <summary>
	/// The world ranks title.
	/// </summary>
	public exSpriteFont worldRanksTiltle;
	
	/// <summary>
	/// Particle Emiter Object.
	/// </summary>
	public GameObject particleEmiter;
	
	/// <summary>
	/// Class with stars gameobjects.
	/// </summary>
	public Stars stars;
	
	/// <summary>
	/// The high score animation.
	/// </summary>
	public ScreenEdgeAnimation hiScore;
	
	/// <summary>
	/// Label to indicate crash.
	/// </summary>
	public exSprite failSign;

	/// <summary>	
	/// The buttons for success condition.
	/// </summary>
	public GameObject buttonsSuccess;
	
	/// <summary>
	/// The buttons for fail condition.
	/// </summary>
	public GameObject buttonsFailure;
	
	/// <summary>
	/// The elements for success condition.
	/// </summary>
	public GameObject elementsSuccess;

	/// <summary>
	/// The elements for failure condition.
	/// </summary>
	public GameObject elementsFailure;
	
	/// <summary>
	/// The text animation time.
	/// </summary>
	private float textAnimationTime = 1.2f;
	
	/// <summary>
	/// The enable object default time.
	/// </summary>
	private float enableObjectDefaultTime = 0.75f;
	
	/// <summary>
	/// Observer collider reference.
	/// </summary>
	private ObserverCollider observerCollider;

	/// <summary>
	/// Number of played stars.
	/// </summary>
	private int starsPlayed = 0;
	
	/// <summary>
	/// Is end animation playing.
	/// </summary>
	private bool isEndAnimationPlaying = false;

	/// <summary>
	/// Instance.
	/// </summary>
	private static EndScreen instance;

	#region PROPERTIES
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static EndScreen Instance
	{
		get
		{
			// Finds the first active EndScreen in the scene on first use and caches it; the result
			// stays null if none exists, and the lookup runs again once the cached object has been
			// destroyed.
			if (instance == null) instance = FindObjectOfType (typeof (EndScreen)) as EndScreen;
			return instance;
		}
	}
	
	#endregion

	#region UNITY FRAMEWORK

	private void Start ()
	{
		this.observerCollider = this.GetComponent<ObserverCollider> ();
		
		// GameFinished drives the whole screen and LevelLoaded resets it; both handlers use
		// observerCollider, which is fetched just above.
		GameManager.Instance.GameFinished += this.HandleGameFinished;
		GameManager.Instance.LevelLoaded +=	this.HandleLevelLoaded;
		
		MenuManager.Instance.MenuClosed += this.HandleMenuManagerInstanceMenuClosed;

		// The plugin event is static and fires for each rank reply, so the handler sorts replies
		// by leaderboard ID rather than by the order of the requests.
		PluginManager.GetWorldRankWithLeaderboardKeyEvent += HandlePluginManagerGetWorldRankSucesfullEvent;
	}

	private void OnDestroy ()
	{
		MenuManager.Instance.MenuClosed -= this.HandleMenuManagerInstanceMenuClosed;
		PluginManager.GetWorldRankWithLeaderboardKeyEvent -= HandlePluginManagerGetWorldRankSucesfullEvent;
	}

	#endregion
	#region INTERNS

	private void HandlePluginManagerGetWorldRankSucesfullEvent(string value, string leaderboard)
	{
		Debug.Log("-----> leaderboard: " + leaderboard + " value: " + value + " <-----");

		int result;
		// A reply that does not parse as an int puts N/A into both rank labels, not only the one
		// that reply was for.
		if (int.TryParse(value, out result))
		{
			// Replies for the ID from GetCurrentLeaderboardID(false) go to the time-rank label;
			// any other ID goes to the world rank label.
			if (leaderboard.Equals(LeaderboardManager.Instance.GetCurrentLeaderboardID(false)))
			{
				// Ranks of 100000 or more are shown as 100k+, so "42" shows as 42 and "123456"
				// shows as 100k+.
				if (result < 100000)
				{
					if (this.wordTimeRank != null)
					{
						this.wordTimeRank.text = value;
					}
				}
				else
				{
					this.wordTimeRank.text = "100k+";
				}
			}
			else
			{
				if (result < 100000)
				{
					if (this.worldRank != null)
					{
						this.worldRank.text = value;
					}
				}
				else
				{
					this.worldRank.text = "100k+";
				}
			}
		}
		else
		{
			this.HandleWorldRankFailed();
		}
	}

	private void HandleWorldRankFailed()
	{
		Debug.Log("-----> FAILED WHEN GETTING WORLD RANKS <-----");

		if (this.worldRank != null)
		{
			this.worldRank.text = "N/A";
		}

		if (this.wordTimeRank != null)
		{
			this.wordTimeRank.text = "N/A";
		}
	}

	private void HandleMenuManagerInstanceMenuClosed (Menu menu)
	{
		if (menu.name == "EndGameMenu")
		{
		}
	}

	/// <summary>
	/// Only the first touch after a finish counts. StopCoroutine by name stops only coroutines
	/// started by that same name.
	/// </summary>
	private void HandleObserverColliderTouchUp (ObserverTouch touch)
	{
		this.observerCollider.TouchUp -= this.HandleObserverColliderTouchUp;
		this.StopCoroutine ("WaitAndDisableHighScore");
	}
	
	private void HandleGameFinished ()
	{
		// Subscribed on every finish; the handler removes itself on the first touch-up, and a
		// level load removes it as well.
		this.observerCollider.TouchUp += this.HandleObserverColliderTouchUp;
		this.starsPlayed = 0;

		// Tutorial runs open a separate end menu, but the results animation below still runs for
		// them.
		if (GameSettings.Instance.levelSettings.GameMode == GameMode.Tutorial)
		{
			MenuManager.Instance.EnableMenu ("TutorialEnd", false);
		}
		else
		{
			MenuManager.Instance.EnableMenu ("EndGameMenu", false);
		}

		Debug.Log("CALLING END GAME");

		// The flag keeps a second finish event from starting another animation while one runs; it
		// is cleared when the animation ends or when a level loads.
		if (!this.isEndAnimationPlaying)
		{
			this.isEndAnimationPlaying = true;
			this.StartCoroutine (this.EndGameAnimation ());
		}
	}
	
	private void HandleLevelLoaded ()
	{
		this.observerCollider.TouchUp -= this.HandleObserverColliderTouchUp;
		
		// Stops the end animation and every label, star and rank coroutine started from this
		// component, so nothing from the previous result keeps writing into the labels after the
		// new level loads.
		this.StopAllCoroutines ();
		this.isEndAnimationPlaying = false;
	}

	private IEnumerator EndGameAnimation ()
	{
		// Panels, result elements and hidden objects are reset before anything animates, so stars
		// and the fail sign from an earlier result are not shown.
		this.SetButtonPanel ();
		this.SetResultElements ();
		this.HideObjects ();
		
		this.SetLevelName();

		SetCareerName();


		// The level is paused here; the label, star and fail animations below time themselves with
		// Time.realtimeSinceStartup or the RealTime helpers, so they do not depend on
		// Time.timeScale.
		GameManager.Instance.PauseLevel (true);

		this.timeFont.text = this.targetTime.text = this.personalBestScore.text = this.personalBest.text = this.timeScoreFont.text = string.Empty;
		// Ranks read N/A until a reply arrives; a reply can come at any point after the requests
		// below and overwrites the label then.
		this.worldRank.text = this.wordTimeRank.text = "N/A";

		if (this.youCrashed != null)
		{
			if (StatisticsManager.Instance.VehicleStatsMeter.CollisionCount > 0)
			{
				this.youCrashed.text = "YOU CRASHED";
			}
			else
			{
				this.youCrashed.text = string.Empty;
			}
		}

		Debug.Log("-----> GETTING WORLD RANK: " + LeaderboardManager.Instance.GetCurrentLeaderboardID(true) + " <-----");
		PluginManager.GetWorldRank(LeaderboardManager.Instance.GetCurrentLeaderboardID(true));
		Debug.Log("-----> GETTING WORLD RANK: " + LeaderboardManager.Instance.GetCurrentLeaderboardID(false) + " <-----");
		PluginManager.GetWorldRank(LeaderboardManager.Instance.GetCurrentLeaderboardID(false));

		float levelTime = GameManager.Instance.ElapsedTime; 

		// Not awaited, so the target time counts up alongside everything that follows.
		this.StartCoroutine (this.AnimateText (0.0f, GameManager.Instance.BestTime, this.targetTime, StringUtils.TimeFormater, this.textAnimationTime));
		
		if (GameManager.Instance.GameResult == GameResult.Crashed)
		{
			// On a crash the sequence first waits the audio pause fade time in real time, then
			// plays the fail sign to completion before the personal bests start.
			yield return this.StartCoroutine (Util.WaitForSecondsRealTime (AudioManager.Instance.pauseFadeTime));
			yield return this.StartCoroutine (this.AnimateFail ());
		}
		var scoreData = GameManager.Instance.CurrentScoreData;
		
		if (scoreData != null)
		{
			// A stored time or score of 0 or less shows N/A instead of counting up.
			if (scoreData.time > 0)
			{
				this.StartCoroutine (this.AnimateText (0.0f, scoreData.time, this.personalBest, StringUtils.TimeFormater, this.textAnimationTime));
			}
			else
			{
				this.personalBest.text = "N/A";
			}
			
			if (scoreData.scoreFinal > 0)
			{
				this.StartCoroutine (this.AnimateText (0.0f, scoreData.scoreFinal, this.personalBestScore, StringUtils.IntFormater, this.textAnimationTime));
			}
			else
			{
				this.personalBestScore.text = "N/A";
			}
		}
		
		this.worldBestTime.text = "N/A";
		this.worldBestDrift.text = "N/A";
		
		// When the best-scores list has not been loaded yet, this only asks the database for it,
		// and the world best labels keep N/A on this screen.
		if (BestScoresHelper.bestScoresList == null)
		{
			ScoreDatabase.Instance.GetAllData();
		}
		else if (scoreData != null && GameSettings.Instance.levelSettings.GameMode < GameMode.RoofDriftFreestyle && GameManager.Instance.GameResult == GameResult.Success)
		{
			BestScoresHelper.Check (scoreData.time, scoreData.scoreFinal);
		}
		
		
		if (BestScoresHelper.bestScoresList != null && GameSettings.Instance.levelSettings.GameMode < GameMode.RoofDriftFreestyle)
		{
			// A missing score passes 0 into the lookups, and a result of 0 or less is shown as
			// N/A.
			float worldBestTimeScore = BestScoresHelper.GetBestTime (scoreData != null ? scoreData.time : 0);
			if (worldBestTimeScore > 0)
			{
				this.worldBestTime.text = StringUtils.TimeFormater (worldBestTimeScore);
			}
			else
			{
				this.worldBestTime.text = "N/A";
			}

			int worldBestDriftScore = BestScoresHelper.GetBestDriftScore (scoreData != null ? scoreData.scoreFinal : 0);
			if (worldBestDriftScore > 0)
			{
				this.worldBestDrift.text = StringUtils.IntFormater (worldBestDriftScore);
			}
			else
			{
				this.worldBestDrift.text = "N/A";
			}
		}
		else
		{
			Debug.Log("----->SCORES = NULL<-----");
		}
		
		
		int carrerScore = 0;
		float carrerTime = 0.0f;
		
		// Career totals add up time and final score over every entry of the current mode's score
		// data; with no entries both totals stay at zero.
		foreach (var mScore in GameManager.Instance.CurrentModeScoreData)
		{
			carrerScore += mScore.scoreFinal;
			carrerTime += mScore.time;
		}
		
		this.carrerMyBestTime.text = StringUtils.TimeFormater (carrerTime);
		this.carrerMyBest.text = carrerScore.ToString ();

		
		// Awaited: the success part starts only after the level time has finished counting up, and
		// a crashed run reaches this line after the fail sign.
		yield return this.StartCoroutine (this.AnimateText (0.0f, levelTime, this.timeFont, StringUtils.TimeFormater, this.textAnimationTime));


		if (GameManager.Instance.GameResult == GameResult.Success)
		{
			yield return this.StartCoroutine (this.AnimateSuccess ());
		}
		
		// Sounds come after the stars so that starsPlayed holds the final count; clearing the flag
		// lets a later finish run the screen again.
		this.HandleFinishSounds ();
		this.isEndAnimationPlaying = false;
	}
	
	private IEnumerator AnimateSuccess ()
	{
		// Started by name; the stars appear while the score counts up, and are awaited after it,
		// so the finish sounds see every star played.
		Coroutine stars = this.StartCoroutine ("AnimateStars");

		// The final score counts up from zero into the score label while the stars appear.
		int timeScore = GameManager.Instance.Score.finalScore;
		
		yield return this.StartCoroutine (this.AnimateText(0.0f, timeScore, this.timeScoreFont, StringUtils.IntFormater, this.textAnimationTime));
		yield return stars;
	}
	
	private IEnumerator AnimateFail ()
	{
		// The sign starts at three times its size and fully transparent, then shrinks to normal
		// size and fades back to its original color; both steps take 0.5 s, and only the fade is
		// awaited before the fail sound.
		this.failSign.transform.localScale = Vector3.one * 3.0f;
		Color color = this.failSign.color;
		
		Color transparent = this.failSign.color;
		transparent.a = 0.0f;
		this.failSign.color = transparent;
			
		this.failSign.gameObject.SetActiveRecursively (true);
			
		this.StartCoroutine (Animator.ScaleToRealTime (this.failSign.transform, Vector3.one, 0.5f, Ease.EaseInExpo));
			
		yield return this.StartCoroutine (Animator.LerpColorRealTime (this.failSign, color, 0.5f));

		AudioManager.Instance.Play (Sound.Fail);
	}
	
	private void SetResultElements ()
	{
		if (GameManager.Instance.GameResult == GameResult.Success)
		{
			this.elementsFailure.SetActiveRecursively (false);
			this.elementsSuccess.SetActiveRecursively (true);
		}
		else
		{
			this.elementsFailure.SetActiveRecursively (true);
			this.elementsSuccess.SetActiveRecursively (false);
		}
	}
	
	/// <summary>
	/// Matches StringUtils.TimeFormater and StringUtils.IntFormater as they are passed to
	/// AnimateText; integer scores are passed in as floats.
	/// </summary>
	private delegate string FormatValueToString (float value);

	private void SetButtonPanel ()
	{
		// The button set depends on whether the next level is unlocked, not on this run's result.
		if (GameManager.Instance.NextUnlocked)
		{
			this.buttonsSuccess.SetActiveRecursively (true);
			this.buttonsFailure.SetActiveRecursively (false);
		}
		else
		{
			this.buttonsSuccess.SetActiveRecursively (false);
			this.buttonsFailure.SetActiveRecursively (true);
		}
		
	}
	
	private void SetLevelName()
	{
		if (GameSettings.Instance.levelSettings.GameMode == GameMode.RoofDriftFreestyle)
		{
			this.levelName.text = "FREESTYLE";
		}
		else if (GameSettings.Instance.levelSettings.GameMode == GameMode.RoofDriftTraining)
		{
			this.levelName.text = "TRAINING";
		}
		else
		{
			int lvlNum;
			// Strips the lowercase text "level" and parses what is left; for a mode named
			// RoofDrift with level name "level07" this gives "DRIFT: LEVEL 7". A name that fails
			// to parse after that, such as "Level3", is shown as it stands.
			if (int.TryParse(GameSettings.Instance.levelSettings.LevelName.Replace("level", string.Empty), out lvlNum))
			{
				this.levelName.text = GameSettings.Instance.levelSettings.GameMode.ToString().Replace("Roof",string.Empty).ToUpper() + ": LEVEL " + lvlNum;
			}
			else
			{
				this.levelName.text = GameSettings.Instance.levelSettings.LevelName;
			}
		}
	}

	private void SetCareerName()
	{
		if (GameSettings.Instance.levelSettings.GameMode == GameMode.RoofDriftFreestyle)
		{
			// The title's parent is switched on or off as a whole: training hides the world ranks
			// block, and other modes name it after the mode with "Roof" removed.
			this.worldRanksTiltle.transform.parent.gameObject.SetActiveRecursively(true);
			this.worldRanksTiltle.text = "FREESTYLE: WORLD RANKS";
		}
		else if (GameSettings.Instance.levelSettings.GameMode == GameMode.RoofDriftTraining)
		{
			this.worldRanksTiltle.transform.parent.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.worldRanksTiltle.transform.parent.gameObject.SetActiveRecursively(true);
			this.worldRanksTiltle.text = GameSettings.Instance.levelSettings.GameMode.ToString().Replace("Roof",string.Empty).ToUpper() + ": WORLD RANKS";
		}
	}
	
	private void HandleFinishSounds ()
	{		
		// A new high score that is not a first result gets the sound, the particles and the
		// high-score coroutine; a first result gets only the sound, and only when all stars were
		// earned.
		if (GameManager.Instance.Score.isHighscore && !GameManager.Instance.Score.isFirst)
		{
			AudioManager.Instance.Play(Sound.Highscore);
			this.particleEmiter.SetActiveRecursively (true);
			this.AnimateHighScore ();
		}
		else if (GameManager.Instance.Score.isHighscore && GameManager.Instance.Score.isFirst && GameManager.Instance.Score.AllStars)
		{
			AudioManager.Instance.Play(Sound.Highscore);
		}
		
		// Plays for any non-zero final score, in addition to any high-score sound above.
		if (GameManager.Instance.Score.finalScore != 0)
		{
			AudioManager.Instance.Play(Sound.Lowscore);
		}
		
		if (this.starsPlayed == 3)
		{
			// Star n, counted from 0, plays Star1 + n, so three stars play Star1, Star2 and Star3;
			// this plays Star4.
			AudioManager.Instance.Play(Sound.Star1 + this.starsPlayed);
		}
		

	}

	private IEnumerator AnimateStars ()
	{
		// Freestyle shows no stars; other modes show them one after another, each awaited, and a
		// count above three still shows three.
		if (GameSettings.Instance.levelSettings.GameMode != GameMode.RoofDriftFreestyle)
		{
			int starCount = GameManager.Instance.Score.StarCount;
			
			if (starCount > 0) yield return this.StartCoroutine (this.SetStarState (true, this.stars.star1));
			if (starCount > 1) yield return this.StartCoroutine (this.SetStarState (true, this.stars.star2));
			if (starCount > 2) yield return this.StartCoroutine (this.SetStarState (true, this.stars.star3));
		}
	}

	private IEnumerator AnimateText (float from, float to, exSpriteFont font, FormatValueToString formater, float animationTime)
	{
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = 0.0f;
		float currentValue = from;
		do 
		{
			// Each frame moves the shown value from its current value toward the target by the
			// fraction elapsed/animationTime, using the elapsed time read on the previous frame,
			// so the first frame shows the start value and the count rises fast and then slows; a
			// frame with an elapsed reading of 0.6 s and a time of 1.2 moves it halfway from where
			// it stood.
			currentValue = Mathf.Lerp (currentValue, to, elapsedTime / animationTime);
			elapsedTime = Time.realtimeSinceStartup - startTime;

			font.text = formater (currentValue);
			yield return 0;
	    } 
		while (elapsedTime < animationTime);
		
		// The exact target is written after the loop, since the eased value can stop short of it.
		font.text = formater (to);
	}
		
	private IEnumerator SetStarState (bool state, GameObject star)
	{
		exSpriteAnimation animation = star.GetComponent<exSpriteAnimation> ();
		
		// The star's frame follows state through Util.BoolToInt when the star has an
		// exSpriteAnimation; a star without one is only scaled.
		if (animation != null) animation.SetFrame (animation.defaultAnimation.name, Util.BoolToInt (state));
		
		if (state)
		{
			// The sound index is read before the increment, so the first star plays Star1, the
			// second Star1 + 1, and so on.
			AudioManager.Instance.Play (Sound.Star1 + this.starsPlayed);
			this.starsPlayed++;
		}

		yield return this.StartCoroutine (this.EnableObject (star, Vector3.zero, Vector3.one, this.enableObjectDefaultTime));
	}
	
	private void SetCommentState (GameObject comment)
	{
		this.StartCoroutine (this.EnableObject (comment, Vector3.zero, Vector3.one, 0.5f));
	}
	
	private void SetCommentState (GameObject comment, Vector3 startScale, Vector3 scale, float time)
	{
		this.StartCoroutine (this.EnableObject (comment, startScale, scale, time));
	}

	private void AnimateHighScore ()
	{
		this.StartCoroutine ("WaitAndDisableHighScore");
	}

	private IEnumerator WaitAndDisableHighScore ()
	{
		yield return new WaitForSeconds (3.0f);

	}
	
	private void HideObjects ()
	{
		this.stars.star1.SetActiveRecursively (false);
		this.stars.star2.SetActiveRecursively (false);
		this.stars.star3.SetActiveRecursively (false);

		if (this.particleEmiter != null) this.particleEmiter.SetActiveRecursively (false);
		
		this.failSign.gameObject.SetActiveRecursively (false);
	}
	
	private void EnableObjectDefault (GameObject gameObject)
	{
		this.StartCoroutine (this.EnableObject (gameObject, Vector3.zero, Vector3.one, this.enableObjectDefaultTime));
	}

	private IEnumerator EnableObject (GameObject gameObject, Vector3 startingScale, Vector3 targetScale, float time)
	{
		// The object is activated first and then set to the starting scale, so a zero start keeps
		// it invisible until the elastic scale-up to targetScale.
		gameObject.SetActiveRecursively (true);
		gameObject.transform.localScale = startingScale;
		yield return this.StartCoroutine (this.AnimateObject (gameObject.transform, targetScale, time));
	}

	private IEnumerator AnimateObject (Transform transform, Vector3 targetScale, float time)
	{
		yield return this.StartCoroutine (Animator.ScaleToRealTime (transform, targetScale, time, Ease.EaseOutElastic));
	}
	
	#endregion
	
	/// <summary>
	/// The stars gameObject'sclass.
	/// </summary>
	[System.Serializable]
	public class Stars
	{
		/// <summary>
		/// Star1.
		/// </summary>
		public GameObject star1;

		/// <summary>
		/// Star2.
		/// </summary>
		public GameObject star2;
		
		/// <summary>
		/// Star3.
		/// </summary>
		public GameObject star3;
	}
}
