/*
 * Builds the home screen's grid of families once, on the first appearance that finds a connection,
 * with a progress HUD shown while the view model fetches them. Without a connection, it shows an
 * alert instead. Each family becomes a tile that runs FamilyCommand from the inherited binding
 * context, passing that family. The left button of the dark navigation bar toggles the side menu.
 */
using System;

using Xamarin.Forms;
using iRecycle.Services;

using iRecycle.Models;
using iRecycle.ViewModels;
using iRecycle.Common.Helpers;
using iRecycle.Views.Common;

namespace iRecycle.Views
{
    public partial class HomePage : ContentPageBase
    {
        public bool familiesLoaded { get; set; }

        public HomePage()
		{
			InitializeComponent();
            UseCustomNavigationBar = true;
		}

        protected override async void OnAppearing()
        {
            callPadding();
            // Load families
            var viewModel = ViewModel as HomeViewModel;
            // The flag is set only after the grid is filled, so later appearances do not add the
            // tiles twice.
            if (!familiesLoaded && viewModel.CheckConnection())
            {
                Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Show(null));

                var families = await viewModel.GetFamiliesAsync();
                int columns = 4;
                int i = 0;
                foreach (var f in families)
                {
                    // Tiles fill row by row, four per row. For example, i = 5 gives column 1, row
                    // 1.
                    int col = i % columns;
                    int row = i / columns;
                    i++;
                    var v = new HomeItemView();
                    v.ImageSource = "resource://iRecycle.Resources.Images." + viewModel.Map[f.family_id] + "?assembly=iRecycle";
                    v.Text = f.description;
                    var tg = new TapGestureRecognizer();
                    tg.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FamilyCommand"));
                    tg.CommandParameter = f;
                    v.GestureRecognizers.Add(tg);
                    FamiliesGrid.Children.Add(v, col, row);
                }

                Device.BeginInvokeOnMainThread(() => {
                    DependencyService.Get<IHUD>().Dismiss();
                    familiesLoaded = true;
                });
            }
            else if (!viewModel.CheckConnection())
            {
                await OnDisplayAlert(ConstantsHelper.WebExceptionMessage);
            }
        }

        protected override void OnNavigationBarCreated()
        {
            base.OnNavigationBarCreated();
            NavigationBar.NavigationStyle = NavigationBarStyle.Dark;
            NavigationBar.SideMenu = true;
            NavigationBar.LeftButtonClicked += () =>
            {
                // The cast needs the page to sit two levels below a MasterPage, or it throws
                // InvalidCastException.
                var masterPage = (MasterPage)this.Parent.Parent;
                masterPage.IsPresented = !masterPage.IsPresented;
            };
        }
    }
}
