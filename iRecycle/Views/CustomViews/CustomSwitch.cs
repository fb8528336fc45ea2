/*
 * Extends Switch with three bindable colours: the track when on, the track when off, and the
 * thumb. Each defaults to Color.Default until it is set, and the class only stores them without
 * adding behaviour of its own.
 */
using Xamarin.Forms;

namespace iRecycle.Views.CustomViews
{
    /// <summary>
    /// A Switch whose track and thumb colours the platform renderer applies.
    /// </summary>
    public class CustomSwitch : Switch
    {
        /// <summary>
        /// SettingDetailItemView sets all three when it builds its row: the app's YellowGreenColor
        /// for on, light grey for off and white for the thumb.
        /// </summary>
        public static readonly BindableProperty SwitchOnColorProperty =
            BindableProperty.Create(nameof(SwitchOnColor), typeof(Color), typeof(CustomSwitch), Color.Default);

        public static readonly BindableProperty SwitchOffColorProperty =
            BindableProperty.Create(nameof(SwitchOffColor), typeof(Color), typeof(CustomSwitch), Color.Default);

        public static readonly BindableProperty SwitchThumbColorProperty =
            BindableProperty.Create(nameof(SwitchThumbColor), typeof(Color), typeof(CustomSwitch), Color.Default);

        public Color SwitchOnColor
        {
            get { return (Color)GetValue(SwitchOnColorProperty); }
            set { SetValue(SwitchOnColorProperty, value); }
        }

        public Color SwitchOffColor
        {
            get { return (Color)GetValue(SwitchOffColorProperty); }
            set { SetValue(SwitchOffColorProperty, value); }
        }

        public Color SwitchThumbColor
        {
            get { return (Color)GetValue(SwitchThumbColorProperty); }
            set { SetValue(SwitchThumbColorProperty, value); }
        }
    }
}
