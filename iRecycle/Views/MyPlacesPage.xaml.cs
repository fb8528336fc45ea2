/*
 * Shows the user's places page, and each time it appears it asks its MyPlacesViewModel for a
 * connection check, alerting if that fails. It opts into a custom navigation bar, which it styles
 * dark, with no side menu, a yellow-green background and a white title.
 */
using System;

using iRecycle.Common.Helpers;
using iRecycle.ViewModels;
using iRecycle.Views.Common;

using Xamarin.Forms;

namespace iRecycle.Views
{
    public partial class MyPlacesPage : ContentPageBase
    {
        #region Constructor

        public MyPlacesPage()
        {
            InitializeComponent();
            UseCustomNavigationBar = true;
        }

        #endregion

        #region View Override Methods

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // ViewModel must be a MyPlacesViewModel here; otherwise the as-cast gives null and
            // this call throws.
            if (!(ViewModel as MyPlacesViewModel).CheckConnection())
            {
                await OnDisplayAlert(ConstantsHelper.WebExceptionMessage);
            }
        }

        protected override void OnNavigationBarCreated()
        {
            base.OnNavigationBarCreated();

            NavigationBar.NavigationStyle = NavigationBarStyle.Dark;

            NavigationBar.SideMenu = false;

            // The "YellowGreenColor" key must exist in the application resources, because the
            // indexer lookup fails on a missing key.
            NavigationBar.BackgroundColor = (Color)Application.Current.Resources["YellowGreenColor"];

            NavigationBar.TitlePageTextColor = Color.White;
        }

        #endregion
    }
}
