using IAP;

/// <summary>
/// The game's ads: the more-games page and the banner, through the plugin manager. While an item
/// that locks ads (AdManagerData.adLockingIAP) is owned, no banner is shown.
/// </summary>
public static class AdManager
{
    public static void ShowMoreGames()
    {
        PluginManager.ShowMoreGames();
    }

    public static void ShowBanner()
    {
        foreach (IAPItemID item in AdManagerData.adLockingIAP)
        {
            if (PluginManager.IsInappBought(item.ToString()))
            {
                return;
            }
        }
        PluginManager.ShowBanner();
    }

    public static void HideBanner()
    {
        PluginManager.HideBanner();
    }
}
