/*
 * A Xamarin.Forms converter that passes a boolean through unchanged in both directions; a null or
 * non-bool value throws at the cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DordaNor.libs.Extensions
{
	public class XamBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (bool)value;
		}
	}

}
