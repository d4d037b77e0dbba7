/*
 * Xamarin.Forms binding converters that turn a bound value into a float or int by parsing its
 * text. If that fails they parse the converter parameter, and failing that they return null or a
 * midpoint. Going back, each returns the value's text. Parsing uses the current culture, not the
 * culture argument.
 */
using Xamarin.Forms;
using System.Globalization;
using System;

namespace CYNERO.Programming
{
	public class NullableFloatObjectValueConverter : IValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
		    var val = 0.0f;
            // Example: value "abc" with parameter "5" yields 5f; with no parameter the result is
            // null.
            if (value == null || !(float.TryParse(value.ToString(), out val)))
            {
                if(parameter == null || !float.TryParse(parameter.ToString(), out val))
                {
                    return null;
                }
            }
            return val;
		}
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
            if(value != null)
            {
                return value.ToString();
            }
            // A null value maps to an empty string rather than null.
            return "";
		}
	}

    public class NullableIntObjectValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = 0;
            // Same fallback as the float converter, but text like "2.5" fails int.TryParse and
            // falls through to the parameter.
            if (value == null || !(int.TryParse(value.ToString(), out val)))
            {
                if (parameter == null || !int.TryParse(parameter.ToString(), out val))
                {
                    return null;
                }
            }
            return val;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return value.ToString();
            }
            return "";
        }
    }


    public class RangeObjectValueConverter : IValueConverter
	{

        public float DefaultMinValue { set; get; }
        public float DefaultMaxValue { set; get; }


        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
            var val = 0.0f;
            // Falls back to the binding parameter when the value is null or unparsable.
            if (value == null || !(float.TryParse(value.ToString(), out val)))
            {
                if(parameter == null || !float.TryParse(parameter.ToString(), out val))
                {
                    // Example: DefaultMinValue 0 and DefaultMaxValue 10 give 5.
                    return (DefaultMaxValue + DefaultMinValue)/2.0f;
                }
            }
            return val;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
            // Unlike the nullable converters, a null value here throws NullReferenceException.
            return value.ToString();
		}
	}
}
