/*
 * Shows the materials a recycling center accepts as an alphabetical list grouped by first letter,
 * with a search box that filters it. Loaded takes the center from the navigation arguments and
 * builds the full grouped list. Each change of SearchText restarts a 600 ms timer, and only the
 * last change within that window rebuilds Materials through Search. The full list in
 * materialAcceptedList is not changed by searching, so clearing the search brings back every
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using iRecycle.Models;
using iRecycle.Resources;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class MaterialsAcceptedListViewModel : ViewModelBase
    {
        ObservableCollection<Grouping<string, MaterialList>> materials;
        List<MaterialList> materialAcceptedList;
        /// <summary>
        /// Holds the source for the pending search delay; on every SearchText change it is replaced
        /// and the old one is cancelled.
        /// </summary>
        CancellationTokenSource throttleCts = new CancellationTokenSource();
        string searchText;
        RecyclingCenterDetail recyclingCenterDetail;
        string titleReciclingCenterDetail;

        public MaterialsAcceptedListViewModel()
        {

        }

        public override void Loaded()
        {
            base.Loaded();
            // Navigation must supply the center under the "RecyclingCenterDetail" key; without it
            // the page fails with an exception instead of showing an empty list.
            if (InputArgs == null || !InputArgs.ContainsKey("RecyclingCenterDetail"))
                throw new Exception("No RecyclingCenterDetail in Arguments");

            recyclingCenterDetail = (RecyclingCenterDetail)InputArgs["RecyclingCenterDetail"];

            LoadList();
        }

        public ObservableCollection<Grouping<string, MaterialList>> Materials
        {
            get { return materials; }
            set { SetProperty(ref materials, value); }
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                if (searchText != value)
                {
                    searchText = value;
                    SearchMaterialsListAsync();
                }
            }
        }

        public string TitleReciclingCenterDetail
        {
            get { return titleReciclingCenterDetail; }
            set { SetProperty(ref titleReciclingCenterDetail, value); }
        }

        /// <summary>
        /// Contains no await, so although it is async void it runs to the end before Loaded
        /// returns.
        /// </summary>
        async void LoadList()
        {
            Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Show());

            TitlePage = AppResources.MaterialAccepted_Title;
            TitleReciclingCenterDetail = recyclingCenterDetail.Description;

            materialAcceptedList = recyclingCenterDetail.MaterialsList;

            // Sorting before grouping keeps both groups and items alphabetical: "Glass", "Cans",
            // "Cardboard" give group "C" holding Cans and Cardboard, then group "G" holding Glass.
            // The key is the first character as written, so "cans" and "Cans" land in separate
            // groups.
            var sorted = from p in materialAcceptedList
                         orderby p.Name
                         group p by p.Name[0].ToString() into tempGroup
                         select new Grouping<string, MaterialList>(tempGroup.Key, tempGroup);

            Materials = new ObservableCollection<Grouping<string, MaterialList>>(sorted);

            Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Dismiss());
        }

        void SearchMaterialsListAsync()
        {
            // Exchange installs a fresh source and returns the previous one, which is cancelled so
            // its pending delay ends as cancelled; the Token read on the next line therefore
            // belongs to the new source.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            // Cancelled delays skip the continuation because of OnlyOnRanToCompletion: typing "gl"
            // then "gla" within 600 ms runs one search only, for "gla".
            Task.Delay(TimeSpan.FromMilliseconds(600), throttleCts.Token)
                .ContinueWith(task =>
                {
                    // Runs on the synchronization context captured when the search was scheduled,
                    // so Materials is assigned there.
                    SearchMaterialList();
                },
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        void SearchMaterialList()
        {
            Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Show());

            Materials = Search();

            Device.BeginInvokeOnMainThread(() => DependencyService.Get<IHUD>().Dismiss());
        }

        ObservableCollection<Grouping<string, MaterialList>> Search()
        {
            if (!string.IsNullOrEmpty(searchText))
            {
                // Matching is a case-insensitive substring test, so "GLA" finds "Fiberglass".
                var filteredList = materialAcceptedList.Where(a => a.Name.ToLower().Contains(SearchText.ToLower())).ToList();
                var sorted = from p in filteredList.OrderBy(p => p.Name)
                             group p by p.Name[0].ToString() into tempGroup
                             select new Grouping<string, MaterialList>(tempGroup.Key, tempGroup);

                return new ObservableCollection<Grouping<string, MaterialList>>(sorted);
            }

            // A null or empty search text falls through to here and returns the whole accepted
            // list.
            var sorted2 = from p in materialAcceptedList.OrderBy(p => p.Name)
                          group p by p.Name[0].ToString() into tempGroup
                          select new Grouping<string, MaterialList>(tempGroup.Key, tempGroup);

            return new ObservableCollection<Grouping<string, MaterialList>>(sorted2);
        }
    }
}
