/*
 * Makes the favourites page use the app's custom navigation bar. Once the base class has created
 * that bar, it is styled dark with a yellow-green background and a white title, with no side menu
 * and a white search icon as its right item.
 */
using iRecycle.Views.Common;
using Xamarin.Forms;

namespace iRecycle.Views
{
    public partial class FavoriteListPage : ContentPageBase
    {
        public FavoriteListPage()
        {
            InitializeComponent();
            UseCustomNavigationBar = true;
        }

        protected override void OnNavigationBarCreated()
        {
            base.OnNavigationBarCreated();
            NavigationBar.NavigationStyle = NavigationBarStyle.Dark;
            NavigationBar.SideMenu = false;
            NavigationBar.BackgroundColor = (Color)Application.Current.Resources["YellowGreenColor"];
            NavigationBar.TitlePageTextColor = Color.White;
            NavigationBar.RightItem = new ToolbarItem { Icon = "ic_search_white.png", Text = string.Empty };
        }
    }
}
