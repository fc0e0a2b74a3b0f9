// Stands in for the ad network's SDK: its more-games page and its banner, reported on standard
// output and kept as state.
using System;

namespace Device
{
    public static class AdNetwork
    {
        public static bool BannerVisible { get; private set; }

        // The page is full screen; the stand-in has no player to browse it, so it closes at once.
        public static void ShowMoreGames()
        {
            Console.WriteLine("AdNetwork: more games shown");
            Console.WriteLine("AdNetwork: more games closed");
        }

        public static void ShowBanner()
        {
            BannerVisible = true;
            Console.WriteLine("AdNetwork: banner shown");
        }

        public static void HideBanner()
        {
            BannerVisible = false;
            Console.WriteLine("AdNetwork: banner hidden");
        }
    }
}
