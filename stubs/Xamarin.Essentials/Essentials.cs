// Stand-in for the phone's features that Xamarin.Essentials gives a phone head; the package's own
// netstandard assembly throws for each of them. Same assembly name, version and signatures as the
// package, loaded in its place. Settings: IRECYCLE_PREFERENCES (the folder of the preferences
// file), IRECYCLE_POSITION ("latitude,longitude"; no fix when unset), IRECYCLE_API_URL (the
// stand-in server, whose address list Geocoding reads).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("IRECYCLE_PREFERENCES") ?? Path.Combine(Path.GetTempPath(), "irecycle-preferences"),
            "preferences.json");

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;

        public static int Get(string key, int defaultValue) =>
            Read(key) is string value ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static double Get(string key, double defaultValue) =>
            Read(key) is string value ? double.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void Set(string key, string value) => Write(key, value);

        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, double value) => Write(key, value.ToString("R", CultureInfo.InvariantCulture));

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static string Read(string key)
        {
            lock (gate)
                return Load().TryGetValue(key, out var value) ? value : null;
        }

        static void Write(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }
    }

    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync()
        {
            var position = Environment.GetEnvironmentVariable("IRECYCLE_POSITION");
            if (string.IsNullOrEmpty(position))
                return Task.FromResult<Location>(null);

            var parts = position.Split(',');
            return Task.FromResult(new Location(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public static class Geocoding
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The coordinates of the address, from the stand-in server's address list.
        /// </summary>
        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            var url = $"{Environment.GetEnvironmentVariable("IRECYCLE_API_URL")}json?key=geocoding&input={Uri.EscapeDataString(address)}";
            using var answer = JsonDocument.Parse(await client.GetStringAsync(url));
            return answer.RootElement.GetProperty("predictions").EnumerateArray()
                .Where(p => string.Equals(p.GetProperty("description").GetString(), address, StringComparison.OrdinalIgnoreCase))
                .Select(p => new Location(p.GetProperty("lat").GetDouble(), p.GetProperty("lng").GetDouble()))
                .ToList();
        }
    }

    /// <summary>
    /// Only one member here, where Xamarin.Essentials also has External.
    /// </summary>
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public enum BrowserTitleMode
    {
        Show
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }

        public System.Drawing.Color? PreferredToolbarColor { get; set; }

        public System.Drawing.Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        /// <summary>
        /// Opens nothing: writes the URI to the console, ignores the options and always reports
        /// success, where Xamarin.Essentials launches a browser.
        /// </summary>
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"BROWSER {uri}");
            return Task.FromResult(true);
        }
    }

    public class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }
    }

    public static class Share
    {
        /// <summary>
        /// Writes the title and text to the console instead of showing the system share sheet as
        /// Xamarin.Essentials does.
        /// </summary>
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"SHARE [{request.Title}] {request.Text}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        /// <summary>
        /// Writes the number to the console instead of opening the dialer as Xamarin.Essentials
        /// does.
        /// </summary>
        public static void Open(string number)
        {
            Console.WriteLine($"DIAL {number}");
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class VersionTracking
    {
        static Version Version => (Assembly.GetEntryAssembly() ?? typeof(VersionTracking).Assembly).GetName().Version;

        /// <summary>
        /// Major and minor of the entry assembly's version, where Xamarin.Essentials reports the
        /// app package's version string.
        /// </summary>
        public static string CurrentVersion => $"{Version.Major}.{Version.Minor}";

        public static string CurrentBuild => Version.Build.ToString(CultureInfo.InvariantCulture);
    }
}
