/*
 * Platform contract for setting and reading the current culture.
 */
using System.Globalization;

namespace iRecycle.PlatformServices
{
    public interface ILocalize
    {
        void SetLocale(CultureInfo cultureInfo);
        CultureInfo GetCurrentCultureInfo();
    }
}
