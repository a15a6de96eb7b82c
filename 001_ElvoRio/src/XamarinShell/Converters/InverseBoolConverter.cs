/*
 * Binding converter that negates a bool in both directions, so it is its own inverse; a value that
 * is not a bool makes the cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamarinShell.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
