// Stand-in for Google Play Services Ads (Android.Gms.Ads), which is not served: it shows no ad. An
// AdView keeps the unit, the size and the requests it was given; an InterstitialAd is loaded after
// LoadAd, and showing it closes it at once, which calls its listener's OnAdClosed.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdClosed()
        {
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50, "BANNER"), LargeBanner = new AdSize(320, 100, "LARGE_BANNER"),
            MediumRectangle = new AdSize(300, 250, "MEDIUM_RECTANGLE"), FullBanner = new AdSize(468, 60, "FULL_BANNER"),
            Leaderboard = new AdSize(728, 90, "LEADERBOARD"), SmartBanner = new AdSize(-1, -2, "SMART_BANNER");

        readonly string name;

        public AdSize(int width, int height, string name)
        {
            Width = width;
            Height = height;
            this.name = name;
        }

        public int Width { get; }
        public int Height { get; }

        public override string ToString() => name;
    }

    public class AdRequest
    {
        public IList<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string device)
            {
                request.TestDevices.Add(device);
                return this;
            }

            public AdRequest Build() => request;
        }
    }

    public class AdView : Android.Views.ViewGroup
    {
        public AdView(Context context) : base(context)
        {
        }

        public string AdUnitId { get; set; }
        public AdSize AdSize { get; set; }
        public IList<AdRequest> Requests { get; } = new List<AdRequest>();

        public void LoadAd(AdRequest request) => Requests.Add(request);
    }

    public class InterstitialAd : IDisposable
    {
        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// The real ad loads in the background and can fail, so IsLoaded stays false for a while or
        /// stays false; this stub marks it loaded as soon as LoadAd returns.
        /// </summary>
        public void LoadAd(AdRequest request) => IsLoaded = true;

        public void Show()
        {
            if (!IsLoaded)
                return;
            IsLoaded = false;
            AdListener?.OnAdClosed();
        }

        public void Dispose()
        {
        }
    }
}
