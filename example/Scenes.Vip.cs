using UnityEngine;

/// <summary>
/// The VIP club part of the menu scene: the "VIP" menu with the address field, Send and Skip, the
/// "VIPThanks" menu, and the VipClub object that asks the game's server and opens them.
/// </summary>
public static partial class Scenes
{
    static partial void MenuSceneVip(GameObject root)
    {
        GameObject vip = MenuOf(root, "VIP", "VIP CLUB");
        GameObject thanks = MenuOf(root, "VIPThanks", "THANK YOU");
        if (thanks.transform.Find("Close") == null) {
            MenusButton<Button>(thanks, "Close", 0, -2).AddComponent<CloseMenuCommand>().menuName = "VIPThanks";
        }

        GameObject mail = MenusButton<Button>(vip, "Mail", 0, 1);
        mail.AddComponent<exSpriteFont>();
        GameObject send = MenusButton<Button>(vip, "Send", -2, -1);
        send.AddComponent<exSpriteBorder>();
        GameObject skip = MenusButton<Button>(vip, "Skip", 2, -1);
        skip.AddComponent<CloseMenuCommand>().menuName = "VIP";

        VipClub club = Child(root, "VipClub").AddComponent<VipClub>();
        club.maxTextWidth = 10f;
        club.textMail = mail.GetComponent<exSpriteFont>();
        club.textField = mail.GetComponent<Button>();
        club.skipButton = skip.GetComponent<Button>();
        club.sendButton = send.GetComponent<Button>();
        club.sendBorder = send.GetComponent<exSpriteBorder>();
        club.sendFont = MenusLabel(send, "Caption", "SEND", 0, 0).GetComponent<exSpriteFont>();
        club.sendActiveColor = new Color(1f, 0.8f, 0f, 1f);
    }

    /// <summary>The menu of that name if the menus part made it, else a new closed one.</summary>
    static GameObject MenuOf(GameObject root, string name, string title)
    {
        Transform found = root.transform.Find(name);
        return found != null ? found.gameObject : MenusMenu(root, name, title, false);
    }
}
