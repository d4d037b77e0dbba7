/*
 * A table cell holding a label and a switch, with the label text, toggled state, margin, text and
 * switch colours, font size and style as bindable properties. IsToggled binds two-way so the
 * switch state can reach a bound view model. The Toggled event forwards each toggle of the inner
 * switch to handlers on the cell.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

using Xamarin.Forms;

namespace CYNERO.Programming
{
	[ContentProperty ("Label")]
	public partial class CYNEROSwitchCell : ViewCell
	{
		/// <summary>
		/// The class's ContentProperty attribute names this property, so content placed inside the
		/// element in XAML is assigned here.
		/// </summary>
		public static readonly BindableProperty LabelProperty = BindableProperty.Create (
            "Label", typeof(string), typeof (CYNEROSwitchCell), null);
		
		public static readonly BindableProperty IsToggledProperty = BindableProperty.Create (
            "IsToggled", typeof (bool), typeof (CYNEROSwitchCell), false, BindingMode.TwoWay);
		
		public static readonly BindableProperty MarginProperty = BindableProperty.Create (
            "Margin", typeof (Thickness), typeof (CYNEROSwitchCell), new Thickness(0));
		
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create (
			"TextColor", typeof (Color), typeof (CYNEROSwitchCell), Color.Default, BindingMode.OneWay);
		
		public static readonly BindableProperty SwitchColorProperty = BindableProperty.Create (
			"SwitchColor", typeof (Color), typeof (CYNEROSwitchCell), Color.Default);
		
		/// <summary>
		/// Computed once from the platform's default label size when the class is first used.
		/// </summary>
		public static readonly BindableProperty FontSizeProperty = BindableProperty.Create (
			"FontSize", typeof (double), typeof (CYNEROSwitchCell), Device.GetNamedSize (NamedSize.Default, typeof (Label)), BindingMode.OneWay);
		
		public static readonly BindableProperty StyleProperty = BindableProperty.Create (
			"Style", typeof (Style), typeof (CYNEROSwitchCell), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {
				// Assigning the same style again, or none, does nothing.
				if (oldValue == newValue || Object.Equals (oldValue, newValue) || newValue == null) return;
				var view = bindable as CYNEROSwitchCell;
				// Style setters are applied one by one as local values, and a null style returns
				// early and keeps whatever the previous style set.
				foreach (var setter in ((Style) newValue).Setters) {
					view.SetValue (setter.Property, setter.Value);
				}
			});
		public bool IsToggled {
			get { return (bool) GetValue (IsToggledProperty); }
			set { SetValue (IsToggledProperty, value); }
		}

		public string Label {
			get { return (string) GetValue (LabelProperty); }
			set { SetValue (LabelProperty, value); }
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

		[Xamarin.Forms.TypeConverter (typeof (ColorTypeConverter))]
		public Color SwitchColor {
			get { return (Color) GetValue (SwitchColorProperty); }
			set { SetValue (SwitchColorProperty, value); }
		}

		[Xamarin.Forms.TypeConverter (typeof (FontSizeConverter))]
		public double FontSize {
			get { return (double) GetValue (FontSizeProperty); }
			set { SetValue (FontSizeProperty, value); }
		}

		public Style Style {
			get { return (Style) GetValue (StyleProperty); }
			set { SetValue (StyleProperty, value); }
		}
		
		/// <summary>
		/// Raised from OnSwitchToggled with the cell rather than the switch as sender and with the
		/// original arguments, so handlers can tell which cell changed.
		/// </summary>
		public event EventHandler<ToggledEventArgs> Toggled;
		
		public CYNEROSwitchCell()
		{
			InitializeComponent() ;
		}
		
		private void OnSwitchToggled (object sender, ToggledEventArgs e)
		{
			// With no subscribers the null-conditional call does nothing.
			Toggled?.Invoke (this, e);
		}
	}
}
