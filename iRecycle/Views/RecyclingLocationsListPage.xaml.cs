/*
 * Builds a page that opts into a custom navigation bar and, once the base class reports that bar
 * created, styles it dark with a resource-defined background, white title text, no side menu and a
 * search icon on the right.
 */
using iRecycle.Resources;
using iRecycle.ViewModels;
using iRecycle.Views.Common;
using iRecycle.Views.Common.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace iRecycle.Views
{
    public partial class RecyclingLocationsListPage : ContentPageBase
    {
        public RecyclingLocationsListPage()
        {
            InitializeComponent();
            UseCustomNavigationBar = true;
        }

        protected override void OnNavigationBarCreated()
        {
            // Base setup runs first so the settings below override its defaults.
            base.OnNavigationBarCreated();
            NavigationBar.NavigationStyle = NavigationBarStyle.Dark;
            NavigationBar.SideMenu = false;
            // The cast requires the application resource to exist and hold a Color.
            NavigationBar.BackgroundColor = (Color)Application.Current.Resources[nameof(GlobalSetting.YellowGreenColor)];
            NavigationBar.TitlePageTextColor = Color.White;
            var searchButton = new ToolbarItem
            {
                Icon = "ic_search_white.png",
                Text = string.Empty
            };
            NavigationBar.RightItem = searchButton;
        }
    }
}
