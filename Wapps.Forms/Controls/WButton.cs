/*
 * Adds a bindable HorizontalTextAlignment to Button that defaults to Center; the class only stores
 * the value, and nothing here applies it to the text.
 */
using Xamarin.Forms;

namespace Wapps.Forms.Controls
{
    /// <summary>
    /// A Button whose text can be aligned horizontally.
    /// </summary>
    public class WButton : Button
    {
        /// <summary>
        /// The property is registered with WButton as its owner, so only WButton instances carry
        /// it.
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(WButton), TextAlignment.Center);

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }
    }
}
