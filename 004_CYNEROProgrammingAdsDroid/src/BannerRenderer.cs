/*
 * Renders a Xamarin.Forms Banner as an Android AdView. When an element first attaches and no
 * native control exists yet, an AdView is created; after that, each element property change goes
 * through SetElementProperty. That method copies the ad unit ID and size onto the view and
 * requests an ad when the reload token changes. The local reloadToken holds the token of the last
 * load, so a token that differs from it triggers a load even during an unrelated property change.
 */
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Android.Gms.Ads;
using Android.Content;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CYNERO.Programming.Ads.Banner), typeof(CYNERO.Programming.Ads.Droid.BannerRenderer))]
namespace CYNERO.Programming.Ads.Droid
{
    public class BannerRenderer : ViewRenderer<Banner, AdView>
    {
        byte reloadToken;
        public BannerRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Banner> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                // Starting from 0 means a nonzero element token forces a load on the next property
                // change: element token 3, local 0, so LoadAd runs and the local copy becomes 3.
                reloadToken = 0;

                SetNativeControl(new AdView(Context));

                // WrapContent lets the view take the size of the loaded ad rather than a fixed
                // size.
                Control.LayoutParameters.Height = LayoutParams.WrapContent;
                Control.LayoutParameters.Width = LayoutParams.WrapContent;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(sender, args);

            SetElementProperty(args);
        }

        protected void SetElementProperty(PropertyChangedEventArgs args)
        {
            if (Banner.IsProperty(args, Banner.AndroidAdsIDProperty))
            {
                Control.AdUnitId = Element.AndroidAdsID;
            }

            if (Banner.IsProperty(args, Banner.AndroidAdsSizeProperty))
            {
                Control.AdSize = ToAndroidAdsSize(Element.AndroidAdsSize);
            }

            // The second test catches token changes that were not reported as their own property
            // change.
            if (args.PropertyName == Banner.ReloadTokenProperty.PropertyName || reloadToken != Element.ReloadToken)
            {
                Control.LoadAd(new Android.Gms.Ads.AdRequest.Builder().AddTestDevice("B3EEABB8EE11C2BE770B684D95219ECB").Build());
                // Recording the token stops later unrelated property changes from reloading the
                // same ad.
                reloadToken = Element.ReloadToken;
            }
        }
        /// <summary>
        /// Unlisted values, including AdmobAndroidSmart, fall back to SmartBanner.
        /// </summary>
        public static AdSize ToAndroidAdsSize(byte size)
        {
            switch (size)
            {
                case BannerSize.AdmobStandard: return AdSize.Banner;
                case BannerSize.AdmobLarge: return AdSize.LargeBanner;
                case BannerSize.AdmobLeaderboard: return AdSize.Leaderboard;
                case BannerSize.AdmobMediumRectangle: return AdSize.MediumRectangle;
                case BannerSize.AdmobFullSize: return AdSize.FullBanner;
                case BannerSize.AdmobAndroidSmart:
                default: return AdSize.SmartBanner;
            }
        }
    }
}
