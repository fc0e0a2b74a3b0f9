/*
 * Editor-tool settings: which sections are shown, the last selected scenery and its name.
 */
using UnityEngine;

[System.Serializable]
public class  SceneryManagerSettings : ToolSettings 
{
    public static readonly string settingsAsset = "SceneManagerSettings.asset";

    public bool showMain = true;
    public bool showSave = true;
    public bool showLoad = true;
    public bool showMisc;
    public int lastSelectedScenery;
    public string sceneryName;
}
