using System;

namespace iRecycle.Droid.PlatformServices
{
    /// <summary>
    /// A platform locale such as "en-US" or "en_US", and its language code ("en").
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            if (string.IsNullOrEmpty(platformCultureString))
                throw new ArgumentException("Expected a culture identifier", nameof(platformCultureString));

            var parts = platformCultureString.Replace("_", "-").Split(new[] { '-' }, 2);
            LanguageCode = parts[0];
        }

        public string LanguageCode { get; }
    }
}
