/*
 * Contract for an ad object created from per-platform unit IDs, then reloaded, checked with
 * IsReady and shown; OnAdClosed reports closing.
 */
using System;
namespace CYNERO.Programming.Ads
{
    public interface IInterstitial
    {
        void Show();
        void Create(string iOSUnitID, string AndroidUnitID, string WindowsAppID, string WindowsUnitID);
        void Reload();
        void Dispose();

        EventHandler OnAdClosed { get; set; }

        string AdUnitID { get; }
        bool IsReady { get; }
    }
}
