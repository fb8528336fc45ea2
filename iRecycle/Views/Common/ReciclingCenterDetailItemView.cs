/*
 * Shows one row of a recycling centre's details: a 20 by 20 SVG icon, then a black 15-point label,
 * with 16 units of padding at each side. The icon is bound to the view's own ImageSource through
 * SvgImageSourceConverter, so callers only set the source string. The label is not bound. Text and
 * DefaultText both fire the same static callback, which rebuilds the label from the current values
 * of both, whichever one changed.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace iRecycle.Views.Common
{
    /// <summary>
    /// A row of a centre's detail: an icon and its text, or DefaultText while the text is empty.
    /// </summary>
    public class ReciclingCenterDetailItemView : StackLayout
    {
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(ReciclingCenterDetailItemView));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ReciclingCenterDetailItemView), propertyChanged: OnTextChanged);

        public static readonly BindableProperty DefaultTextProperty =
            BindableProperty.Create(nameof(DefaultText), typeof(string), typeof(ReciclingCenterDetailItemView), propertyChanged: OnTextChanged);

        /// <summary>
        /// Kept in a field because the static OnTextChanged can reach the label only through the
        /// view instance.
        /// </summary>
        readonly Label label = new Label { TextColor = Color.Black, FontSize = 15, VerticalTextAlignment = TextAlignment.Center };

        public ReciclingCenterDetailItemView()
        {
            Orientation = StackOrientation.Horizontal;
            Padding = new Thickness(16, 0);
            var image = new SvgCachedImage { WidthRequest = 20, HeightRequest = 20 };
            image.SetBinding(SvgCachedImage.SourceProperty, new Binding(nameof(ImageSource), source: this, converter: new SvgImageSourceConverter()));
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

        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ReciclingCenterDetailItemView)bindable;
            // A null or empty Text falls back to DefaultText. For example, Text "" with
            // DefaultText "Closed" shows "Closed", and Text "9am" shows "9am" whatever DefaultText
            // is.
            view.label.Text = string.IsNullOrEmpty(view.Text) ? view.DefaultText : view.Text;
        }
    }
}
