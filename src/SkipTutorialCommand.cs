/*
 * On press, marks the tutorial as completed in PlayerPrefs, runs the base handling, then shows the
 * loading menu and loads the scene named by levelName.
 */
using UnityEngine;

public class SkipTutorialCommand : ButtonCommand
{
        public string levelName;

        protected override void HandlePressed(Button button)
        {
                PlayerPrefs.SetInt("TutorialCompleted", 1);
                base.HandlePressed(button);
                MenuManager.Instance.EnableMenu("Loading");
                Debug.Log(">>>>>Load level CMD");
                UnitySceneManager.LoadUnityScene(levelName);
        }
}
