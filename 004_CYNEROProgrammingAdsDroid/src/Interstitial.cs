/*
 * Android implementation of IInterstitial, registered with the Xamarin.Forms DependencyService,
 * that wraps one InterstitialAd. Create has to run before the other members, because they all use
 * the ad it builds. It sets the Android unit ID, ignores the other platform IDs, attaches the
 * listener and starts the first load. Close events reach callers through the listener's OnClosed
 * handler.
 */
using System;
using Android.Gms.Ads;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(CYNERO.Programming.Ads.Droid.Interstitial))]
namespace CYNERO.Programming.Ads.Droid
{
    class Interstitial : IInterstitial
	{
        protected InterstitialAd ads;
        public EventHandler OnAdClosed
        {
            set {
                listener.OnClosed = value;
                // Reassigning the listener keeps the ad bound to it after a handler change.
                ads.AdListener = listener;
            } get { return listener.OnClosed; }
        }
        public string AdUnitID
        {
            set { ads.AdUnitId = value; }
            get { return ads.AdUnitId; }
        }

        /// <summary>
        /// True only once a requested ad has finished loading.
        /// </summary>
        public bool IsReady { get { return ads.IsLoaded; } }

        protected AndroidAdListener listener = new AndroidAdListener();

        public void Create(string iOSUnitID, string AndroidUnitID, string WindowsAppID, string WindowsUnitID)
        {
            ads = new InterstitialAd(Application.Context);
            ads.AdUnitId = AndroidUnitID;
            ads.AdListener = listener;
            Reload();
        }

        public void Reload()
        {
            ads.LoadAd(new AdRequest.Builder().AddTestDevice("B3EEABB8EE11C2BE770B684D95219ECB").Build());
        }

        public void Show()
        {
            ads.Show();
        }

        public void Dispose()
        {
            ads.Dispose();
        }
    }
}
