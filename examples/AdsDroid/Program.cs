// Does the Android platform's part for CYNERO.Programming.Ads.Droid on the stand-ins: finds the
// renderer registered for Banner and hands it a Banner, then gets the interstitial registered for
// IInterstitial and shows it.
using System;
using Android.Gms.Ads;
using CYNERO.Programming.Ads;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

FormsHost.PlatformServices.Init();
Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });

var renderer = (ViewRenderer<Banner, AdView>)Activator.CreateInstance(Registrar.Registered.GetHandlerType(typeof(Banner)), Android.App.Application.Context);
var banner = new Banner();
renderer.SetElement(banner);
banner.AndroidAdsID = "ca-app-pub-3940256099942544/6300978111";
banner.AndroidAdsSize = BannerSize.AdmobLarge;
banner.LoadAd();
Console.WriteLine($"{renderer.GetType().Name}: AdView unit {renderer.Control.AdUnitId}, size {renderer.Control.AdSize}, requests {renderer.Control.Requests.Count}");

var interstitial = DependencyService.Get<IInterstitial>();
interstitial.Create(null, "ca-app-pub-3940256099942544/1033173712", null, null);
interstitial.OnAdClosed = (sender, e) => Console.WriteLine("Interstitial: OnAdClosed");
Console.WriteLine($"Interstitial: unit {interstitial.AdUnitID}, ready {interstitial.IsReady}");
if (interstitial.IsReady)
    interstitial.Show();
Console.WriteLine($"Interstitial: ready {interstitial.IsReady}");
