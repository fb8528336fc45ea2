/*
 * Drives the side menu of a master-detail layout: it shows an iPhone X status-bar spacer and the
 * app version and build. Tapping an entry clears the selection, then creates and loads the view
 * for that entry's view model. It asks the detail page's root view model to navigate there and
 * closes the menu.
 */
using iRecycle.Services;
using iRecycle.ViewModels;
using iRecycle.Views.Common;
using Wapps.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace iRecycle.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MenuPage : ContentPageBase
	{
		MasterPage RootPage { get { return Application.Current.MainPage as MasterPage; } }
			
		public MenuPage ()
		{
			InitializeComponent ();
			SetupUI ();

			versionLabel.Text = "v " + VersionTracking.CurrentVersion + " (" + VersionTracking.CurrentBuild + ")";
		}

		void SetupUI()
		{
			if (DependencyService.Get<IPhoneService>().IsIphoneXOrHigher())
			{
				StatusBarIphone.IsVisible = true;
			}
		}

		void ListView_ItemTapped (object sender, ItemTappedEventArgs e)
		{
			Models.MenuItem item = e.Item as Models.MenuItem;
			if (item == null)
				return;
			
			(sender as ListView).SelectedItem = null;

			var masterPage = this.Parent as MasterPage;
			// Stops here, leaving the menu open, if this page is not hosted in a MasterPage or
			// there is no detail page yet.
			if (masterPage == null || masterPage.Detail == null)
				return;

			var navigationPage = masterPage.Detail as NavigationPage;

			var pageBase = navigationPage.RootPage as ContentPageBase;

			// Ids 1, 2 and 3 open places, favorites and settings; any other id just closes the
			// menu.
			switch (item.Id)
			{
				case 1:
					var viewMyPlaces = ViewsManager.CreateView<MyPlacesViewModel>() as ContentPageBase;
					viewMyPlaces.ViewModel.Loaded ();

					pageBase.ViewModel.NavigateTo <MyPlacesViewModel> ();
					break;
				case 2:
					var favoriteListView = ViewsManager.CreateView<FavoriteListViewModel> () as ContentPageBase;
					favoriteListView.ViewModel.Loaded ();

					pageBase.ViewModel.NavigateTo <FavoriteListViewModel> ();
					break;
				case 3:
					var settingsView = ViewsManager.CreateView<SettingsViewModel> () as ContentPageBase;
					settingsView.ViewModel.Loaded ();

					pageBase.ViewModel.NavigateTo <SettingsViewModel> ();
					break;
			}

			masterPage.IsPresented = false;
		}
	}
}
