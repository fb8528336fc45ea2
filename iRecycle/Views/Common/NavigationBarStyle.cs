/*
 * Two navigation bar appearances, dark or light, for views to choose between.
 */
namespace iRecycle.Views.Common
{
    public enum NavigationBarStyle
    {
        Dark,
        Light,
    }
}
