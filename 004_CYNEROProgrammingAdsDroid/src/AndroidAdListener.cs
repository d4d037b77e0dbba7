using System;
using Android.Gms.Ads;

namespace CYNERO.Programming.Ads.Droid
{
    public class AndroidAdListener : AdListener
    {
        public EventHandler OnClosed
        {
            get;
            set;
        }
        public override void OnAdClosed()
        {
            // Let the Xamarin.Forms know that the interstitial has been closed
            base.OnAdClosed();
            // Only fires when a handler has been set.
            OnClosed?.Invoke(this, new EventArgs());
        }
    }
}
