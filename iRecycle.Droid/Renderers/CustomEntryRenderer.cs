/*
 * Replaces the renderer for every Xamarin.Forms Entry in the app. On first setup it removes the
 * native edit text's background and zeroes its margins and padding, so the entry draws no frame or
 * inset of its own.
 */
using iRecycle.Droid.Renderers;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using static Android.Views.View;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Graphics.Drawables.Drawable;
using static Android.Views.ViewGroup;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEntryRenderer))]

namespace iRecycle.Droid.Renderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // OldElement is null only on the first attach, so the reset runs once per renderer and
            // not on later element swaps.
            if (e.OldElement == null) // perform initial setup 
            {
                Control.Background = null;
                // One margin-free layout params object is given to both the renderer and the
                // native control, and padding is cleared on both, so neither adds spacing around
                // the text.
                MarginLayoutParams lp = new MarginLayoutParams(Control.LayoutParameters);
                lp.SetMargins(0, 0, 0, 0);
                this.LayoutParameters = lp;
                Control.LayoutParameters = lp;
                Control.SetPadding(0, 0, 0, 0);
                this.SetPadding(0, 0, 0, 0);
            }
        }
    }
}
