/*
 * Provides the GUI base, the menus of both scenes, and the helpers every scene part builds with.
 * Menus are made by name, and commands, dimmers and the other parts find them by those same
 * strings. The tap command aims at a button's box center through the GUI camera built here. In
 * this file only MainMenu and GameMenu start open.
 */
using UnityEngine;

/// <summary>
/// The GUI camera with the touch observer, the menu manager, the dimmer, and the menus with their
/// menu commands. MenuManager closes the menus not open at start once the scene is awake.
/// </summary>
public static partial class Scenes
{
    static partial void Gui(GameObject root)
    {
        GameObject cameraObject = Child(root, "GUICamera", typeof(Camera));
        // The camera sits behind the menus at z 0, the dimmer at z 1 and the backgrounds at z 5.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera cam = cameraObject.GetComponent<Camera>();
        cam.orthographic = true;
        // An orthographicSize of 5 shows 10 units of height, so the 14-unit dimmer quad covers the
        // view top to bottom.
        cam.orthographicSize = 5;
        // Commands.Tap projects through this Cam whenever a DragObserver exists.
        cameraObject.AddComponent<DragObserver>().Cam = cam;
        Child(root, "MenuManager", typeof(MenuManager));

        GameObject dimmerObject = Child(root, "Dimmer", typeof(MeshFilter), typeof(MeshRenderer));
        dimmerObject.transform.position = new Vector3(0, 0, 1);
        dimmerObject.GetComponent<MeshFilter>().sharedMesh = Quad(20, 14);
        Dimmer dimmer = dimmerObject.AddComponent<Dimmer>();
        // The list holds names from both scenes: PauseMenu is built by the game scene and
        // StarUnlockCongratulations by the store part.
        dimmer.dimmMenus = new[] { "Info", "News", "VIP", "VIPThanks", "StarUnlockCongratulations", "PauseMenu", "Help" };
        dimmer.animationTime = 0.25f;
        // Each array has four entries, as many as the vertices of the quad from Quad. colorsDimm
        // is half-transparent black and colorsTransparent is fully clear.
        dimmer.colorsDimm = new Color[4];
        dimmer.colorsTransparent = new Color[4];
        for (int i = 0; i < 4; i++) {
            dimmer.colorsDimm[i] = new Color(0, 0, 0, 0.5f);
            dimmer.colorsTransparent[i] = new Color(0, 0, 0, 0);
        }
    }

    static partial void MenuSceneMenus(GameObject root, bool tutorial)
    {
        GameObject bar = Child(root, "TopBar");
        MenusButton<Button>(bar, "Back", -6.5f, 4.5f).AddComponent<MenuBackCommand>();
        MenusButton<SwitchButton>(bar, "HelpToggle", 6.5f, 4.5f).AddComponent<ToggleMenuCommand>().menuName = "Help";
        ToggleMenuOnTopCommand news = MenusButton<SwitchButton>(bar, "NewsToggle", 4.5f, 4.5f).AddComponent<ToggleMenuOnTopCommand>();
        news.menuName = "News";
        news.reactOnMenuOpen = true;

        GameObject main = MenusMenu(root, "MainMenu", "MAIN MENU", true);
        MenusButton<Button>(main, "About", -6, 2).AddComponent<OpenMenuCommand>().menuName = "About";
        // Info is opened as a popup here and again by the Bounce button of the Extras menu.
        OpenMenuCommand info = MenusButton<Button>(main, "Info", -6, 1).AddComponent<OpenMenuCommand>();
        info.menuName = "Info";
        info.asPopup = true;
        MenusButton<Button>(main, "News", -6, 0).AddComponent<OpenMenuOnTopCommand>().menuName = "News";
        OpenMenuWithPlacementCommand extras = MenusButton<Button>(main, "Extras", -6, -1).AddComponent<OpenMenuWithPlacementCommand>();
        extras.menuName = "Extras";
        extras.enabledMenuPosition = OffscreenPlacement.Right;
        extras.disabledMenuPosition = OffscreenPlacement.Left;

        GameObject about = MenusMenu(root, "About", "ABOUT", false);
        MenusButton<Button>(about, "Website", 0, 1).AddComponent<OpenURLCommand>().url = "  http://www.example.com/game \n";

        // Info and News each get a Close button whose menuName names its own menu; Help in this
        // scene has none.
        MenusButton<Button>(MenusMenu(root, "Info", "INFO", false), "Close", 3, -3).AddComponent<CloseMenuCommand>().menuName = "Info";
        MenusButton<Button>(MenusMenu(root, "News", "NEWS", false), "Close", 5, -3).AddComponent<CloseMenuCommand>().menuName = "News";
        MenusMenu(root, "Help", "HELP", false);

        GameObject extrasMenu = MenusMenu(root, "Extras", "EXTRAS", false);
        GameObject lights = MenusButton<SwitchButton>(extrasMenu, "Lights", -2, 2);
        SwitchObjectCommand lightsCommand = lights.AddComponent<SwitchObjectCommand>();
        lightsCommand.stateOn = MenusLabel(lights, "On", "LIGHTS ON", 0, 0);
        lightsCommand.stateOff = MenusLabel(lights, "Off", "LIGHTS OFF", 0, 0);
        // Only the off caption is active at start.
        lightsCommand.stateOn.SetActive(false);
        GameObject rate = MenusButton<CaptionDelayButton>(extrasMenu, "Rate", -2, 0);
        rate.GetComponent<CaptionDelayButton>().text = "RATE US";
        // An empty Caption label becomes the Rate button's child, beside the button's own text.
        MenusLabel(rate, "Caption", "", 0, 0);
        rate.AddComponent<OpenURLCommand>().url = "http://www.example.com/rate";
        OpenMenuCommand bounce = MenusButton<AnimatedButton>(extrasMenu, "Bounce", -2, -2).AddComponent<OpenMenuCommand>();
        bounce.menuName = "Info";
        bounce.asPopup = true;

        MenusButton<Button>(MenusMenu(root, "VIPThanks", "THANK YOU", false), "Close", 0, -2).AddComponent<CloseMenuCommand>().menuName = "VIPThanks";
        MenusMenu(root, "VIP", "VIP CLUB", false);
        MenusMenu(root, "Loading", "LOADING", false);
    }

    static partial void GameSceneMenus(GameObject root)
    {
        // A null title skips the Title label. GameMenu is the only menu made here that opens at
        // start.
        MenusMenu(root, "GameMenu", null, true);
        MenusMenu(root, "PauseMenu", "PAUSE", false);
        MenusButton<Button>(MenusMenu(root, "Help", "HELP", false), "Close", 0, -3).AddComponent<CloseMenuCommand>().menuName = "Help";
        // The end part looks these two up by name and fills them.
        MenusMenu(root, "EndGameMenu", null, false);
        MenusMenu(root, "TutorialEnd", null, false);
        MenusMenu(root, "Loading", "LOADING", false);
    }

    /// <summary>A menu named as the code opens it, with its title if given; one not open at start is closed by MenuManager.</summary>
    public static GameObject MenusMenu(GameObject root, string name, string title, bool open)
    {
        GameObject menu = Child(root, name, typeof(Menu));
        if (title != null) {
            // The title sits at y 3.5, near the top of the 5-unit half-height view.
            MenusLabel(menu, "Title", title, 0, 3.5f);
        }
        menu.GetComponent<Menu>().openOnStart = open;
        return menu;
    }

    /// <summary>A GUI button of type T, 2 x 1 units, at x, y in front of the GUI camera.</summary>
    public static GameObject MenusButton<T>(GameObject parent, string name, float x, float y) where T : Button
    {
        GameObject button = Child(parent, name, typeof(BoxCollider), typeof(exSpriteAnimation), typeof(T));
        // The tap command aims at the center of this box's bounds.
        button.GetComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        button.GetComponent<exSpriteAnimation>().defaultAnimation = ScriptableObject.CreateInstance<exSpriteAnimClip>();
        button.GetComponent<exSpriteAnimation>().defaultAnimation.name = name;
        button.transform.localPosition = new Vector3(x, y, 0);
        return button;
    }

    public static GameObject MenusLabel(GameObject parent, string name, string text, float x, float y)
    {
        GameObject label = Child(parent, name, typeof(exSpriteFont));
        label.GetComponent<exSpriteFont>().text = text;
        // Commit follows the text assignment. EndLabel passes empty text here for labels filled
        // later.
        label.GetComponent<exSpriteFont>().Commit();
        label.transform.localPosition = new Vector3(x, y, 0);
        return label;
    }
}
