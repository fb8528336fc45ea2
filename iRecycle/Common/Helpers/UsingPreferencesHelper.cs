/*
 * Reads and writes the user's settings in Xamarin.Essentials Preferences, one key per property,
 * with each key named after its property through nameof. Each getter falls back to a default when
 * its key is absent: an empty string for text, 0 for CurrentLocation and 0.0 for coordinates. Home
 * and work each store an address and its latitude and longitude as three separate keys, written
 * one at a time.
 */
using Xamarin.Essentials;

namespace iRecycle.Common.Helpers
{
    /// <summary>
    /// The user's settings, kept in the phone's preferences. CurrentLocation is the search origin:
    /// 0 current position, 1 home, 2 work.
    /// </summary>
    public static class UsingPreferencesHelper
    {
        /// <summary>
        /// Renaming a property also renames its key, so values saved under the old name would no
        /// longer be read.
        /// </summary>
        public static string CurrentEmail
        {
            get { return Preferences.Get(nameof(CurrentEmail), string.Empty); }
            set { Preferences.Set(nameof(CurrentEmail), value); }
        }

        public static int CurrentLocation
        {
            get { return Preferences.Get(nameof(CurrentLocation), 0); }
            set { Preferences.Set(nameof(CurrentLocation), value); }
        }

        public static string HomeAddress
        {
            get { return Preferences.Get(nameof(HomeAddress), string.Empty); }
            set { Preferences.Set(nameof(HomeAddress), value); }
        }

        /// <summary>
        /// 0.0 is both the default and a valid coordinate, so a zero here cannot tell an unset home
        /// from one on the equator; HomeAddress being empty is the clearer sign.
        /// </summary>
        public static double HomeLatitude
        {
            get { return Preferences.Get(nameof(HomeLatitude), 0.0); }
            set { Preferences.Set(nameof(HomeLatitude), value); }
        }

        public static double HomeLongitude
        {
            get { return Preferences.Get(nameof(HomeLongitude), 0.0); }
            set { Preferences.Set(nameof(HomeLongitude), value); }
        }

        public static string WorkAddress
        {
            get { return Preferences.Get(nameof(WorkAddress), string.Empty); }
            set { Preferences.Set(nameof(WorkAddress), value); }
        }

        public static double WorkLatitude
        {
            get { return Preferences.Get(nameof(WorkLatitude), 0.0); }
            set { Preferences.Set(nameof(WorkLatitude), value); }
        }

        public static double WorkLongitude
        {
            get { return Preferences.Get(nameof(WorkLongitude), 0.0); }
            set { Preferences.Set(nameof(WorkLongitude), value); }
        }

        /// <summary>
        /// The favourite centres as a JSON array.
        /// </summary>
        public static string RecyclingCenterList
        {
            get { return Preferences.Get(nameof(RecyclingCenterList), string.Empty); }
            set { Preferences.Set(nameof(RecyclingCenterList), value); }
        }
    }
}
