/*
 * Restyles every Xamarin.Forms SearchBar. The native control gets a rounded-border drawable, its
 * inner search plate is made transparent, and its query text field is found, cleared and
 * vertically centered. The text field is stored in a field because both the keyboard's Done action
 * and later focus changes use it to drop focus and hide the soft keyboard through the
 * InputMethodManager. OnElementChanged has to run first, since OnElementPropertyChanged reads that
 * stored field.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Content.Res;
using Android.Support.V4.Content;
using Xamarin.Forms.Platform.Android;
using iRecycle.Droid.Renderers;

[assembly: ExportRenderer(typeof(SearchBar), typeof(CustomSearchBarRenderer))]

namespace iRecycle.Droid.Renderers
{
    public class CustomSearchBarRenderer: SearchBarRenderer
    {
        #region Members
        private Context context;

        private EditText textView;
        #endregion

        #region Methods

        public CustomSearchBarRenderer(Context context) : base(context)
        {
            this.context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {

                // *- Cambiar color de fondo y bordes para este control
                Control.Background = ContextCompat.GetDrawable(context, Resource.Drawable.custom_round_cornered_borders);

                // The plate and text views are internal to the platform SearchView, so their ids
                // are looked up by name at runtime rather than taken from the app's own resources.
                int plateId = Control.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
                Android.Views.View plate = Control.FindViewById(plateId);
                plate.SetBackgroundColor(Android.Graphics.Color.Transparent);

                int searchTextId = Control.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);

                textView = Control.FindViewById(searchTextId) as EditText;

                textView.Text = string.Empty;
                textView.Gravity = GravityFlags.CenterVertical;

                // Sdk holds the API level as a string. For example, "23" parses to 23 and gets a
                // 10-pixel top padding, while 24 and above get none.
                int sdk = Integer.ParseInt(Build.VERSION.Sdk);
                // Se realiza validacion para poder posicionar el texto verticalmente de acuerdo a la version
                if (sdk <= 23)
                    textView.SetPadding(0, 10, 0, 0);


                // Turns the keyboard's action key into Done, which is the only action the handler
                // below responds to.
                AddDoneButton();


                textView.EditorAction += (sender, e1) =>
                {
                    if (e1.ActionId == ImeAction.Done)
                    {
                        // * -- Quitar el Focus para se cierre el teclado
                        textView.ClearFocus();

                        InputMethodManager Input = (InputMethodManager)context.GetSystemService(Context.InputMethodService);

                        Input.HideSoftInputFromWindow(textView.WindowToken, HideSoftInputFlags.None);

                    }
                };

            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // When the Forms element reports a focus change and the native control has lost focus,
            // the keyboard is dismissed the same way as for the Done key.
            if (e.PropertyName == "IsFocused")
            {
                if (!Control.HasFocus)
                {
                    // * -- Quitar el Focus para se cierre el teclado
                    textView.ClearFocus();

                    InputMethodManager Input = (InputMethodManager)context.GetSystemService(Context.InputMethodService);

                    Input.HideSoftInputFromWindow(textView.WindowToken, HideSoftInputFlags.None);
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets both the action and its visible caption, "Cerrar", on the stored text field, so it
        /// must be called after the field is found.
        /// </summary>
        private void AddDoneButton()
        {
            textView.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
            textView.SetImeActionLabel("Cerrar", textView.ImeOptions);
        }
    }
}
