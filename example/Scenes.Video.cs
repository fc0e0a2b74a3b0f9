using UnityEngine;

/// <summary>
/// Game Center and replay video: the leaderboard manager of each scene, the leaderboard,
/// achievement and video buttons of the main menu, the game's pause button, the end menu's replay
/// buttons and the replay thumbnail of the game scene.
/// </summary>
public static partial class Scenes
{
    static partial void MenuSceneVideo(GameObject root)
    {
        Child(root, "LeaderboardManager", typeof(LeaderboardManager));
        GameObject main = root.transform.Find("MainMenu").gameObject;
        MenusButton<Button>(main, "Leaderboards", 6.5f, 2).AddComponent<OpenLeaderbordsCommand>();
        MenusButton<Button>(main, "CurrentLeaderboard", 6.5f, 1).AddComponent<OpenCurrentLeaderbordsCommand>();
        MenusButton<Button>(main, "Achievements", 6.5f, 0).AddComponent<OpenAchievementsCommand>();
        MenusButton<Button>(main, "RegisterAchievement", 6.5f, -1).AddComponent<RegisterAchievementCommand>();
        MenusButton<Button>(main, "VideoReplays", 6.5f, -2).AddComponent<OpenVideoReplayMenuCommand>();
    }

    static partial void GameSceneVideo(GameObject root)
    {
        Child(root, "LeaderboardManager", typeof(LeaderboardManager));
        // The way to the pause menu and back, whose opening pauses the recording.
        OpenMenuCommand pause = MenusButton<Button>(root.transform.Find("GameMenu").gameObject, "Pause", -6.5f, 4.5f).AddComponent<OpenMenuCommand>();
        pause.menuName = "PauseMenu";
        pause.asPopup = true;
        MenusButton<Button>(root.transform.Find("PauseMenu").gameObject, "Resume", 0, 0).AddComponent<CloseMenuCommand>().menuName = "PauseMenu";

        GameObject end = root.transform.Find("EndGameMenu").gameObject;
        MenusButton<Button>(end, "PlayVideoReplay", -6.5f, -3).AddComponent<PlayVideoReplayCommand>();
        MenusButton<Button>(end, "PlayVideoReply", -6.5f, -2).AddComponent<PlayVideoReplyCommand>();
        MenusButton<Button>(end, "CurrentLeaderboard", -6.5f, -1).AddComponent<OpenCurrentLeaderbordsCommand>();
        MenusButton<Button>(end, "ShareVideoReplay", 6.5f, -2).AddComponent<ShareVideoReplayCommand>();
        MenusButton<Button>(end, "ShareVideoReply", 6.5f, -1).AddComponent<ShareVideoReplyCommand>();
        MenusButton<Button>(end, "VideoReplays", 6.5f, 0).AddComponent<OpenVideoReplayMenuCommand>();

        GameObject thumbnail = Child(root, "ReplayThumbnail", typeof(MeshFilter), typeof(MeshRenderer));
        thumbnail.transform.position = new Vector3(-6, 3, 2);
        thumbnail.GetComponent<MeshFilter>().sharedMesh = Quad(2, 1.5f);
        LoadVideoReplayThumbnail load = thumbnail.AddComponent<LoadVideoReplayThumbnail>();
        load.mat = thumbnail.GetComponent<MeshRenderer>().material;
        load.defaultTexturePath = "VideoReplayDefault";
    }
}
