namespace iRecycle.Resources
{
    /// <summary>
    /// App-wide settings: the colour keys of App.xaml and the base URLs of the web APIs.
    /// </summary>
    public static class GlobalSetting
    {
        public const string YellowGreenColor = "#8BC441";

        public static string LocationsApiBaseUrl { get; set; } = "http://api.earth911.com/";

        public static string AddressApiBaseUrl { get; set; } = "https://maps.googleapis.com/maps/api/place/autocomplete/";
    }
}
