/*
 * Supplies the Android view for the shared AdMobView element. When the renderer has no native
 * control yet, it builds an AdView as a smart banner that fills its parent, starts an ad request
 * on it and installs it as the control. The AdView is kept in a field, so a repeated build returns
 * the same instance rather than a second banner.
 */
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using iRecycle.Views.Common;
using iRecycle.Droid.Renderers;
using Java.Lang;

[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobViewRenderer))]

namespace iRecycle.Droid.Renderers
{
    public class AdMobViewRenderer : ViewRenderer<AdMobView, AdView>
    {
        #region Members
        private Context context;


        private AdView adView; 
        #endregion

        #region Methods

        public AdMobViewRenderer(Context context) : base(context)
        {
            this.context = context;
        }


        protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
        {
            base.OnElementChanged(e);
            // The null check keeps the banner from being rebuilt and reloaded each time the
            // element changes; only the first call without a control creates one.
            if (Control == null)
            {
                adView = CreateNativeAdControl();
                SetNativeControl(adView);
            }

        }

        private AdView CreateNativeAdControl()
        {
            if (adView != null)
            {
                return adView;
            }

            // Cambiar el adview por default para ser el unitario
            adView = new AdView(context)
            {
                AdSize = AdSize.SmartBanner,
                AdUnitId = "YOUR_ADMOB_AD_UNIT_ID",
                
            };
            adView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                                                                     ViewGroup.LayoutParams.MatchParent);

            // The request uses default builder settings, and loading starts as soon as the view
            // exists, before the renderer has placed it in any layout.
            var adRequest = new AdRequest.Builder().Build();
            adView.LoadAd(adRequest);

            return adView;
        }
        #endregion
    }
}
