/*
 * Lists the materials that belong to one family, grouped alphabetically by first letter, with a
 * debounced search and navigation to recycling locations for a tapped material. Loaded only stores
 * the family from the navigation arguments. OnAppearing does the fetch: it loads all materials
 * from FamilyMaterialService and keeps those whose family_ids contain the family's id. That
 * filtered list stays fixed while searching. Each SearchText change waits 600 ms, and the next
 * change cancels it before Search regroups the list into Materials.
 */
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
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class MaterialsListByFamilyViewModel : ViewModelBase
    {
        ObservableCollection<Grouping<string, MaterialModel>> materials;
        /// <summary>
        /// Starts empty so Search has a list to filter even before LoadList finishes.
        /// </summary>
        List<MaterialModel> resultOfMaterialsByFamiliId = new List<MaterialModel>();
        CancellationTokenSource throttleCts = new CancellationTokenSource();
        string searchText;
        Family family;
        string titleFamily;

        public MaterialsListByFamilyViewModel()
        {

        }

        public override void Loaded()
        {
            base.Loaded();

            if (InputArgs == null || !InputArgs.ContainsKey("Family"))
                throw new Exception("No Family in Arguments");

            // LoadList later reads description and family_id from this value.
            family = (Family)InputArgs["Family"];
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // loaded becomes true only when the filtered list is non-empty, so a family with no
            // materials is fetched again each time the page appears.
            if (!loaded)
                LoadList();
        }

        public ObservableCollection<Grouping<string, MaterialModel>> Materials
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

        public string TitleFamily
        {
            get { return titleFamily; }
            set { SetProperty(ref titleFamily, value); }
        }

        /// <summary>
        /// A new Command is built each time the property is read; it forwards the tapped material
        /// to DoSelectedMaterial.
        /// </summary>
        public ICommand SelectedMaterialCommand => new Command<MaterialModel>(
            execute: async (MaterialModel material) => await DoSelectedMaterial(material));

        async Task DoSelectedMaterial(MaterialModel material)
        {
            // RecyclingLocationsListViewModel receives the material under the "MaterialModel" key.
            NavigateTo<RecyclingLocationsListViewModel>(new Dictionary<string, object>()
            {
                { "MaterialModel", material },
            });
        }

        async void LoadList()
        {
            TitlePage = AppResources.MaterialListByFamilyPage_Title;
            TitleFamily = family.description;

            // A null result from ExecuteOrDisplayError becomes an empty list, which leaves
            // Materials with no groups.
            var materials = await ExecuteOrDisplayError(() => FamilyMaterialService.GetMaterialsAsync()) ?? new List<MaterialModel>();
            // Materials with null or empty family_ids are dropped; a material whose family_ids
            // contains family_id is kept even if it also lists other families.
            resultOfMaterialsByFamiliId = materials.Where(material => material.family_ids != null && material.family_ids.Count > 0 && material.family_ids.Any(a => a.Equals(family.family_id))).ToList();
            loaded = resultOfMaterialsByFamiliId.Count() > 0;

            // Sorted by Name and then grouped by first character as written, so "Glass", "Cans",
            // "Cardboard" give group "C" holding Cans and Cardboard, then group "G" holding Glass.
            var sorted = from p in resultOfMaterialsByFamiliId.OrderBy(p => p.Name)
                         group p by p.Name[0].ToString() into tempGroup
                         select new Grouping<string, MaterialModel>(tempGroup.Key, tempGroup);

            Materials = new ObservableCollection<Grouping<string, MaterialModel>>(sorted);
        }

        void SearchMaterialsListAsync()
        {
            // Cancelling the previous source ends its pending delay as cancelled, so with
            // OnlyOnRanToCompletion only the last change within 600 ms reaches SearchMaterialList.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            Task.Delay(TimeSpan.FromMilliseconds(600), throttleCts.Token)
                .ContinueWith(task =>
                {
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

        ObservableCollection<Grouping<string, MaterialModel>> Search()
        {
            if (!string.IsNullOrEmpty(searchText))
            {
                // Uses a case-insensitive substring match over this family's materials only; a
                // null or empty search text falls through to the full family list below.
                var filteredList = resultOfMaterialsByFamiliId.Where(a => a.Name.ToLower().Contains(SearchText.ToLower())).ToList();
                var sorted = from p in filteredList.OrderBy(p => p.Name)
                             group p by p.Name[0].ToString() into tempGroup
                             select new Grouping<string, MaterialModel>(tempGroup.Key, tempGroup);

                return new ObservableCollection<Grouping<string, MaterialModel>>(sorted);
            }

            var sorted2 = from p in resultOfMaterialsByFamiliId.OrderBy(p => p.Name)
                          group p by p.Name[0].ToString() into tempGroup
                          select new Grouping<string, MaterialModel>(tempGroup.Key, tempGroup);

            return new ObservableCollection<Grouping<string, MaterialModel>>(sorted2);
        }
    }
}
