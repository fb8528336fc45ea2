/*
 * Lists the recycling centers that accept one material near the origin chosen in settings. Loaded
 * requires a MaterialModel. OnAppearing runs the service search until one search returns results,
 * keeping them sorted by distance in reciclingList. Typing in SearchText filters that cached list
 * locally after a 600 ms debounce and replaces RecyclingCenterList. Choosing a center navigates to
 * RecyclingCenterViewModel with the center and the material.
 */
using Acr.UserDialogs;
using iRecycle.Common;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Resources;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class RecyclingLocationsListViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the token of the pending debounce delay; every SearchText change swaps in a new
        /// source and cancels the old one.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
        private ObservableCollection<RecyclingCenter> recyclingCenterList;
        /// <summary>
        /// Holds the full, distance-sorted service result. It is the source for every filter and is
        /// never narrowed by a search.
        /// </summary>
        private List<RecyclingCenter> reciclingList = new List<RecyclingCenter>();
        private string searchText;
        private MaterialModel materialModel;
        private string materialName;
        private string optionName;
        private Location location;
        private bool isEmpty;

        public RecyclingLocationsListViewModel()
        {
            IsEmpty = false;
        }

        public override void Loaded()
        {
            base.Loaded();
            if (InputArgs is null || !InputArgs.ContainsKey("MaterialModel"))
            {
                throw new System.Exception("No MaterialModel in Arguments");
            }
            materialModel = (MaterialModel)InputArgs["MaterialModel"];
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            // loaded becomes true only when a search returns results, so an empty or failed search
            // is retried on the next appearance.
            if (!loaded)
            {
                LoadList();
            }
        }
        public bool IsEmpty { get { return isEmpty; } set { SetProperty(ref isEmpty, value); } }
        public ObservableCollection<RecyclingCenter> RecyclingCenterList { get { return recyclingCenterList; } set { SetProperty(ref recyclingCenterList, value); } }
        public string SearchText { get { return searchText; } set { if (searchText != value) { searchText = value; SearchRecyclingCenterListAsync(); } } }
        public string MaterialName { get { return materialName; } set { SetProperty(ref materialName, value); } }
        public string OptionName { get { return optionName; } set { SetProperty(ref optionName, value); } }
        public ICommand SelectedRecyclingCenterCommand { get { return new Command<RecyclingCenter>(async (RecyclingCenter recyclingCenter) => await DoSelectedRecyclingCenter(recyclingCenter)); } }
        /// <summary>
        /// Shows the HUD, resolves the origin, queries only when a location exists, sorts the
        /// results ascending by Distance and then hides the HUD. With no location,
        /// RecyclingCenterList and IsEmpty keep their previous values.
        /// </summary>
        private async void LoadList()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IHUD>().Show();
            });
            await SetCurrentLocation();
            TitlePage = AppResources.RecyclingLocationsList_SearchTitle;
            if (location != null)
            {
                var results = await ExecuteOrDisplayError<List<RecyclingCenter>>(() => RecyclingLocationsService.SearchRecyclingLocationsAsync(location.Latitude, location.Longitude, materialModel.Id));
                reciclingList = results ?? new List<RecyclingCenter>();
                // OrderBy is stable, so centers at equal Distance keep the order the service
                // returned them in.
                reciclingList = reciclingList.OrderBy(i => i.Distance).ToList();

                loaded = reciclingList.Count() > 0;

                if (reciclingList.Count() == 0) {
                    IsEmpty = true;
                } else {
                    IsEmpty = false;
                }
                RecyclingCenterList = new ObservableCollection<RecyclingCenter>(reciclingList);
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IHUD>().Dismiss();
            });
        }
        //Search
        private void SearchRecyclingCenterListAsync()
        {
            // Cancel the Last task
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();

            // Wait 0,6 sec to start Search
            Task.Delay(TimeSpan.FromMilliseconds(600), throttleCts.Token)
                .ContinueWith((a) => { SearchRecyclingCenterList(); },
                    System.Threading.CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Reached only from the debounce continuation. It runs only when a 600 ms delay finishes
        /// without being cancelled by a newer keystroke, so quickly typing "pla" runs one search,
        /// for "pla", on the captured synchronization context.
        /// </summary>
        private void SearchRecyclingCenterList()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IHUD>().Show();
            });

            RecyclingCenterList = Search();

            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IHUD>().Dismiss();
            });

        }
        private ObservableCollection<RecyclingCenter> Search()
        {
            // Matches case-insensitively by lowering both sides, so the search "PAP" keeps "Paper
            // Depot". A null SearchText returns the whole list, and an empty one also keeps every
            // entry because Contains("") is true.
            return new ObservableCollection<RecyclingCenter>(SearchText != null ? reciclingList.Where(recycling => recycling.Description.ToLower().Contains(SearchText.ToLower())).ToList() : reciclingList);
        }
        private async Task DoSelectedRecyclingCenter(RecyclingCenter recyclingCenter) {
            // The receiving Loaded requires the "RecyclingCenter" key and reads "MaterialModel" to
            // fix the material name.
            Dictionary<string, object> args = new Dictionary<string, object>() { { "RecyclingCenter", recyclingCenter }, { "MaterialModel", materialModel } };
            NavigateTo<RecyclingCenterViewModel>(args);
        }
        /// <summary>
        /// Maps CurrentLocation to an origin and a label. A value of 0 or an unknown value keeps
        /// the label "Current Location". An unknown value also leaves location unchanged, which is
        /// null on the first load.
        /// </summary>
        private async Task SetCurrentLocation()
        {
            string option = "Current Location";
            switch (UsingPreferencesHelper.CurrentLocation)
            {
               
                case 0://Curent
                    location = await LocationHelper.GetLocation();
                    break;
                case 1://Home
                    option = "Home";
                    location = CreateLocation(UsingPreferencesHelper.HomeLatitude, UsingPreferencesHelper.HomeLongitude);
                    break;
                case 2://Work
                    option = "Work";
                    location = CreateLocation(UsingPreferencesHelper.WorkLatitude, UsingPreferencesHelper.WorkLongitude);
                    break;
                default:
                    break;
            }
            MaterialName = materialModel.Name;
            OptionName = option;
        }
        private Location CreateLocation(double latitude, double longitude) { 
            return new Location()
            {
                Latitude = latitude,
                Longitude = longitude
            };
        }
    }
}
