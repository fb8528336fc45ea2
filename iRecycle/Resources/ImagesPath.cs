/*
 * Builds each icon's image source string at compile time by wrapping a file name in the
 * embedded-resource prefix and the assembly suffix. Callers pass these strings to
 * SvgImageSourceConverter, as EditView does, to load the SVG from the iRecycle assembly.
 */
namespace iRecycle.Resources
{
    /// <summary>
    /// The embedded SVG icons, as image sources FFImageLoading reads.
    /// </summary>
    public static class ImagesPath
    {
        /// <summary>
        /// The prefix matches the embedded resource names of the SVG files, with the folder path
        /// joined by dots; moving or renaming a file changes its resource name, and its constant
        /// must change to match.
        /// </summary>
        const string Prefix = "resource://iRecycle.Resources.Images.";
        const string Suffix = ".svg?assembly=iRecycle";

        public const string ArrowRight = Prefix + "arrow-right" + Suffix;
        public const string BookReaderWhite = Prefix + "book-reader-white" + Suffix;
        public const string Cancel = Prefix + "cancel" + Suffix;
        public const string Check = Prefix + "check" + Suffix;
        public const string Clock = Prefix + "clock" + Suffix;
        public const string Directions = Prefix + "directions" + Suffix;
        public const string Envelope = Prefix + "envelope" + Suffix;
        public const string ExternalURL = Prefix + "external-link" + Suffix;
        public const string HomeLocationGreen = Prefix + "home-green" + Suffix;
        public const string LocationArrow = Prefix + "location-arrow" + Suffix;
        public const string MenuFavorites = Prefix + "heart" + Suffix;
        public const string MenuPlaces = Prefix + "map-marker" + Suffix;
        public const string MenuSettings = Prefix + "cog" + Suffix;
        public const string PenBlack = Prefix + "pen-black" + Suffix;
        public const string Phone = Prefix + "phone" + Suffix;
        public const string WorkLocationGreen = Prefix + "briefcase-green" + Suffix;
    }
}
