using Xamarin.Forms;

namespace iRecycle.Views.CustomViews
{
    /// <summary>
    /// A SearchBar with a border colour for the platform renderers.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomSearchBar), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
