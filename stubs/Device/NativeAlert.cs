// Stands in for the phone's native alert view (UIAlertView): the alert is printed on standard
// output and the host presses one of its buttons (the start's "popup LABEL").
using System;
using System.Collections.Generic;

namespace Device
{
    public static class NativeAlert
    {
        class Alert
        {
            public string[] buttons;
            public Action<string> pressed;
        }

        // Alerts stack: the last one shown is on top and is the one a finger can press.
        static readonly List<Alert> open = new List<Alert>();

        public static void Show(string title, string message, string[] buttons, Action<string> pressed)
        {
            open.Add(new Alert { buttons = buttons, pressed = pressed });
            Console.WriteLine("Popup: " + title + " | " + message + " [" + string.Join("] [", buttons) + "]");
        }

        public static bool Press(string label)
        {
            if (open.Count == 0 || Array.IndexOf(open[open.Count - 1].buttons, label) < 0)
            {
                Console.WriteLine("? no popup button " + label);
                return false;
            }
            Alert alert = open[open.Count - 1];
            open.RemoveAt(open.Count - 1);
            Console.WriteLine("Popup: pressed " + label);
            alert.pressed(label);
            return true;
        }
    }
}
