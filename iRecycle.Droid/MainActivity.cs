using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using FFImageLoading.Svg.Forms;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;

namespace iRecycle.Droid
{
    /// <summary>
    /// The app's start on Android: initializes what the shared code and the platform services use,
    /// then loads the shared App.
    /// </summary>
    [Activity(Label = "iRecycle", Theme = "@style/MainTheme", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // HUD shows its overlays on the activity this plugin tracks.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            // Keeps the SVG assembly referenced so its XAML types load.
            var svgImage = typeof(SvgCachedImage);
            MobileAds.Initialize(ApplicationContext);

            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
