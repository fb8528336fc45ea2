using System;

namespace iRecycle.Droid.PlatformServices
{
    /// <summary>
    /// A platform locale such as "en-US" or "en_US", split into its language code ("en") and its
    /// locale code ("US", empty when there is none).
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            if (string.IsNullOrEmpty(platformCultureString))
                throw new ArgumentException("Expected a culture identifier", nameof(platformCultureString));

            var parts = platformCultureString.Replace("_", "-").Split(new[] { '-' }, 2);
            LanguageCode = parts[0];
            LocaleCode = parts.Length > 1 ? parts[1] : string.Empty;
        }

        public string LanguageCode { get; }

        public string LocaleCode { get; }
    }
}
