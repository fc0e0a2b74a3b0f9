/*
 * Wraps PlayGameServices and GPGManager in a Unity component that signs the player in, shows and
 * loads leaderboards, submits scores and unlocks achievements, and turns the plugin's callbacks
 * into this class's own events. Callers pass local parameter keys, which
 * PluginManager.GetLocalParameter maps to platform ids, and ranks going back out carry a key from
 * GetLocalParameterKey. Initialize must run first: it creates the GPGManager host object, hooks
 * its callbacks and starts authentication. The completeAchievements set caches unlocked
 * achievements so repeat reports make no platform call. FalseBackFromBackgroundEvent is raised
 * around each platform screen or load and when the app pauses during sign-in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidGameCenterProvider : MonoBehaviour {
    
    /// <summary>
    /// True from the authenticate call in Initialize until the first authentication success or any
    /// authentication failure; OnApplicationPause reads it to decide whether a pause happened
    /// during sign-in.
    /// </summary>
    private bool loginInProgress;
    /// <summary>
    /// Local keys of achievements known to be unlocked; several methods create it lazily, and
    /// GetAchievementList and ReportAchievement add to it.
    /// </summary>
    private HashSet<string> completeAchievements;
    
    /// <summary>
    /// Lets only the first authentication success clear loginInProgress; after that, success
    /// callbacks change nothing.
    /// </summary>
    private bool firstAuthentication = true;

    /// <summary>
    /// Unlike the score-only events below, these two also carry the local key of the leaderboard,
    /// taken from PluginManager.GetLocalParameterKey.
    /// </summary>
    public event AdActionDoubleString GetWorldRankWithLeaderboardKeyEvent;
    public event AdActionDoubleString GetBestRankWithLeaderboardEvent;
    public event AdActionString GetWorldRankSucesfullEvent;
    public event AdAction GetWorldRankFailEvent;
    public event AdAction FalseBackFromBackgroundEvent;
    public event AdActionString GetBestRankSuccessEvent;
    public event AdAction GetBestRankFailEvent;
    
	/// <summary>
	/// Raised when this class opens a platform screen or starts a score load, and when the app
	/// pauses while sign-in runs.
	/// </summary>
	private void OnFalseBackFromBackground() {
		if(FalseBackFromBackgroundEvent != null) {
			FalseBackFromBackgroundEvent();
		}
	}
			
    /// <summary>
    /// Fires the score-only event first, then the keyed one, each only when it has subscribers.
    /// </summary>
    protected void OnGetWorldRankSucesfull(string score, string leaderboard) {
        if(GetWorldRankSucesfullEvent != null) {
            GetWorldRankSucesfullEvent(score);
        }

        if(GetWorldRankWithLeaderboardKeyEvent != null) {
            GetWorldRankWithLeaderboardKeyEvent(score, PluginManager.GetLocalParameterKey(leaderboard));
        }
    }

    protected void OnGetWorldRankFail() {
        if(GetWorldRankFailEvent != null) {
            GetWorldRankFailEvent();
        }
    }

    protected void OnGetBestRankSuccess(string score, string leaderboard) {
        if(GetBestRankSuccessEvent != null) {
            GetBestRankSuccessEvent(score);
        }

        if(GetBestRankWithLeaderboardEvent != null) {
            GetBestRankWithLeaderboardEvent(score, PluginManager.GetLocalParameterKey(leaderboard));
        }    
    }

    protected void OnGetBestRankFail() {
        if(GetBestRankFailEvent != null) {
            GetBestRankFailEvent();
        }
    }

    #region GPG
    
    #region private methods for GPG callbacks
    /// <summary>
    /// Treats the first score as the best one: its value becomes text and its category names the
    /// leaderboard; an empty list raises the fail event instead.
    /// </summary>
    private void GetBestScoreList(List<GameCenterScore> scores) {
        if(Logger.DEBUG) {
            Logger.Log("GetBestScoreList scores.Count=" + scores.Count);
        }

        if(scores.Count > 0) {
            OnGetBestRankSuccess(String.Empty + scores[0].value, scores[0].category);
        } else {
            OnGetBestRankFail();
        }
    }

    private void GetAchievementList(List<GPGAchievementMetadata> achievementList) {
        if (completeAchievements == null) {
            completeAchievements = new HashSet<string>();
        }

        if (Logger.DEBUG) {
            Logger.Log("GET ACHIEVEMENTS LIST");;
        }

        // The achievements screen opens before the loop runs, so it does not wait for the set to
        // fill.
        PlayGameServices.showAchievements();
        for (int i = 0; i != achievementList.Count; i ++) {

            // Only progress of exactly 100 counts; entries below that are not added, and nothing
            // here removes keys already in the set.
            if (achievementList[i].progress == 100) {
                completeAchievements.Add(PluginManager.GetLocalParameterKey(achievementList[i].achievementId));
            }
        }
    }

    /// <summary>
    /// Expects a local key, the form both GetAchievementList and ReportAchievement store; returns
    /// false before the set exists.
    /// </summary>
    public bool IsAchievementReached(string achievementId) {
        if (completeAchievements == null) {
            return false;
        }

        if (completeAchievements.Contains(achievementId)) {
            return true;
        }

        return false;
    }

    public bool IsSignedIn() {
        return PlayGameServices.isSignedIn();
    }

    private void ResetAchievementsCompleted() {
        if (completeAchievements == null) {
            completeAchievements = new HashSet<string>();    
        }

        completeAchievements.Clear();
    }

    /// <summary>
    /// Handles loaded scores: an empty list is a failure, otherwise every entry is scanned for the
    /// local player's id and that entry's rank is sent.
    /// </summary>
    private void RecivedWorldRank (List<GPGScore> scoreList) {

        if(scoreList.Count <= 0) {
            if(Logger.DEBUG) {
                Logger.Log("Recived World Rank with 0 sores");
            }
            OnGetWorldRankFail();
            return;
        }

        Debug.Log("RecivedWorldRank");

        GPGPlayerInfo player = PlayGameServices.getLocalPlayerInfo();
        Logger.Log("PlayerInfo: " + player.name + " " + player.playerId);
        
        // Stays "_" when no entry belongs to the local player; if several match, the last one's
        // rank wins.
        string sendRank = "_";

        foreach(GPGScore sc in scoreList) {
            Logger.Log("ActScore: " + sc.formattedScore + " " + sc.playerId + " " + sc.displayName + " " + sc.leaderboardId + " " + sc.rank + " ");
            if(sc.playerId == player.playerId) {
                Logger.Log("MOJ SCORE" + sc.rank);
                sendRank = sc.rank.ToString();
            }
        }

        // Passes String.Empty rather than any score's leaderboardId as the leaderboard.
        OnGetWorldRankSucesfull(sendRank, String.Empty);
    }

    private void FailToReciveWorldRank(string error) {
        if(Logger.DEBUG) {
            Logger.Log("FAIL TO RECIVE WORLD RANK =" + error);
        }

        OnGetWorldRankFail();
    }

    #endregion

    #endregion
    #region Initialization

    /// <summary>
    /// Reparents under parent when one is given, resets login state, creates the GPGManager host,
    /// subscribes the callbacks and only then starts sign-in, so no callback can arrive before its
    /// handler exists.
    /// </summary>
    public void Initialize(Transform parent) {
        if(parent != null) {
            this.transform.parent = parent;
        }

        if (completeAchievements == null) {
            completeAchievements = new HashSet<string>();
        }

        loginInProgress = false;

        Debug.Log("[PM] [PGM] Start Initialization");
        // The new GameObject hosts GPGManager, whose static events are hooked below; the object
        // itself is not kept.
        new GameObject("GPGManager", typeof(GPGManager));

        PlayGameServices.enableDebugLog(true);

        #region private methods for GPG callbacks
        GPGManager.authenticationSucceededEvent += (string text) => {

            if(firstAuthentication == true) {
                loginInProgress = false;

                if(Logger.DEBUG) {
                    Logger.Log("PM_T_1 END AUNTHENTICATION");
                }

                firstAuthentication = false;
            }
        };
        // A failure clears loginInProgress every time, whereas a success does so only the first
        // time.
        GPGManager.authenticationFailedEvent += (string error) => {

            loginInProgress = false;
        };

        // Every successful score load is read as a world-rank answer.
        GPGManager.loadScoresSucceededEvent += RecivedWorldRank;
        // Scores are loaded only by GetWorldRank, so a failed load is a world-rank failure.
        GPGManager.loadScoresFailedEvent += (string error, string errorNext) => {
            OnGetWorldRankFail();
        };
        #endregion
        
        if(Logger.DEBUG) {
            Logger.Log("PM_T_1 START AUNTHENTICATION");
        }
        PlayGameServices.authenticate();
        // Set after authenticate is called, so from here OnApplicationPause treats a pause as
        // happening during sign-in.
        loginInProgress = true;
        Debug.Log("[PM] [PGM] End Initialization");
    }

    public void Initialize() {
        Initialize(null);
    }

    #endregion



    #region Leader Board

    /// <summary>
    /// Maps the local id to the platform id and opens that leaderboard for the matching time scope;
    /// a scope outside the three cases opens nothing but still raises FalseBackFromBackgroundEvent.
    /// </summary>
    public void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope) {

        string leaderboardAndroidId = PluginManager.GetLocalParameter(leaderboardId);

        switch (timeScope) {
            case LeaderboardTimeScope.all:
                PlayGameServices.showLeaderboard(leaderboardAndroidId, GPGLeaderboardTimeScope.AllTime);
                break;
            case LeaderboardTimeScope.week:
                PlayGameServices.showLeaderboard(leaderboardAndroidId, GPGLeaderboardTimeScope.ThisWeek);
                break;
            case LeaderboardTimeScope.today:
                PlayGameServices.showLeaderboard(leaderboardAndroidId, GPGLeaderboardTimeScope.Today);
                break;
        }
        OnFalseBackFromBackground();
    }

    public void ReportScore(int score, string leaderboardId) {

        string leaderboardAndroidId = PluginManager.GetLocalParameter(leaderboardId);

        PlayGameServices.submitScore(leaderboardAndroidId, score);
    }

    public string GetGameCenterPlayerName () {
    	return PlayGameServices.getLocalPlayerInfo().name;
    }

    /// <summary>
    /// Requests all-time scores; the answer comes through GPGManager's load events and ends in
    /// RecivedWorldRank or OnGetWorldRankFail.
    /// </summary>
    public void GetWorldRank(string leaderboardId) {
        Debug.Log("!!! ANDROID GetWorldRank");
        string leaderboardAndroidId = PluginManager.GetLocalParameter(leaderboardId);
        PlayGameServices.loadScoresForLeaderboard(leaderboardAndroidId, GPGLeaderboardTimeScope.AllTime, false, false);
        OnFalseBackFromBackground();
    }

    /// <summary>
    /// timeScope is ignored; the list of all leaderboards is shown.
    /// </summary>
    public void ShowLeaderboards(LeaderboardTimeScope timeScope) {
        Debug.Log("!!! ANDROID ShowLeaderboards");
        PlayGameServices.showLeaderboards();
        OnFalseBackFromBackground();
    }

    public void GetLeaderboardBestScore(string leaderboardId, LeaderboardTimeScope timeScope) {
    }

    #endregion

    #region Achievements

    /// <summary>
    /// achevemenetId is a local key. The cache is checked first, so a cached achievement makes no
    /// lookup or call; an unmapped key does nothing; only percent of 100 or more unlocks, so 99.5
    /// just logs when debugging.
    /// </summary>
    public void ReportAchievement(string achevemenetId, float percent) {

        if (completeAchievements.Contains(achevemenetId)) {
            return;
        }

        string achevement;
        if(TryGetAchievement (achevemenetId, out achevement)) {

            if(Logger.DEBUG) {
                Logger.Log("Try report achievement " + achevement + " with percent=" + percent);
            }

            if(percent >= 100) {

                completeAchievements.Add(achevemenetId);
                PlayGameServices.unlockAchievement(achevement, true);
            }
        }
    }
    
    public void ResetAchievements() {
        Logger.Log("NOT IMPLEMENTED ON ANDROID: ResetAchievements");
    }

    public void ShowAchievements() {
        PlayGameServices.showAchievements();
        OnFalseBackFromBackground();
    }

    #endregion

    #region try get methods for parameters

    /// <summary>
    /// Gives false and a null leaderboard when PluginManager has no mapping for the key, logging
    /// that when debugging.
    /// </summary>
    private bool TryGetLeaderboard(string leaderboardId, out string leaderboard) {

	    leaderboard = PluginManager.GetLocalParameter(leaderboardId);

	    if (leaderboard == null) {
	        if(Logger.DEBUG) {
	            Logger.Log("Plugin Manager dont have leaderboard=" + leaderboardId + " in file with local parameters, please add this tag to local parameters file");
	        }
	        return false;
	    }

	    return true;
	}

    /// <summary>
    /// Same lookup as TryGetLeaderboard, used by ReportAchievement to skip keys with no platform
    /// id.
    /// </summary>
    private bool TryGetAchievement(string achievementId, out string achievement) {

        achievement = PluginManager.GetLocalParameter(achievementId);

        if (achievement == null) {
            if(Logger.DEBUG) {
                Logger.Log("Plugin Manager dont have achievement=" + achievementId + " in file with local parameters, please add this tag to local parameters file");
            }
            return false;
        }
        return true;
    }

	#endregion

	/// <summary>
	/// Unity calls this on both pause and resume; only a pause while sign-in runs raises the event.
	/// </summary>
	private void OnApplicationPause(bool pause ) {
		if (pause == true && loginInProgress == true) {
			OnFalseBackFromBackground();
		}
	}
}
