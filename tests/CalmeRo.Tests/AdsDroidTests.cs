/*
 * Checks the Android side of the ad library: the banner renderer that Xamarin.Forms picks for a
 * Banner, its table of ad sizes, and the interstitial reached through DependencyService. Render
 * registers every type marked with ExportRendererAttribute. It then creates the handler registered
 * for Banner with the application context, and only after that attaches the banner with
 * SetElement.
 */
using System;
using Android.Gms.Ads;
using CYNERO.Programming.Ads;
using CYNERO.Programming.Ads.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace CalmeRo.Tests
{
    public class AdsDroidTests
    {
        public AdsDroidTests() => FormsHost.PlatformServices.Init();

        static BannerRenderer Render(Banner banner)
        {
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            var renderer = (BannerRenderer)Activator.CreateInstance(Registrar.Registered.GetHandlerType(typeof(Banner)), Android.App.Application.Context);
            renderer.SetElement(banner);
            return renderer;
        }

        [Fact]
        public void RendererGivesTheAdViewTheBannersUnitSizeAndReloads()
        {
            var banner = new Banner();
            var renderer = Render(banner);
            // A fresh banner asks the ad view for nothing when it is attached; only LoadAd adds a
            // request.
            Assert.Empty(renderer.Control.Requests);
            banner.AndroidAdsID = "unit";
            banner.AndroidAdsSize = BannerSize.AdmobLarge;
            Assert.Equal("unit", renderer.Control.AdUnitId);
            Assert.Same(AdSize.LargeBanner, renderer.Control.AdSize);
            banner.LoadAd();
            Assert.Single(renderer.Control.Requests);

            // A banner whose ReloadToken is already set before it is attached is loaded once at
            // attach. A later change to its ad unit ID does not load it again.
            var early = Render(new Banner { ReloadToken = 3, AndroidAdsID = "early", AndroidAdsSize = BannerSize.AdmobLeaderboard });
            Assert.Single(early.Control.Requests);
            Assert.Equal("early", early.Control.AdUnitId);
            Assert.Same(AdSize.Leaderboard, early.Control.AdSize);
            early.Element.AndroidAdsID = "other";
            Assert.Single(early.Control.Requests);
        }

        [Fact]
        public void EachSizeCodeMapsToItsAdSize()
        {
            Assert.Same(AdSize.Banner, BannerRenderer.ToAndroidAdsSize(BannerSize.AdmobStandard));
            Assert.Same(AdSize.LargeBanner, BannerRenderer.ToAndroidAdsSize(BannerSize.AdmobLarge));
            Assert.Same(AdSize.MediumRectangle, BannerRenderer.ToAndroidAdsSize(BannerSize.AdmobMediumRectangle));
            Assert.Same(AdSize.FullBanner, BannerRenderer.ToAndroidAdsSize(BannerSize.AdmobFullSize));
            Assert.Same(AdSize.Leaderboard, BannerRenderer.ToAndroidAdsSize(BannerSize.AdmobLeaderboard));
            Assert.Same(AdSize.SmartBanner, BannerRenderer.ToAndroidAdsSize(BannerSize.AdmobAndroidSmart));
            // 9 is no named size code, and it falls back to the smart banner.
            Assert.Same(AdSize.SmartBanner, BannerRenderer.ToAndroidAdsSize(9));
        }

        [Fact]
        public void InterstitialLoadsShowsAndCloses()
        {
            var interstitial = DependencyService.Get<IInterstitial>(DependencyFetchTarget.NewInstance);
            // Of the four IDs, the Android implementation keeps the second one as its ad unit.
            interstitial.Create("ios", "android", "windows", "windows unit");
            Assert.Equal("android", interstitial.AdUnitID);
            Assert.True(interstitial.IsReady);
            bool closed = false;
            // Show calls OnAdClosed before it returns, and the interstitial is no longer ready
            // afterwards.
            interstitial.OnAdClosed = (sender, e) => closed = true;
            interstitial.Show();
            Assert.True(closed);
            Assert.False(interstitial.IsReady);
        }
    }
}
