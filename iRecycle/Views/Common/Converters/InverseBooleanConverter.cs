/*
 * Binding converter that negates a bool, so true becomes false and false becomes true; a null or
 * non-bool value throws when it is unboxed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace iRecycle.Views.Common.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
