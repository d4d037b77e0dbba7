using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CYNERO.Programming;
using CYNERO.Programming.Ads;
using Xamarin.Forms;
using Xunit;

namespace CalmeRo.Tests
{
    public class ProgrammingTests
    {
        public ProgrammingTests() => FormsHost.PlatformServices.Init();

        class NullableSample : NullableMVVM
        {
            protected float? width;
            /// <summary>
            /// Set compares with the field and raises PropertyChanged only when the value differs.
            /// </summary>
            public float? Width { get => width; set => Set(ref width, value); }
            /// <summary>
            /// Parse sets the field from text; text that is no number leaves null.
            /// </summary>
            public string StrWidth { get => width?.ToString(); set => Parse(ref width, value); }
        }

        class FloatIntSample : FloatIntMVVM
        {
            public FloatIntSample() => intV["Count"] = new Holder<int>(0);
            public int Count { get => Get<int>(); set => Set(value); }
            public string CountText { get => GetString<int>("Count"); set => SetString<int>(value, "Count"); }
        }

        static List<string> Changes(System.ComponentModel.INotifyPropertyChanged model)
        {
            var names = new List<string>();
            model.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
            return names;
        }

        [Fact]
        public void ViewModelsAnnounceOnlyRealChanges()
        {
            // PrefixString "Str" makes each change of Width also announce StrWidth, its text twin.
            var nullable = new NullableSample { PrefixString = "Str" };
            var names = Changes(nullable);
            nullable.Width = 3;
            // Setting the same value again raises nothing.
            nullable.Width = 3;
            Assert.Equal(new[] { "Width", "StrWidth" }, names);
            nullable.StrWidth = "abc";
            Assert.Null(nullable.Width);
            Assert.Equal(new[] { "Width", "StrWidth", "Width", "StrWidth" }, names);

            var floatInt = new FloatIntSample();
            names = Changes(floatInt);
            floatInt.Count = 4;
            floatInt.Count = 4;
            // Unlike the nullable model, only Count is announced, not CountText.
            Assert.Equal(new[] { "Count" }, names);
            floatInt.CountText = "abc";
            // Text that is not a number sets Count to 0, and the text then reads back empty.
            Assert.Equal("", floatInt.CountText);
            Assert.Equal(0, floatInt.Count);
        }

        [Fact]
        public void ValueConvertersFallBackToTheParameterThenToTheirDefault()
        {
            var culture = CultureInfo.InvariantCulture;
            var floats = new NullableFloatObjectValueConverter();
            Assert.Equal(2.5f, floats.Convert("2.5", typeof(float), null, culture));
            // Text that does not parse falls back to the parameter "1".
            Assert.Equal(1f, floats.Convert("x", typeof(float), "1", culture));
            Assert.Null(floats.Convert(null, typeof(float), null, culture));
            Assert.Equal("", floats.ConvertBack(null, typeof(string), null, culture));

            var ints = new NullableIntObjectValueConverter();
            // The int converter falls back to the parameter when there is no value, and gives null
            // for "1.5", which is no whole number.
            Assert.Equal(7, ints.Convert(null, typeof(int), "7", culture));
            Assert.Null(ints.Convert("1.5", typeof(int), null, culture));

            var range = new RangeObjectValueConverter { DefaultMinValue = 0, DefaultMaxValue = 10 };
            // With no usable value and no parameter, the range converter gives 5, halfway between
            // DefaultMinValue 0 and DefaultMaxValue 10. A parameter of "2" is used instead when
            // given.
            Assert.Equal(5f, range.Convert("x", typeof(float), null, culture));
            Assert.Equal(5f, range.Convert(null, typeof(float), null, culture));
            Assert.Equal(2f, range.Convert(null, typeof(float), "2", culture));
            Assert.Throws<NullReferenceException>(() => range.ConvertBack(null, typeof(string), null, culture));
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(5, 0)]
        public void PickerCellItemsReplaceTheListAndKeepOrResetTheIndex(int index, int expected)
        {
            // SelectedIndex is set before any items exist. Assigning Items then keeps index 1,
            // which fits three items, and resets 5, which does not fit, to 0.
            var cell = new CYNEROPickerCell { SelectedIndex = index };
            cell.Items = new[] { "a", "b", "c" };
            Assert.Equal(new[] { "a", "b", "c" }, cell.Items);
            Assert.Equal(expected, cell.SelectedIndex);
            // The cell's view is a StackLayout whose second child is the Picker, and the Picker is
            // kept in step with the cell's index.
            Assert.Equal(expected, ((Picker)((StackLayout)cell.View).Children[1]).SelectedIndex);

            cell.Style = new Style(typeof(CYNEROPickerCell)) { Setters = { new Setter { Property = CYNEROPickerCell.LabelProperty, Value = "styled" } } };
            // A value set by a style setter stays on the cell after the style is removed.
            cell.Style = null;
            Assert.Equal("styled", cell.Label);
        }

        [Fact]
        public void PickerCellItemsKeepOrResetAShownSelection()
        {
            var cell = new CYNEROPickerCell { Items = new[] { "a", "b", "c", "d" }, SelectedIndex = 3 };
            // Growing the list keeps index 3; a list of two cannot hold it, so it goes back to 0.
            cell.Items = new[] { "a", "b", "c", "d", "e" };
            Assert.Equal(3, cell.SelectedIndex);
            cell.Items = new[] { "p", "q" };
            Assert.Equal(0, cell.SelectedIndex);
            Assert.Equal(0, ((Picker)((StackLayout)cell.View).Children[1]).SelectedIndex);
        }

        [Fact]
        public void SwitchCellRaisesToggledWithItselfAsSender()
        {
            var cell = new CYNEROSwitchCell();
            object sender = null;
            // Toggling the Switch, the second child of the cell's StackLayout, must raise the
            // cell's own Toggled with the cell as sender, not the Switch, and update IsToggled.
            cell.Toggled += (s, e) => sender = s;
            ((Switch)((StackLayout)cell.View).Children[1]).IsToggled = true;
            Assert.Same(cell, sender);
            Assert.True(cell.IsToggled);

            cell.Style = new Style(typeof(CYNEROSwitchCell)) { Setters = { new Setter { Property = CYNEROSwitchCell.LabelProperty, Value = "styled" } } };
            cell.Style = null;
            Assert.Equal("styled", cell.Label);
        }

        [Fact]
        public void TextCellColourSetsDetailVisibleAndStyleSettersLandOnTheCell()
        {
            var cell = new CYNEROTextCell();
            // Giving the detail a colour makes it visible.
            cell.DetailTextColor = Color.Red;
            Assert.True(cell.DetailVisible);

            cell.Style = new Style(typeof(CYNEROTextCell)) { Setters = { new Setter { Property = CYNEROTextCell.TextProperty, Value = "styled" } } };
            Assert.Equal("styled", cell.Text);
            cell.Style = null;
            // As with the picker cell, the styled text stays after the style is removed.
            Assert.Equal("styled", cell.Text);
        }

        [Fact]
        public void TimerTicksUntilStopped()
        {
            // Tick counts 100-nanosecond units, so 10000 is 1 ms. OnTick gets the time since Start
            // in nanoseconds: 1000000 for the first call and 2000000 for the second.
            var timer = new CYNERO.Programming.Timer { Tick = 10000 };
            var ticks = new List<long>();
            var three = new ManualResetEventSlim();
            timer.OnTick += (sender, nanosecond) => { lock (ticks) { ticks.Add(nanosecond); if (ticks.Count == 3) three.Set(); } };
            timer.Start();
            Assert.True(three.Wait(5000));
            timer.Stop();
            // Waiting 300 ms lets a call already under way finish; the count must then stay the
            // same for another 100 ms.
            Thread.Sleep(300);
            int count;
            lock (ticks) count = ticks.Count;
            Thread.Sleep(100);
            lock (ticks)
            {
                Assert.Equal(count, ticks.Count);
                Assert.Equal(new long[] { 1000000, 2000000, 3000000 }, ticks.GetRange(0, 3));
                // With 1 ms steps, Millisecond equals the number of calls made.
                Assert.Equal(ticks.Count, timer.Millisecond);
            }

            // A Stop and Start before the first call of a 200 ms timer leave one timer counting.
            var restarted = new CYNERO.Programming.Timer { Tick = 2000000 };
            var seen = new List<long>();
            var first = new ManualResetEventSlim();
            // Each call records its time and releases the wait.
            restarted.OnTick += (sender, nanosecond) => { lock (seen) seen.Add(nanosecond); first.Set(); };
            restarted.Start();
            restarted.Stop();
            restarted.Start();
            // Tick 2000000 is 200 ms, so the one call seen reports 200000000 ns; a second timer
            // still counting would add another entry.
            Assert.True(first.Wait(5000));
            Thread.Sleep(100);
            restarted.Stop();
            lock (seen)
                Assert.Equal(new long[] { 200000000 }, seen);
        }

        [Fact]
        public void BannerReloadTokenAndPropertyMatching()
        {
            var banner = new Banner { ReloadToken = 255 };
            banner.LoadAd();
            // LoadAd on a token of 255 leaves 0, not 256.
            Assert.Equal(0, banner.ReloadToken);

            var android = new System.ComponentModel.PropertyChangedEventArgs(nameof(Banner.AndroidAdsID));
            // IsProperty matches event arguments by property name.
            Assert.True(Banner.IsProperty(android, Banner.AndroidAdsIDProperty));
            Assert.False(Banner.IsProperty(android, Banner.AndroidAdsSizeProperty));
            // SetAllProperty and RendererProperty match more than their own name: the first
            // matches the size, the second the reload token.
            Assert.True(Banner.IsProperty(Banner.SetAllProperty, Banner.AndroidAdsSizeProperty));
            Assert.True(Banner.IsProperty(Banner.RendererProperty, Banner.ReloadTokenProperty));

            // A width that holds a fixed size gets that size; 100 is too narrow for 480 and falls
            // back to the auto size.
            Assert.Same(BannerSize.WinPhone480x80, BannerSize.GetWinPhoneAutoSize(500));
            Assert.Same(BannerSize.WinPhoneAutoSize, BannerSize.GetWinPhoneAutoSize(100));
            // 400 wide gets 300x250, while 200 wide gets only 160x600.
            Assert.Same(BannerSize.Win300x250, BannerSize.GetWindowAutoSize(400));
            Assert.Same(BannerSize.Win160x600, BannerSize.GetWindowAutoSize(200));
        }
    }
}
