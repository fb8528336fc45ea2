/*
 * Lays out a settings row: a label that fills and expands across the width, which pushes a
 * CustomSwitch to the right end, with both bound to the row's own properties. IsToggled is two-way
 * both as the property's default mode and on the switch binding. Flipping the switch therefore
 * writes back to IsToggled, and from there to whatever the page bound to it.
 */
using iRecycle.Views.CustomViews;
using Xamarin.Forms;

namespace iRecycle.Views.Common
{
    /// <summary>
    /// A settings row: its text and a switch whose state IsToggled carries both ways.
    /// </summary>
    public class SettingDetailItemView : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SettingDetailItemView));

        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SettingDetailItemView), false, BindingMode.TwoWay);

        public SettingDetailItemView()
        {
            Orientation = StackOrientation.Horizontal;
            Padding = new Thickness(16, 10);
            var label = new Label { TextColor = Color.Black, FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            // The on colour is read from the app's resources while the row is being built.
            // Application.Current must already exist and hold YellowGreenColor by then, or the
            // lookup throws.
            var toggle = new CustomSwitch
            {
                SwitchOnColor = (Color)Application.Current.Resources["YellowGreenColor"],
                SwitchOffColor = Color.LightGray,
                SwitchThumbColor = Color.White
            };
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsToggled), BindingMode.TwoWay, source: this));
            Children.Add(label);
            Children.Add(toggle);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsToggled
        {
            get { return (bool)GetValue(IsToggledProperty); }
            set { SetValue(IsToggledProperty, value); }
        }
    }
}
