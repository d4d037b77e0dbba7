namespace CYNERO.Programming.Ads
{
    public static class BannerSize
    {
        #region AdMob ID
        // Banner	320 x 50	Image, Text	Rich media, Video	Recommended * Previously limited, now it can be displayed on Android or iPod with iOS 7 and later.
        public const byte AdmobStandard = 0;

        // Large Banner	320 x 100	Image, Text	Rich media, Video	Recommended
        public const byte AdmobLarge = 1;

        // iPad Rectangle	300 x 250	Image, Text	Rich media, Video	Recommended
        // IAB Medium Rectangle	300 x 250
        public const byte AdmobMediumRectangle = 2;

        // Full Banner	468 x 60	Image, Text	Rich media	Recommended
        // IAB Full Size Banner	468 x 60	Image, Text	Rich media	Recommended
        public const byte AdmobFullSize = 3;

        // iPad Leaderboard	728 x 90	Image, Text	Rich media	Recommended
        // IAB Leaderboard	728 x 90
        // IAB Large Leaderboard	970 x 90	Image, Text	Rich media, Video	Recommended
        public const byte AdmobLeaderboard = 4;
        #endregion


        #region PlatformSide
        /// <summary>Smart Banner - 320x50 or 728x90 depending on the orientation of the device on Android.</summary>
        public const byte AdmobAndroidSmart = 5;

        /// <summary>
        /// This shares value 5 with AdmobAndroidSmart. The codes are read per platform, so the
        /// overlap is harmless, but the values are not unique across the whole class.
        /// </summary>
        public const byte AdmobIOSSmartPortrait = 5;
        public const byte AdmobIOSSmartLandscape = 6;

        /// <summary>
        /// The checks run from widest to narrowest and the first size that fits wins. For example,
        /// a width of 500 returns 480x80. Widths below 300 fall back to the auto size.
        /// </summary>
        public static UWPAdsSize GetWinPhoneAutoSize(double width)
        {
            if (width >= 640.0) return WinPhone640x100;
            if (width >= 480.0) return WinPhone480x80;
            if (width >= 320.0) return WinPhone320x50;
            if (width >= 300.0) return WinPhone300x150;

            return WinPhoneAutoSize;
        }

        /// <summary>
        /// The same first-fit order applies here: a width of 400 gives 300x250, and 200 gives the
        /// tall 160x600. Win300x600 is never returned by this method.
        /// </summary>
        public static UWPAdsSize GetWindowAutoSize(double width)
        {
            if (width >= 728.0) return Win728x90;
            if (width >= 300.0) return Win300x250;
            if (width >= 160.0) return Win160x600;

            return WinAutoSize;
        }

        public static readonly UWPAdsSize WinPhone320x50 = new UWPAdsSize(320, 50); // Standard
        public static readonly UWPAdsSize WinPhone300x150 = new UWPAdsSize(300, 150);
        public static readonly UWPAdsSize WinPhone640x100 = new UWPAdsSize(640, 100);
        public static readonly UWPAdsSize WinPhone480x80 = new UWPAdsSize(480, 80);
        /// <summary>
        /// Built with the parameterless constructor, this marks auto size. Code that tests for it
        /// compares against this field.
        /// </summary>
        public static readonly UWPAdsSize WinPhoneAutoSize = new UWPAdsSize();

        public static readonly UWPAdsSize Win300x250 = new UWPAdsSize(300, 250); // Standard
        public static readonly UWPAdsSize Win728x90 = new UWPAdsSize(728, 90);
        public static readonly UWPAdsSize Win300x600 = new UWPAdsSize(300, 600);
        public static readonly UWPAdsSize Win160x600 = new UWPAdsSize(160, 600);
        public static readonly UWPAdsSize WinAutoSize = new UWPAdsSize();

        #endregion
    }
}
