/*
 * Backs the home screen with a fixed table of string keys to white SVG icon file names, a command
 * that opens the materials-by-family screen, and a command that opens an external site in the
 * system browser. GetFamiliesAsync first fetches the current location behind a progress HUD. Only
 * after that does it ask FamilyMaterialService for the families, so a slow location lookup also
 * delays the family list.
 */
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class HomeViewModel : ViewModelBase
    {
        private ICommand _familyCommand;
        private ICommand _openArticlesCommand;
        private Dictionary<string, string> _map;

        public HomeViewModel()
        {
            // Keys are strings, so lookups must use the string form of an identifier; a key not
            // listed here has no icon entry.
            _map = new Dictionary<string, string>
            {
                {"1", "car-white.svg"},
                {"2", "battery-full-white.svg"},
                {"3", "hammer-white.svg"},
                {"4", "tv-white.svg"},
                {"96", "leaf-white.svg"},
                {"5", "wine-bottle-white.svg"},
                {"95", "radiation-white.svg"},
                {"101", "gift-white.svg"},
                {"98", "home-white.svg"},
                {"6", "spray-can-white.svg"},
                {"7", "paint-roller-white.svg"},
                {"8", "book-white.svg"},
                {"9", "glass-whiskey-white.svg"}
            };

            // The command parameter becomes the family that OnFamilyCommand passes on to the next
            // page.
            _familyCommand = new Command(OnFamilyCommand);
            var uri = new Uri("https://earth911.com/");
            // The toolbar colour is read from the application resources inside the lambda, so it
            // is looked up each time the command runs, not when the view model is built.
            _openArticlesCommand = new Command(async () => await Browser.OpenAsync(uri, new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor = (Color)Application.Current.Resources["YellowGreenColor"],
                PreferredControlColor = Color.White
            }));
        }

        public Dictionary<string, string> Map
        {
            get
            {
                return _map;
            }
        }

        public ICommand FamilyCommand
        {
            get { return _familyCommand; }
        }

        public ICommand OpenArticlesCommand
        {
            get { return _openArticlesCommand; }
        }

        public async Task<List<Family>> GetFamiliesAsync()
        {
            await GetCurrentLocation();
            // ExecuteOrDisplayError can yield null, and the null-coalescing turns that into an
            // empty list, so callers always get a list they can enumerate.
            return await ExecuteOrDisplayError(() => FamilyMaterialService.GetFamiliesAsync()) ?? new List<Family>();
        }

        private void OnFamilyCommand(object family)
        {
            // The "Family" key is the one MaterialsListByFamilyViewModel.Loaded requires; that
            // method throws if the key is absent.
            NavigateTo<MaterialsListByFamilyViewModel>(new Dictionary<string, object>()
            {
                {"Family", family }
            });
        }

        async Task GetCurrentLocation()
        {
            // The HUD calls are queued onto the main thread, so they touch the UI from there even
            // if this method resumes on another thread after the await.
            Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Show());
            await LocationHelper.GetLocation();
            Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Dismiss());
        }
    }
}
