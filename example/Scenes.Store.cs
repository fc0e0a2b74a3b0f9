using IAP;
using UnityEngine;

/// <summary>
/// The in-app store of the menu scene: the Store menu (restore, unlock all levels, the items owned
/// or reachable with stars) with its button in the main menu; in both scenes, the watchers that
/// open "StarUnlockCongratulations" when stars unlock an item.
/// </summary>
public static partial class Scenes
{
    static partial void MenuSceneStore(GameObject root)
    {
        GameObject main = root.transform.Find("MainMenu").gameObject;
        MenusButton<Button>(main, "Store", -3, -4).AddComponent<OpenMenuCommand>().menuName = "Store";

        GameObject store = MenusMenu(root, "Store", "STORE", false);
        MenusButton<Button>(store, "Restore", -4, -3).AddComponent<RestorePurchaseCommand>();
        MenusButton<Button>(store, "UnlockAllLevels", 0, -3).AddComponent<UnlockAllLevelsCommand>();
        MenusButton<Button>(store, "Close", 4, -3).AddComponent<CloseMenuCommand>().menuName = "Store";

        // One line per item with a star price: shown while owned or while the stars reach it.
        GameObject items = Child(store, "Items");
        ShowElementWithIAPAndStars show = items.AddComponent<ShowElementWithIAPAndStars>();
        show.iapID = new IAPItemID[IAPStoreData.starRequirements.Count];
        show.elements = new GameObject[show.iapID.Length];
        int i = 0;
        foreach (var requirement in IAPStoreData.starRequirements) {
            show.iapID[i] = requirement.Key;
            show.elements[i] = MenusLabel(items, requirement.Key.ToString(), requirement.Key.ToString().Substring(4).ToUpper() + " (" + requirement.Value + " STARS)", 0, 2 - i);
            i++;
        }
        StarUnlocks(root);
    }

    /// <summary>Stars are won in a level, so the game scene watches them too.</summary>
    static partial void GameSceneStore(GameObject root)
    {
        StarUnlocks(root);
    }

    /// <summary>The "StarUnlockCongratulations" menu and one watcher per item with a star price.</summary>
    static void StarUnlocks(GameObject root)
    {
        MenusButton<Button>(MenusMenu(root, "StarUnlockCongratulations", "UNLOCKED", false), "Close", 0, -2).AddComponent<CloseMenuCommand>().menuName = "StarUnlockCongratulations";
        GameObject watchers = Child(root, "StarUnlocks");
        foreach (IAPItemID item in IAPStoreData.starRequirements.Keys) {
            watchers.AddComponent<OpenMenuOnStarUnlock>().itemID = item;
        }
    }
}
