/*
 * Builds a page with a custom navigation bar styled dark, yellow-green with a white title, no side
 * menu, and a search icon on the right.
 */
using iRecycle.Views.Common;
using iRecycle.Resources;
using Xamarin.Forms;

namespace iRecycle.Views
{
	public partial class MaterialsAcceptedListPage : ContentPageBase
    {

        public MaterialsAcceptedListPage()
        {
            InitializeComponent();

            UseCustomNavigationBar = true;
        }

		protected override void OnNavigationBarCreated()
		{
			// Base setup runs first so the styling below overrides its defaults.
			base.OnNavigationBarCreated();

			NavigationBar.NavigationStyle = NavigationBarStyle.Dark;
			NavigationBar.SideMenu = false;
            
            
            // The app-level resource must exist and hold a Color, or this lookup and cast fail.
            NavigationBar.BackgroundColor =  (Color) Application.Current.Resources["YellowGreenColor"];
			NavigationBar.TitlePageTextColor = Color.White;
		
			ToolbarItem SearchButton = new ToolbarItem
			{
				 Icon = "ic_search_white.png",
				 Text = ""
			};

			NavigationBar.RightItem = SearchButton;
		}
    }
}
