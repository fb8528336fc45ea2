/*
 * Shows the saved favourite recycling centers: each time the view appears it reads a JSON list
 * from preferences, sorts it by description and publishes it for binding, keeping the sorted list
 * as the source for searches. Typing into SearchText starts a 600 ms throttle, and only the last
 * keystroke's timer goes on to filter that source list by description. Choosing an item navigates
 * to the detail view model, passing the center along. A progress HUD is shown and dismissed on the
 * main thread around loading and searching.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;

using Plugin.Connectivity.Abstractions;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Resources;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using Newtonsoft.Json;

namespace iRecycle.ViewModels
{
    public class FavoriteListViewModel : ViewModelBase
    {
        #region Constructors

        public FavoriteListViewModel()
        {
            // Constructor
        }
        #endregion
        #region Overridable Methods
        /// <summary>
        /// Clears the empty flag so the empty-state view stays hidden until LoadList has read the
        /// stored list.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            IsEmpty = false;
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            // Reloading here, not in Loaded, means favourites changed on another page appear when
            // the user comes back.
            LoadList();
        }
        #endregion

        private async void LoadList()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IHUD>().Show();
            });
            TitlePage = AppResources.FavoritePage_Title;

            var response = UsingPreferencesHelper.RecyclingCenterList;
            // A stored "[]" is treated like a missing value, so an emptied favourites list still
            // sets IsEmpty to true.
            if (!String.IsNullOrEmpty(response) && !response.Equals("[]"))
            {
                reciclingList = JsonConvert.DeserializeObject<List<RecyclingCenter>>(response);
                IsEmpty = false;
            }
            else {
                reciclingList = new List<RecyclingCenter>();
                IsEmpty = true;
            }
            // The sorted list is stored back into the field, so later searches keep the
            // description order.
            reciclingList = reciclingList.OrderBy(i => i.Description).ToList();
            RecyclingCenterList = new ObservableCollection<RecyclingCenter>(reciclingList);

            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IHUD>().Dismiss();
            });
        }

        #region Properties
        private ObservableCollection<RecyclingCenter> _RecyclingCenterList;
        /// <summary>
        /// Unfiltered source list that Search reads; only LoadList replaces it.
        /// </summary>
        private List<RecyclingCenter> reciclingList;
        /// <summary>
        /// Holds the token for the pending search delay; it is swapped for a new source on every
        /// search so the previous one can be cancelled.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
        private bool _isEmpty;
        public bool IsEmpty
        {
            get => _isEmpty;
            set => SetProperty(ref _isEmpty, value);
        }
        public ObservableCollection<RecyclingCenter> RecyclingCenterList
        {
            get => _RecyclingCenterList;
            set => SetProperty(ref _RecyclingCenterList, value);
        }
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    // Runs only when the text really changes, so setting the same value again does
                    // not restart the throttle.
                    SearchRecyclingCenterListAsync();
                }
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// A new Command is built on each read of this property.
        /// </summary>
        public ICommand SelectedRecyclingCenterCommand => new Command<RecyclingCenter>(async (recyclingCenter) =>
        {
            await DoSelectedRecyclingCenter(recyclingCenter);
        });
        #endregion

        #region Fetch Data
        private void SearchRecyclingCenterListAsync()
        {
            // Cancel the last running task

            System.Threading.Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            // For example, typing "pla" quickly cancels the timers for "p" and "pl", and only the
            // timer for "pla" runs the search after 600 ms.
            Task.Delay(TimeSpan.FromMilliseconds(600), throttleCts.Token) // throttle time 
                .ContinueWith((_) =>
                {
                    SearchRecyclingCenterList();
                },
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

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
            // A null search text yields the whole list; an empty string does too, because every
            // description contains "".
            if (SearchText == null)
                return new ObservableCollection<RecyclingCenter>(reciclingList);

            // Both sides are lower-cased, so "Glass" matches a search for "GLA".
            var result = reciclingList.Where(recycling => recycling.Description.ToLower().Contains(this.SearchText.ToLower())).ToList();
            return new ObservableCollection<RecyclingCenter>(result);
        }
        #endregion

        #region Private

        private async Task DoSelectedRecyclingCenter(RecyclingCenter recyclingCenter)
        {
            // The center is passed under the key "RecyclingCenter".
            var parameters = new Dictionary<string, object>()
            {
                {"RecyclingCenter", recyclingCenter}
            };
            this.NavigateTo<RecyclingCenterViewModel>(parameters);
        }
        #endregion
    }
}
