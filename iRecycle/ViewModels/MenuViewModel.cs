/*
 * Supplies the side menu: a fixed set of three entries and the user's email. The email is
 * refreshed from stored preferences whenever the view appears and whenever a SettingsViewModel
 * sends the "Update" message.
 */
using System.Collections.ObjectModel;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Resources;
using iRecycle.ViewModels.Common;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using MenuItem = iRecycle.Models.MenuItem;

namespace iRecycle.ViewModels
{
    public class MenuViewModel : ViewModelBase
    {
        private string email;

        public MenuViewModel()
        {
            // The subscription uses this instance as the subscriber, and the handler rereads the
            // email from preferences rather than taking it from the sender.
            MessagingCenter.Subscribe<SettingsViewModel>(this, "Update", (sender) =>
            {
                Email = UsingPreferencesHelper.CurrentEmail;
            });

            MenuItems = new ObservableCollection<MenuItem>()
            {
                { new MenuItem { Id = 1, Title = "My Places", ImageSource = ImagesPath.MenuPlaces } },
                { new MenuItem { Id = 2, Title = "Favorites", ImageSource = ImagesPath.MenuFavorites } },
                { new MenuItem { Id = 3, Title = "Settings", ImageSource = ImagesPath.MenuSettings } },
            };
        }

        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        public ObservableCollection<MenuItem> MenuItems { get; set; }

        /// <summary>
        /// Rereads the stored email on each appearance, so changes made elsewhere show up even
        /// without an "Update" message.
        /// </summary>
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            Email = UsingPreferencesHelper.CurrentEmail;
        }
    }
}
