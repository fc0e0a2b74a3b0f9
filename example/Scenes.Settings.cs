using System;
using UnityEngine;

/// <summary>
/// The settings part of the menu scene: the kept audio manager with a clip per sound, the driving
/// input, and the "Settings" menu (opened from the main menu) with the sound and music switches and
/// sliders, the gearshift switch and the steering choices. The steering setups and their manager
/// live in the menu, so its switches wake before the setup is chosen.
/// </summary>
public static partial class Scenes
{
    static partial void MenuSceneSettings(GameObject root)
    {
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.sounds = Array.ConvertAll(Enum.GetNames(typeof(Sound)), s => new AudioClip(s));
        audio.music = new AudioClip("MenuMusic");
        Child(root, "PlayerInput", typeof(PlayerInput));

        Transform main = root.transform.Find("MainMenu");
        if (main != null) {
            MenusButton<Button>(main.gameObject, "Settings", -6, -2).AddComponent<OpenMenuCommand>().menuName = "Settings";
        }
        GameObject menu = MenuOf(root, "Settings", "SETTINGS");

        GameObject steering = Child(menu, "Steering");
        SteeringOptionsManager options = steering.AddComponent<SteeringOptionsManager>();
        options.setups = new[] { Setup(SteeringSetupName.Car, SteeringHand.Right, 0), Setup(SteeringSetupName.Boat, SteeringHand.Left, 1) };
        options.defaultSetup = SteeringSetupName.Car;
        steering.AddComponent<SteeringButtonsControll>();

        AudioSwitch(menu, "Sound", PrefNames.Sound, 1f, 2);
        AudioSwitch(menu, "Music", PrefNames.Music, 0.8f, 1);
        MenusButton<SwitchButton>(menu, "Gearshift", -6, 0).AddComponent<GearshiftButtonCommand>().pref = PrefNamesInt.ManualGearBox;
        MenusButton<SwitchButton>(menu, "HandRight", -6, -1).AddComponent<SetSteeringLayoutHandCommand>().handValue = SteeringHand.Right;
        MenusButton<SwitchButton>(menu, "HandLeft", -3, -1).AddComponent<SetSteeringLayoutHandCommand>().handValue = SteeringHand.Left;
        for (int i = 0; i < 3; i++) {
            MenusButton<SwitchButton>(menu, "Type" + i, -6 + 3 * i, -2).AddComponent<SetSteeringLayoutTypeCommand>().typeValue = i;
        }

        GameObject layouts = Child(menu, "Layouts");
        layouts.transform.localPosition = new Vector3(4, -3, 0);
        for (int i = 0; i < 3; i++) {
            MenusLabel(layouts, "Layout" + i, "LAYOUT " + (i + 1), 0, 0);
        }
        EnablingStateControll layoutControll = layouts.AddComponent<EnablingStateControll>();
        ChangeSteeringLayoutButtonCommand previous = MenusButton<DelayButton>(menu, "LayoutPrevious", 1, -3).AddComponent<ChangeSteeringLayoutButtonCommand>();
        previous.steeringControll = layoutControll;
        previous.direction = ChangeSteeringLayoutButtonCommand.ChangeDirection.Decrease;
        ChangeSteeringLayoutButtonCommand next = MenusButton<DelayButton>(menu, "LayoutNext", 7, -3).AddComponent<ChangeSteeringLayoutButtonCommand>();
        next.steeringControll = layoutControll;
        next.direction = ChangeSteeringLayoutButtonCommand.ChangeDirection.Increase;
    }

    static SteeringSetup Setup(SteeringSetupName name, SteeringHand hand, int type)
    {
        SteeringSetup setup = new SteeringSetup();
        setup.name = name;
        setup.defaultHand = hand;
        setup.defaultType = type;
        return setup;
    }

    /// <summary>
    /// The switch turns the volume to valueOn or off; the slider after it, along 4 units, sets
    /// 0..valueOn, so both agree on the pref they share.
    /// </summary>
    static void AudioSwitch(GameObject menu, string name, PrefNames pref, float valueOn, float y)
    {
        GameObject button = MenusButton<SwitchButton>(menu, name, -6, y);
        button.GetComponent<SwitchButton>().defaultState = true;
        AudioSwitchButtonCommand command = button.AddComponent<AudioSwitchButtonCommand>();
        command.pref = pref;
        command.valueOn = valueOn;

        GameObject slider = Child(menu, name + "Slider", typeof(BoxCollider), typeof(ObserverCollider));
        slider.GetComponent<BoxCollider>().size = new Vector3(4, 1, 1);
        slider.transform.localPosition = new Vector3(-1, y, 0);
        AudioSlider audioSlider = slider.AddComponent<AudioSlider>();
        audioSlider.pref = pref;
        audioSlider.maxSensitivity = valueOn;
        audioSlider.knob = MenusLabel(slider, "Knob", "|", 2, 0).transform;
    }
}
