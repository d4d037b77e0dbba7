/*
 * A table cell that shows a main text and an optional detail line, each with its own colour and
 * font size, plus margin and style, all as bindable properties. DetailVisible is stored like the
 * others but is also rewritten whenever DetailTextColor changes, so assigning that colour decides
 * whether the detail line is shown. Style assignment copies the style's setters onto the cell.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace CYNERO.Programming
{
	[ContentProperty ("Text")]
	public partial class CYNEROTextCell : ViewCell
	{
		/// <summary>
		/// ContentProperty names this property, so text written as the element's content in XAML
		/// lands here.
		/// </summary>
		public static readonly BindableProperty TextProperty = BindableProperty.Create (
            "Text", typeof(string), typeof (CYNEROTextCell), null);

		public static readonly BindableProperty DetailProperty = BindableProperty.Create (
            "Detail", typeof (string), typeof (CYNEROTextCell), null);
		
		public static readonly BindableProperty MarginProperty = BindableProperty.Create (
            "Margin", typeof (Thickness), typeof (CYNEROTextCell), new Thickness(0));
		
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create (
			"TextColor", typeof (Color), typeof (CYNEROTextCell), Color.Default, BindingMode.OneWay);
		
		public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create (
			"TextFontSize", typeof (double), typeof (CYNEROTextCell), Device.GetNamedSize (NamedSize.Default, typeof (Label)), BindingMode.OneWay);

		/// <summary>
		/// This is the only property here whose change handler sets another property.
		/// </summary>
		public static readonly BindableProperty DetailTextColorProperty = BindableProperty.Create (
			"DetailTextColor", typeof (Color), typeof (CYNEROTextCell), Color.Default, BindingMode.OneWay, 
			propertyChanged: (bindable, oldValue, newValue) => {
				if (oldValue == newValue || Object.Equals (oldValue, newValue)) return;
				// Sets DetailVisible to true when the new value is non-null and its string form is
				// non-empty, so visibility follows the colour, not the Detail text. Because
				// Color.Default is also the default value, this runs only after a different colour
				// is assigned.
				bindable.SetValue (DetailVisibleProperty, newValue != null && newValue.ToString ().Length != 0);
			});
		
		/// <summary>
		/// Detail text defaults to the smaller Micro named size, while the main text uses the
		/// Default named size.
		/// </summary>
		public static readonly BindableProperty DetailFontSizeProperty = BindableProperty.Create (
			"DetailFontSize", typeof (double), typeof (CYNEROTextCell), Device.GetNamedSize (NamedSize.Micro, typeof (Label)), BindingMode.OneWay);

		/// <summary>
		/// Starts false, so the detail line stays hidden until DetailTextColor changes or
		/// DetailVisible is set directly, and a later colour change overwrites a direct setting.
		/// </summary>
		public static readonly BindableProperty DetailVisibleProperty = BindableProperty.Create (
			"DetailVisible", typeof (bool), typeof (CYNEROTextCell), false, BindingMode.OneWay);

		public static readonly BindableProperty StyleProperty = BindableProperty.Create (
			"Style", typeof (Style), typeof (CYNEROTextCell), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {
				// Assigning the same style again, or none, does nothing.
				if (oldValue == newValue || Object.Equals (oldValue, newValue) || newValue == null) return;
				var view = bindable as CYNEROTextCell;
				// Each setter is written as a local value, and a null style returns early and
				// leaves earlier values as they are.
				foreach (var setter in ((Style) newValue).Setters) {
					view.SetValue (setter.Property, setter.Value);
				}
			});

		public string Text {
			get { return (string) GetValue (TextProperty); }
			set { SetValue (TextProperty, value); }
		}
		
		public string Detail {
			get { return (string) GetValue (DetailProperty); }
			set { SetValue (DetailProperty, value); }
		}

		[Xamarin.Forms.TypeConverter (typeof (ThicknessTypeConverter))]
		public Thickness Margin {
			get { return (Thickness) GetValue (MarginProperty); }
			set { SetValue (MarginProperty, value); }
		}

		[Xamarin.Forms.TypeConverter (typeof (ColorTypeConverter))]
		public Color TextColor {
			get { return (Color) GetValue (TextColorProperty); }
			set { SetValue (TextColorProperty, value); }
		}

		[Xamarin.Forms.TypeConverter (typeof (FontSizeConverter))]
		public double TextFontSize {
			get { return (double) GetValue (TextFontSizeProperty); }
			set { SetValue (TextFontSizeProperty, value); }
		}
		
		[Xamarin.Forms.TypeConverter (typeof (ColorTypeConverter))]
		public Color DetailTextColor {
			get { return (Color) GetValue (DetailTextColorProperty); }
			set { SetValue (DetailTextColorProperty, value); }
		}

		[Xamarin.Forms.TypeConverter (typeof (FontSizeConverter))]
		public double DetailFontSize {
			get { return (double) GetValue (DetailFontSizeProperty); }
			set { SetValue (DetailFontSizeProperty, value); }
		}

		public Style Style {
			get { return (Style) GetValue (StyleProperty); }
			set { SetValue (StyleProperty, value); }
		}
		
		public bool DetailVisible {
			get { return (bool) GetValue (DetailVisibleProperty); }
			set { SetValue (DetailVisibleProperty, value); }
		}

		public CYNEROTextCell() {
			InitializeComponent ();
		}
	}
}
