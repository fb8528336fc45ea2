/*
 * Builds a home tile in code: a 40 by 40 SVG image above a centered 12-point label. Both children
 * bind to this view's own properties with source: this, so setting ImageSource or Text, directly
 * or through a binding, updates the tile.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace iRecycle.Views.Common
{
    /// <summary>
    /// A home page tile: an SVG icon over its text.
    /// </summary>
    public class HomeItemView : StackLayout
    {
        /// <summary>
        /// The property is a string rather than an ImageSource, because SvgImageSourceConverter in
        /// the image binding turns a resource string, like those in ImagesPath, into the source.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(HomeItemView));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(HomeItemView));

        public HomeItemView()
        {
            var image = new SvgCachedImage { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center };
            image.SetBinding(SvgCachedImage.SourceProperty, new Binding(nameof(ImageSource), source: this, converter: new SvgImageSourceConverter()));
            var label = new Label { TextColor = Color.Black, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Children.Add(image);
            Children.Add(label);
        }

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
