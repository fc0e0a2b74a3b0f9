/*
 * Base type for tool settings assets, sharing a settings folder path.
 */
using UnityEngine;

public class ToolSettings : ScriptableObject
{
    protected static readonly string SETTINGS_FOLDER = "/Settings/";
}
