/*
 * A table cell that pairs a label with a picker and exposes its label, title, selected index,
 * margin, colour, font size and style as bindable properties, so XAML and bindings can drive it.
 * Items go straight into the inner picker control, while the other values are stored on the cell.
 * The selected index binds two-way, so a choice can flow back to a bound view model. Assigning
 * Items keeps that index when it still fits the new list.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace CYNERO.Programming
{
	[ContentProperty ("Items")]
	public partial class CYNEROPickerCell : ViewCell
	{
		public static readonly BindableProperty LabelProperty = BindableProperty.Create (
			"Label", typeof (string), typeof (CYNEROPickerCell), null, BindingMode.OneWay);
		
		public static readonly BindableProperty TitleProperty = BindableProperty.Create (
			"Title", typeof (string), typeof (CYNEROPickerCell), null, BindingMode.OneWay);
		
		/// <summary>
		/// Starts at -1, meaning nothing is selected, and binds two-way by default.
		/// </summary>
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create (
			"SelectedIndex", typeof (int), typeof (CYNEROPickerCell), -1,  BindingMode.TwoWay);
		
		public static readonly BindableProperty MarginProperty = BindableProperty.Create (
			"Margin", typeof (Thickness), typeof (CYNEROPickerCell), new Thickness (0, 0, 0, 0), BindingMode.OneWay);
		
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create (
			"TextColor", typeof (Color), typeof (CYNEROPickerCell), Color.Default, BindingMode.OneWay);
		
		/// <summary>
		/// This default is computed once, when the class is first used, from the platform's default
		/// label size.
		/// </summary>
		public static readonly BindableProperty FontSizeProperty = BindableProperty.Create (
			"FontSize", typeof (double), typeof (CYNEROPickerCell), Device.GetNamedSize (NamedSize.Default, typeof (Label)), BindingMode.OneWay);

		public static readonly BindableProperty StyleProperty = BindableProperty.Create (
			"Style", typeof (Style), typeof (CYNEROPickerCell), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {
				// Assigning the same style again, or none, does nothing.
				if (oldValue == newValue || Object.Equals (oldValue, newValue) || newValue == null) return;
				var view = bindable as CYNEROPickerCell;
				// Each setter of the new style is copied onto the cell as a local value, so
				// removing the style later leaves those values in place.
				foreach (var setter in ((Style) newValue).Setters) {
					view.SetValue (setter.Property, setter.Value);
				}
			});

		public int SelectedIndex {
			get { return (int) GetValue (SelectedIndexProperty); }
			set { SetValue (SelectedIndexProperty, value); }
		}

		public string Label {
			get { return (string) GetValue (LabelProperty); }
			set { SetValue (LabelProperty, value); }
		}

		public string Title {
			get { return (string) GetValue (TitleProperty); }
			set { SetValue (TitleProperty, value); }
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
		public double FontSize {
			get { return (double) GetValue (FontSizeProperty); }
			set { SetValue (FontSizeProperty, value); }
		}

		public Style Style {
			get { return (Style) GetValue (StyleProperty); }
			set { SetValue (StyleProperty, value); }
		}
		
		public string[] Items
		{
			set
			{
				// Replaces the whole list rather than appending to it. The index is read first,
				// since the picker's clear writes -1 back through the two-way binding.
				int index = SelectedIndex;
				picker.Items.Clear ();
				foreach (string item in value) picker.Items.Add (item);
				// The old index is kept only if the new list is long enough, otherwise both
				// indices fall back to 0. For example, index 3 with two new items gives 0, while
				// an index of -1 always survives because any count is greater than -1.
				SelectedIndex = picker.SelectedIndex = picker.Items.Count > index ? index : default (int);
			}
			get { return picker.Items.ToArray (); }

		}

		public CYNEROPickerCell() {
			InitializeComponent ();
		}
	}
}
