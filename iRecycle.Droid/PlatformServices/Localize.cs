using iRecycle.PlatformServices;

[assembly: Xamarin.Forms.Dependency(typeof(iRecycle.Droid.PlatformServices.Localize))]

namespace iRecycle.Droid.PlatformServices
{
    public class Localize : ILocalize
    {
        public Localize()
        {
        }

        /// <summary>
        /// Sets both the formatting culture and the resource lookup culture, for the calling thread
        /// only.
        /// </summary>
        public void SetLocale(System.Globalization.CultureInfo ci)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Builds the culture from the fixed "es" code rather than the device locale, so Spanish is
        /// returned whenever that culture exists.
        /// </summary>
        public System.Globalization.CultureInfo GetCurrentCultureInfo()
        {
            string androidLocale = "es";
            System.Globalization.CultureInfo netLanguage = null;
            // Falls back in two steps, first to the language part of the code and then to "en";
            // each step catches only CultureNotFoundException.
            try
            {
                netLanguage = new System.Globalization.CultureInfo(androidLocale);
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                try
                {
                    // Android locale not valid .NET culture (eg. "en-ES" : English in Spain)
                    // fallback to first characters, in this case "en"
                    string fallback = ToDotnetFallbackLanguage(new PlatformCulture(androidLocale));
                    netLanguage = new System.Globalization.CultureInfo(fallback);
                }
                catch (System.Globalization.CultureNotFoundException)
                {
                    // Android language not valid .NET culture, falling back to English
                    netLanguage = new System.Globalization.CultureInfo("en");
                }
            }
            return netLanguage;
        }

        /// <summary>
        /// Maps Android codes that have no direct .NET culture to the nearest one; any other code
        /// is returned unchanged.
        /// </summary>
        string AndroidToDotnetLanguage(string androidLanguage)
        {
            var netLanguage = androidLanguage;
            //certain languages need to be converted to CultureInfo equivalent
            switch (androidLanguage)
            {
                case "ms-BN":   // "Malaysian (Brunei)" not supported .NET culture
                case "ms-MY":   // "Malaysian (Malaysia)" not supported .NET culture
                case "ms-SG":   // "Malaysian (Singapore)" not supported .NET culture
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in .NET
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
                case "gsw-CH":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                    netLanguage = "de-CH"; // closest supported
                    break;
            }
            return netLanguage;
        }


        /// <summary>
        /// Only "gsw" is remapped, to "de-CH"; every other language code is used as it is.
        /// </summary>
        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);
            switch (platCulture.LanguageCode)
            {
                case "gsw":
                    netLanguage = "de-CH";  // equivalent to German (Switzerland) for this app
                    break;
            }

            return netLanguage;
        }
    }
}
