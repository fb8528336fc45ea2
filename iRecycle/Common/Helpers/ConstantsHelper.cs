/*
 * Holds the text that ExecuteOrDisplayError shows when an API call throws.
 */
namespace iRecycle.Common.Helpers
{
    public static class ConstantsHelper
    {
        public const string WebExceptionMessage = "No internet connection. Please check your connection and try again.";
    }
}
