/*
 * Wraps the GameCircle client in a Unity component that initializes the service, reports scores
 * and achievement progress, opens the leaderboard and achievement overlays, and requests the
 * player's rank. Callers pass logical ids, which TryGetLeaderboard and TryGetAchievement translate
 * through PluginManager local parameters into service ids before any service call. Initialize must
 * run first: it creates the completed-achievement set and subscribes the ready handlers, and
 * serviceReadyHandler in turn wires the rank callbacks that raise GetWorldRankSucesfullEvent or
 * GetWorldRankFailEvent. Most actions check AGSClient.IsServiceReady and, when it is false, log
 * and call AGSClient.Init again instead of queuing the request.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AmazonGameCircleProvider : MonoBehaviour
{

    /// <summary>
    /// Occurs when get world rank sucesfull event.
    /// </summary>
    public event AdActionString GetWorldRankSucesfullEvent;

    /// <summary>
    /// Occurs when get world rank fail event.
    /// </summary>
    public event AdAction GetWorldRankFailEvent;

    /// <summary>
    /// Raised by ShowAchievements after it opens the overlay, and by OnApplicationPause when the
    /// app pauses while loginInProgress is set.
    /// </summary>
    public event AdAction FalseBackFromBackgroundEvent;

    /// <summary>
    /// Called when on false back from background.
    /// </summary>
    private void OnFalseBackFromBackground()
    {
        if (this.FalseBackFromBackgroundEvent != null)
        {
            this.FalseBackFromBackgroundEvent();
        }
    }

    /// <summary>
    /// Called when the world rank was received.
    /// </summary>
    /// <param name='score'>
    /// The rank.
    /// </param>
    protected void OnGetWorldRankSucesfull(string score)
    {
        if (this.GetWorldRankSucesfullEvent != null)
        {
            this.GetWorldRankSucesfullEvent(score);
        }
    }

    protected void OnGetWorldRankFail()
    {
        if (this.GetWorldRankFailEvent != null)
        {
            this.GetWorldRankFailEvent();
        }
    }

    /// <summary>
    /// Records each unlocked achievement by turning its service id back into the local parameter
    /// key, so the set holds the same logical ids that IsAchievementReached and ReportAchievement
    /// receive. Locked entries are skipped, and the set is only added to here;
    /// ResetAchievementsCompleted empties it.
    /// </summary>
    private void GetAchievementList(List<AGSAchievement> achievementList)
    {
        if (this.completeAchievements == null)
            this.completeAchievements = new HashSet<string>();
        if (Logger.DEBUG)
        {
            Logger.Log("GET ACHIEVEMENTS LIST");
        }
        for (int i = 0; i != achievementList.Count; ++i)
        {
            if (achievementList[i].isUnlocked)
                this.completeAchievements.Add(PluginManager.GetLocalParameterKey(achievementList[i].id));
        }
    }

    /// <summary>
    /// Returns false both before the set exists and for ids not recorded, so a caller cannot tell a
    /// state that is not yet known from a locked achievement.
    /// </summary>
    public bool IsAchievementReached(string achievementId)
    {
        if (this.completeAchievements == null)
        {
            return false;
        }
        if (this.completeAchievements.Contains(achievementId))
        {
            return true;
        }
        return false;
    }

    private void ResetAchievementsCompleted()
    {
        if (this.completeAchievements == null)
            this.completeAchievements = new HashSet<string>();
        this.completeAchievements.Clear();
    }

    /// <summary>
    /// Only the rank is forwarded; leaderboardId and score are not read. A rank of 42 becomes the
    /// string "42" through concatenation with an empty string.
    /// </summary>
    void RecivedWorldRank(string leaderboardId, int rank, long score)
    {
        Debug.Log("RecivedWorldRank");
        OnGetWorldRankSucesfull(rank + string.Empty);
    }

    /// <summary>
    /// Both error strings are dropped; listeners get only the parameterless fail event.
    /// </summary>
    void FailToReciveWorldRank(string error, string error2)
    {
        Debug.Log("FailToReciveWorldRank");
        OnGetWorldRankFail();
    }

    private bool loginInProgress;

    private bool isReadyGC;

    private HashSet<string> completeAchievements;

    public void Initialize(Transform parent)
    {
        if (parent != null)
        {
            this.transform.parent = parent;
        }
        // Creates the set only when it is missing, so calling Initialize again keeps achievements
        // already recorded.
        if (this.completeAchievements == null)
            this.completeAchievements = new HashSet<string>();
        loginInProgress = false;
        if (Logger.DEBUG)
        {
            Logger.Log("Initializing GameCircle");
        }
        GameObject gameCircle = new GameObject("GameCircleManager", typeof(GameCircleManager));

        // The handlers are attached before Init so that a ready or not-ready notification raised
        // during or after Init is caught.
        AGSClient.ServiceReadyEvent += serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
        AGSClient.Init(true, true, false);
        Debug.Log("ABBA isServiceReady: " + AGSClient.IsServiceReady());
    }

    private void serviceNotReadyHandler(string error)
    {
        if (Logger.DEBUG)
        {
            Logger.Log("Service is not ready");
        }
        this.isReadyGC = false;
    }

    /// <summary>
    /// The local-player score callbacks are attached here, so RecivedWorldRank and
    /// FailToReciveWorldRank can only run after a ready notification. isReadyGC is written here and
    /// in serviceNotReadyHandler, while the methods below query AGSClient.IsServiceReady directly.
    /// </summary>
    private void serviceReadyHandler()
    {
        if (Logger.DEBUG)
        {
            Logger.Log("Service is ready ");
        }
        this.isReadyGC = true;
        AGSLeaderboardsClient.RequestLocalPlayerScoreFailedEvent += this.FailToReciveWorldRank;
        AGSLeaderboardsClient.RequestLocalPlayerScoreSucceededEvent += this.RecivedWorldRank;
    }

    public void Initialize()
    {
        this.Initialize(null);
    }

    /// <summary>
    /// Opens the overlay for all leaderboards regardless of the arguments; unlike ShowLeaderboards,
    /// it does nothing and retries nothing when the service is not ready.
    /// </summary>
    public void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope)
    {
        if (AGSClient.IsServiceReady())
        {
            AGSLeaderboardsClient.ShowLeaderboardsOverlay(); //Show all Leaderboards
        }
    }

    /// <summary>
    /// An id with no local parameter is ignored apart from the debug log. When the service is not
    /// ready the score is not kept; only Init is retried, so the caller must report again later.
    /// </summary>
    public void ReportScore(int score, string leaderboardId)
    {
        string parameter;
        if (this.TryGetLeaderboard(leaderboardId, out parameter))
        {
            if (AGSClient.IsServiceReady())
            {
                AGSLeaderboardsClient.SubmitScore(parameter, score, 0);   //Submit a score to GC

            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("GameCircle not ready yet");
                }
                AGSClient.Init(true, true, false);
            }
        }
    }

    public string GetGameCenterPlayerName()
    {
        if (Logger.DEBUG)
        {
            Logger.Log("GetGameCenterPlayerName NOT IMPLEMENTED ON KINDLE");
        }
        return string.Empty;
    }

    /// <summary>
    /// Requests the player's daily global score, and the answer comes back asynchronously through
    /// RecivedWorldRank or FailToReciveWorldRank. When the service is not ready nothing is retried
    /// and neither event is raised.
    /// </summary>
    public void GetWorldRank(string leaderboardId)
    {
        string parameter;
        if (this.TryGetLeaderboard(leaderboardId, out parameter))
        {
            if (AGSClient.IsServiceReady())
            {
                AGSLeaderboardsClient.RequestLocalPlayerScore(parameter, LeaderboardScope.GlobalDay, 0);   //Get local rank from GC
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("GameCircle not ready yet");
                }
            }
        }
    }
    public void ShowLeaderboards(LeaderboardTimeScope timeScope)
    {
        if (AGSClient.IsServiceReady())
        {
            if (Logger.DEBUG)
            {
                Logger.Log("AmazonGameCircleProvider: ShowLeaderboards");
            }
            AGSLeaderboardsClient.ShowLeaderboardsOverlay(); //Show all Leaderboards
        }
        else
        {
            if (Logger.DEBUG)
            {
                Logger.Log("GameCircle not ready yet");
            }
            AGSClient.Init(true, true, false);
        }

    }

    /// <summary>
    /// Expects Initialize to have created completeAchievements. Ids already in the set return
    /// before any lookup or service call.
    /// </summary>
    public void ReportAchievement(string achevemenetId, float percent)
    {
        if (this.completeAchievements.Contains(achevemenetId))
            return;
        string parameter;
        if (this.TryGetAchievement(achevemenetId, out parameter))
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Try report achievement " + parameter + " with percent=" + percent);
            }
            if (AGSClient.IsServiceReady())
            {
                AGSAchievementsClient.UpdateAchievementProgress(parameter, percent, 0);
                // Progress of 100 or more that was sent marks the id complete, so later calls for
                // the same id return early.
                if (percent >= 100f)
                {
                    this.completeAchievements.Add(achevemenetId);
                }
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("GameCircle not ready yet");
                }
                // The progress is dropped here as well, and the id stays unrecorded, so a later
                // call with the same values will try again.
                AGSClient.Init(true, true, false);
            }
        }
    }

    public void ResetAchievements()
    {
        if (Logger.DEBUG)
        {
            Logger.Log("ResetAchievements NOT IMPLEMENTED ON KINLDE");
        }
    }

    public void ShowAchievements()
    {
        if (AGSClient.IsServiceReady())
        {
            AGSAchievementsClient.ShowAchievementsOverlay(); //Open GC Achievement overlay
            // FalseBackFromBackgroundEvent is raised immediately after the overlay is requested,
            // before any pause occurs.
            this.OnFalseBackFromBackground();
        }
        else
        {
            if (Logger.DEBUG)
            {
                Logger.Log("GameCircle not ready yet");
            }
            AGSClient.Init(true, true, false);
        }
    }

    /// <summary>
    /// For example, if the local parameters map "best_score" to a service id, that id is written
    /// out and true is returned; an unmapped id yields null and false. TryGetAchievement follows
    /// the same rule for achievements.
    /// </summary>
    private bool TryGetLeaderboard(string leaderboardId, out string leaderboard)
    {
        leaderboard = PluginManager.GetLocalParameter(leaderboardId);
        if (leaderboard == null)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Plugin Manager dont have leaderboard=" + leaderboardId + " in file with local parameters, please add this tag to local parameters file");
            }
            return false;
        }
        return true;
    }

    private bool TryGetAchievement(string achievementId, out string achievement)
    {
        achievement = PluginManager.GetLocalParameter(achievementId);
        if (achievement == null)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Plugin Manager dont have achievement=" + achievementId + " in file with local parameters, please add this tag to local parameters file");
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// The event is raised only on a pause (pause true) while loginInProgress is set; resuming
    /// never raises it.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause && this.loginInProgress)
        {
            this.OnFalseBackFromBackground();
        }
    }
}
