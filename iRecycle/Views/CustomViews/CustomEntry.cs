/*
 * Entry subclass that declares only an empty parameterless constructor.
 */
using Xamarin.Forms;
namespace iRecycle.Views.CustomViews
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {

        }
    }
}
