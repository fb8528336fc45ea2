using Xamarin.Forms;

namespace iRecycle.Views.Common
{
    /// <summary>
    /// Fills the status bar area above the navigation bar on an iPhone X or newer.
    /// </summary>
    public class NavigationBarAddIphoneX : BoxView
    {
        public NavigationBarAddIphoneX()
        {
            HeightRequest = 44;
        }
    }
}
