/*
 * Opens the named menu on top, without closing the current menu first.
 */
using UnityEngine;

public class OpenMenuOnTopCommand : ButtonCommand
{
    public string menuName;

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);
        MenuManager.Instance.EnableMenu(menuName, true, false);
    }
}
