using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace iRecycle.Common.Helpers
{
    public static class LocationHelper
    {
        /// <summary>
        /// The phone's current position, or null when it has no fix or may not be asked.
        /// </summary>
        public static async Task<Location> GetLocation()
        {
            try
            {
                return await Geolocation.GetLocationAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
