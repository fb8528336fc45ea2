/*
 * Empty Xamarin.Forms view type that adds no properties or behavior.
 */
using Xamarin.Forms;
namespace iRecycle.Views.Common
{
    public class AdMobView : View
    {
        public AdMobView()
        {
        }
    }
}
