/*
 * Page that turns on a custom navigation bar and styles it dark, with a resource-defined
 * background, no side menu, white title text and a search icon on the right.
 */
namespace iRecycle.Views
{	
	using Common;
	using Xamarin.Forms;

	public partial class MaterialsListByFamilyPage : ContentPageBase
	{
		public MaterialsListByFamilyPage ()
		{
			InitializeComponent ();
            UseCustomNavigationBar = true;
        }

        protected override void OnNavigationBarCreated()
        {
            // Calling the base first lets the settings below override any it applies.
            base.OnNavigationBarCreated();
            NavigationBar.NavigationStyle = NavigationBarStyle.Dark;
            NavigationBar.SideMenu = false;
            // The cast throws if the application resources lack this key or hold a non-Color
            // value.
            NavigationBar.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["YellowGreenColor"];
            NavigationBar.TitlePageTextColor = Color.White;
            // Icon-only item with empty text.
            var btnSearch = new ToolbarItem()
            {
                Icon = "ic_search_white.png",
                Text = ""
            };
            NavigationBar.RightItem = btnSearch;
        }
    }
}
