// Stands in for the phone's activity view (the busy indicator of the Etcetera plugin).
using System;

namespace Device
{
    public static class ActivityView
    {
        public static bool Visible { get; private set; }

        public static void Show()
        {
            Visible = true;
            Console.WriteLine("ActivityView: shown");
        }

        public static void Hide()
        {
            Visible = false;
            Console.WriteLine("ActivityView: hidden");
        }
    }
}
