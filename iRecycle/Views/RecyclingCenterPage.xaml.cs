/*
 * Code-behind for a recycling-center page that hands navigation-bar buttons and tap gestures to
 * its RecyclingCenterViewModel's commands. When the navigation bar is created, white like and
 * share icons are bound to LikeCommand and ShareCommand. On appearing, the like icon turns red if
 * the view model reports IsLikePage. While the page is visible, a "Hi" message from the view model
 * replaces the like icon with the icon name it carries. Each tap handler dims its element briefly
 * before running its command.
 */
using System;
using iRecycle.ViewModels;
using iRecycle.Views.Common;
using Xamarin.Forms;

namespace iRecycle.Views
{
    public partial class RecyclingCenterPage : ContentPageBase
    {
        public RecyclingCenterPage()
        {
            InitializeComponent();
            UseCustomNavigationBar = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SetLike();

            // Subscribing here and unsubscribing in OnDisappearing confines updates to the visible
            // page and stops handlers from piling up each time it reappears.
            MessagingCenter.Subscribe<RecyclingCenterViewModel, string>(this, "Hi", (sender, arg) => {
                ToolbarItem iconLike = new ToolbarItem { Icon = arg, Text = "" };
                NavigationBar.RightItemLike = iconLike;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<RecyclingCenterViewModel, string>(this, "Hi");
        }

        protected override void OnNavigationBarCreated()
        {
            base.OnNavigationBarCreated();
            NavigationBar.NavigationStyle = NavigationBarStyle.Dark;
            NavigationBar.SideMenu = false;
            NavigationBar.BackgroundColor = (Color)Application.Current.Resources["YellowGreenColor"];
            NavigationBar.TitlePageTextColor = Color.White;

            NavigationBar.LikeShareMode = true;
            // The cast throws InvalidCastException if ViewModel is not a RecyclingCenterViewModel
            // by the time the bar is built.
            var item = (RecyclingCenterViewModel)ViewModel;
            ToolbarItem iconLike = new ToolbarItem { Icon = "ic_favorite_white", Text = "" };
            ToolbarItem iconShare = new ToolbarItem { Icon = "ic_share", Text = "" };

            NavigationBar.RightItemLike = iconLike;
            NavigationBar.RightItemShare = iconShare;
            NavigationBar.CommandLike = item.LikeCommand;
            NavigationBar.CommandShare = item.ShareCommand;
        }

        void OnTapShowList(object sender, EventArgs args)
        {
            var item = (Frame)sender;
            ClickEffect(item);
            ((RecyclingCenterViewModel)ViewModel).ShowListCommand.Execute(null);
        }

        void OnTapPhoneCall(object sender, EventArgs args)
        {
            var item = (StackLayout)sender;
            ClickEffect(item);
            ((RecyclingCenterViewModel)ViewModel).PhoneCallCommand.Execute(null);
        }

        void OnTapOpenURI(object sender, EventArgs args)
        {
            var item = (StackLayout)sender;
            ClickEffect(item);
            ((RecyclingCenterViewModel)ViewModel).OpenURICommand.Execute(null);
        }

        void OnTapShowPath(object sender, EventArgs args)
        {
            var item = (StackLayout)sender;
            ClickEffect(item);
            ((RecyclingCenterViewModel)ViewModel).ShowPathCommand.Execute(null);
        }

        void ClickEffect(View view)
        {
            view.Opacity = 0.5;
            // Returning false stops the timer after one tick, so opacity goes back to 1 once, 0.4
            // seconds after the tap.
            Device.StartTimer(TimeSpan.FromSeconds(0.4), () => {
                view.Opacity = 1;
                return false;
            });
        }

        void SetLike()
        {
            // Only switches to the red icon; when IsLikePage is false the current like icon is
            // left unchanged.
            if (((RecyclingCenterViewModel)ViewModel).IsLikePage)
            {
                ToolbarItem iconLike = new ToolbarItem { Icon = "ic_favorite_red", Text = "" };
                NavigationBar.RightItemLike = iconLike;
            }
        }
    }
}
