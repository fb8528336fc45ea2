/*
 * Colors the track and thumb of a CustomSwitch from its SwitchOnColor, SwitchOffColor and
 * SwitchThumbColor properties, first when the element attaches and again on each checked change.
 * The checked-change handler also writes the native state back to the element's IsToggled, and
 * Dispose unhooks it. Track colors use SrcAtop so the color replaces the drawable's own, while the
 * thumb uses Multiply to tint it.
 */
using iRecycle.Droid.Renderers;
using iRecycle.Views.CustomViews;

using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AColor = Android.Graphics.Color;
using Android.OS;
using Android.Widget;
using Android.Graphics;

[assembly: ExportRenderer (typeof(CustomSwitch), typeof(CustomSwitchRenderer))]
namespace iRecycle.Droid.Renderers
{
    /// <summary>
    /// Renderer customizado para el Switch Control
    /// </summary>
    public class CustomSwitchRenderer : SwitchRenderer
    {
        #region Attributes
        private CustomSwitch view;
        #endregion

        #region Constructor
        public CustomSwitchRenderer(Context context) : base(context)
        {
        }
        #endregion

        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Switch> e)
        {
            base.OnElementChanged(e);

            // Setup runs only when a new element first attaches; an element swap or a detach
            // returns without touching colors or handlers.
            if(e.OldElement != null || e.NewElement == null)
            {
                return;
            }

            // The cast succeeds because this renderer is registered for CustomSwitch.
            view = (CustomSwitch)Element;

            // Below API 16, or without a native control, no colors are applied and no handler is
            // attached, so IsToggled is not synced from this renderer in that case.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean && Control != null)
            {
                if (Control.Checked)
                {
                    Control.TrackDrawable.SetColorFilter(view.SwitchOnColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                    Control.ThumbDrawable.SetColorFilter(view.SwitchThumbColor.ToAndroid(), PorterDuff.Mode.Multiply);
                }
                else
                {
                    Control.TrackDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                    // In the off state the thumb is tinted with the off color as well, not with
                    // the thumb color.
                    Control.ThumbDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), PorterDuff.Mode.Multiply);
                }
                Control.CheckedChange += OnCheckedChange;
            }
        }

        private void UpdateSwitchThumbImage(CustomSwitch view)
        {
            Control.ThumbDrawable.SetColorFilter(view.SwitchThumbColor.ToAndroid(), PorterDuff.Mode.Multiply);
        }

        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            this.view.IsToggled = Control.Checked;

            if (Control.Checked)
            {
                Control.TrackDrawable.SetColorFilter(view.SwitchOnColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                Control.ThumbDrawable.SetColorFilter(view.SwitchThumbColor.ToAndroid(), PorterDuff.Mode.Multiply);
            }
            else
            {
                Control.TrackDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                Control.ThumbDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), PorterDuff.Mode.Multiply);
            }
        }

        /// <summary>
        /// The handler is detached before base disposal, so the native switch stops calling into
        /// this renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Control != null)
                Control.CheckedChange -= OnCheckedChange;

            base.Dispose(disposing);
        }
        #endregion
    }
}
