/*
 * Holds three one-way value converters for views: one takes the address from a recycling center
 * detail, one formats a distance as text in miles and one falls back to a prompt string when an
 * email is missing. Each ConvertBack throws, so these suit only bindings that read from the
 * source.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using iRecycle.Models;
using iRecycle.Resources;

namespace iRecycle.Views.Common.Converters
{
    public class AddressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a RecyclingCenterDetail; any other type makes the cast throw.
            var detail = (RecyclingCenterDetail)value;

            return detail.Address;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class DistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double distance = (double)value;
            // Formats with "G" in the invariant culture, so 2.5 becomes "2.5 mi away" on any
            // device locale.
            string convert = "G";
            return string.Format("{0} mi away", (distance).ToString(convert, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class EmailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string email = (string)value;
            
            // A null or empty email shows the localized prompt to set up a mail address instead.
            if (string.IsNullOrEmpty(email))
                return AppResources.MenuPage_SetupYoutMail;

            return email;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
