/*
 * A Xamarin.Forms view that stores per-platform ad unit IDs, app IDs, banner sizes and reload
 * settings as bindable properties, so they can be set from code, styles or bindings. Other code
 * can call IsProperty on a PropertyChanged notification to decide whether it concerns a given
 * property. Notifications named "AllProperties" or "Renderer" count as a match for every property.
 * LoadAd asks for a new ad only by changing ReloadToken, which raises a change notification for
 * that property.
 */
using System;
using System.ComponentModel;
using System.Text;
using Xamarin.Forms;

namespace CYNERO.Programming.Ads
{
    public class Banner : View
    {
        #region Bindable Properties
        /// <summary>
        /// Defaults to true, and the TwoWay mode lets a change made on the bound target flow back
        /// to its source.
        /// </summary>
        public static BindableProperty AutoReloadProperty = BindableProperty.Create(nameof(AutoReload), typeof(bool), typeof(Banner), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to 300; the unit is not fixed here and depends on whatever reads it.
        /// </summary>
        public static BindableProperty AutoReloadIntervalProperty = BindableProperty.Create(nameof(AutoReloadInterval), typeof(int), typeof(Banner), defaultValue: 300, defaultBindingMode: BindingMode.TwoWay);
        public static BindableProperty AndroidAdsIDProperty = BindableProperty.Create(nameof(AndroidAdsID), typeof(string), typeof(Banner), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Holds a BannerSize byte code, defaulting to AdmobAndroidSmart (5); nothing here checks
        /// that a set value is one of the defined codes.
        /// </summary>
        public static BindableProperty AndroidAdsSizeProperty = BindableProperty.Create(nameof(AndroidAdsSize), typeof(byte), typeof(Banner), defaultValue: BannerSize.AdmobAndroidSmart, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The iOS app ID and both mobile ad IDs default to null, so readers must handle an unset
        /// value.
        /// </summary>
        public static BindableProperty iOSAppIDProperty = BindableProperty.Create(nameof(iOSAppID), typeof(string), typeof(Banner), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public static BindableProperty iOSAdsIDProperty = BindableProperty.Create(nameof(iOSAdsID), typeof(string), typeof(Banner), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to AdmobIOSSmartPortrait, which shares code 5 with AdmobAndroidSmart.
        /// </summary>
        public static BindableProperty iOSAdsSizeProperty = BindableProperty.Create(nameof(iOSAdsSize), typeof(byte), typeof(Banner), defaultValue: BannerSize.AdmobIOSSmartPortrait, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Unlike the Android and iOS IDs, the Windows IDs have non-null string defaults.
        /// </summary>
        public static BindableProperty WindowsAppIDProperty = BindableProperty.Create(nameof(WindowsAppID), typeof(string), typeof(Banner), defaultValue: "YOUR_WINDOWS_APP_ID", defaultBindingMode: BindingMode.TwoWay);
        public static BindableProperty WindowsAdsIDProperty = BindableProperty.Create(nameof(WindowsAdsID), typeof(string), typeof(Banner), defaultValue: "test", defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Both Windows sizes default to a UWPAdsSize built with its parameterless constructor.
        /// </summary>
        public static BindableProperty WindowsAdsSizeProperty = BindableProperty.Create(nameof(WindowsAdsSize), typeof(UWPAdsSize), typeof(Banner), defaultValue: BannerSize.WinAutoSize, defaultBindingMode: BindingMode.TwoWay);
        public static BindableProperty WinPhoneAdsSizeProperty = BindableProperty.Create(nameof(WinPhoneAdsSize), typeof(UWPAdsSize), typeof(Banner), defaultValue: BannerSize.WinPhoneAutoSize, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Registered under nameof(ReloadTokenProperty), so its PropertyName is
        /// "ReloadTokenProperty" and not "ReloadToken". Change notifications carry that name, and
        /// IsProperty matches it because it compares against prop.PropertyName. OneWay binding,
        /// starting at 0.
        /// </summary>
        public static BindableProperty ReloadTokenProperty = BindableProperty.Create(nameof(ReloadTokenProperty), typeof(byte), typeof(Banner), (byte)0, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// A shared args instance; raising PropertyChanged with it makes IsProperty return true for
        /// every property.
        /// </summary>
        public static PropertyChangedEventArgs SetAllProperty { get; } = new PropertyChangedEventArgs("AllProperties");
        /// <summary>
        /// Also matches every property in IsProperty, like SetAllProperty.
        /// </summary>
        public static PropertyChangedEventArgs RendererProperty { get; } = new PropertyChangedEventArgs("Renderer");

        #region Banner Properties
        public bool AutoReload
        {
            get { return (bool)GetValue(AutoReloadProperty); }
            set { SetValue(AutoReloadProperty, value); }
        }

        public Int32 AutoReloadInterval
        {
            get { return (Int32)GetValue(AutoReloadIntervalProperty); }
            set { SetValue(AutoReloadIntervalProperty, value); }
        }

        public String AndroidAdsID
        {
            get { return (String)GetValue(AndroidAdsIDProperty); }
            set { SetValue(AndroidAdsIDProperty, value); }
        }

        public byte AndroidAdsSize
        {
            get { return (byte)GetValue(AndroidAdsSizeProperty); }
            set { SetValue(AndroidAdsSizeProperty, value); }
        }

        public String iOSAppID
        {
            get { return (String)GetValue(iOSAppIDProperty); }
            set { SetValue(iOSAppIDProperty, value); }
        }

        public String iOSAdsID
        {
            get { return (String)GetValue(iOSAdsIDProperty); }
            set { SetValue(iOSAdsIDProperty, value); }
        }

        public byte iOSAdsSize
        {
            get { return (byte)GetValue(iOSAdsSizeProperty); }
            set { SetValue(iOSAdsSizeProperty, value); }
        }

        public String WindowsAppID
        {
            get { return (String)GetValue(WindowsAppIDProperty); }
            set { SetValue(WindowsAppIDProperty, value); }
        }

        public String WindowsAdsID
        {
            get { return (String)GetValue(WindowsAdsIDProperty); }
            set { SetValue(WindowsAdsIDProperty, value); }
        }

        public UWPAdsSize WindowsAdsSize
        {
            get { return (UWPAdsSize)GetValue(WindowsAdsSizeProperty); }
            set { SetValue(WindowsAdsSizeProperty, value); }
        }

        public UWPAdsSize WinPhoneAdsSize
        {
            get { return (UWPAdsSize)GetValue(WinPhoneAdsSizeProperty); }
            set { SetValue(WinPhoneAdsSizeProperty, value); }
        }

        public byte ReloadToken
        {
            get { return (byte)GetValue(ReloadTokenProperty); }
            set { SetValue(ReloadTokenProperty, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Check if a PropertyChanged parameters concern specified property
        /// </summary>
        /// <param name="args">The PropertyChanged args naming
        /// the changed property.</param>
        /// <param name="prop">The property to test against</param>
        /// <returns>Whether or not the args concern the property</returns>
        public static bool IsProperty(PropertyChangedEventArgs args, BindableProperty prop)
        {
            // For example, args named "Renderer" or "AllProperties" return true whatever prop is.
            // Otherwise the result is true only when the names are equal. A null args throws.
            return args.PropertyName == SetAllProperty.PropertyName || args.PropertyName == prop.PropertyName || args.PropertyName == RendererProperty.PropertyName; 
        }

        /// <summary>
        /// The number itself carries no meaning; it only has to differ from the previous value so
        /// that SetValue raises a change. In the default unchecked context, 255 wraps to 0, which
        /// is still a change.
        /// </summary>
        public void LoadAd() { ReloadToken++; }

        public override string ToString()
        {
            // Only the three ad IDs and the token are printed; sizes, app IDs and auto-reload
            // settings are left out.
            BindableProperty[] properties = { AndroidAdsIDProperty, iOSAdsIDProperty, WindowsAdsIDProperty, ReloadTokenProperty };

            var output = new StringBuilder("Banner class\n");

            foreach (Xamarin.Forms.BindableProperty p in properties)
            {
                // Gives lines such as "Property: System.String AndroidAdsID = " followed by the
                // value, which prints as empty when null.
                output.AppendLine($"Property: {p.ReturnType} {p.PropertyName} = {GetValue(p)}");
            }

            return output.ToString();
        }
    }
}
