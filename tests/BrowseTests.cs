using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Resources;
using iRecycle.ViewModels;
using iRecycle.Views;
using iRecycle.Views.Common;
using Xamarin.Forms;
using Xunit;

namespace iRecycle.Tests
{
    public class BrowseTests
    {
        /// <summary>
        /// Material id passed with the name "Cell phones" wherever a test opens that material's
        /// centres.
        /// </summary>
        const string CellPhones = "13";
        /// <summary>
        /// Home and work origins; each is geocoded through the server's address list before the app
        /// starts.
        /// </summary>
        const string Decatur = "250 E Main St, Decatur, IL 62523, USA";
        const string Chatham = "400 Main St, Chatham, IL 62629, USA";

        static MaterialsListByFamilyPage OpenCategory(App app, string name)
        {
            var home = Phone.WaitForPage<HomePage>(app);
            var grid = Phone.Find<Grid>(home, g => g.StyleId == "FamiliesGrid");
            // The tiles fill in once the families load, so the tap waits for the named tile to
            // exist.
            var tile = Phone.WaitFor(() => grid.Children.Cast<HomeItemView>().FirstOrDefault(t => t.Text == name));
            Phone.Tap(tile);
            return Phone.WaitForPage<MaterialsListByFamilyPage>(app);
        }

        static RecyclingLocationsListViewModel OpenLocations(App app, string materialId, string name)
        {
            var home = Phone.WaitForPage<HomePage>(app);
            // Passes the material directly, so no category or material list is loaded first.
            Phone.Run(() => home.ViewModel.NavigateTo<RecyclingLocationsListViewModel>(new Dictionary<string, object>
            {
                { "MaterialModel", new MaterialModel { Id = materialId, Name = name } }
            }));
            return (RecyclingLocationsListViewModel)Phone.WaitForPage<RecyclingLocationsListPage>(app).BindingContext;
        }

        /// <summary>
        /// Flattens each group to "Key:a,b"; a group C holding Cell phones and Computers gives
        /// "C:Cell phones,Computers".
        /// </summary>
        static string[] Names<T>(IEnumerable<Grouping<string, T>> groups, System.Func<T, string> name) =>
            groups.Select(g => g.Key + ":" + string.Join(",", g.Select(name))).ToArray();

        [Fact]
        public void A_category_lists_its_materials_only_grouped_by_first_letter()
        {
            var app = Phone.Start();

            var page = OpenCategory(app, "Electronics");
            var viewModel = (MaterialsListByFamilyViewModel)page.BindingContext;
            // The probe gives the collection only once it holds a group, so the wait does not end
            // on an empty collection.
            var groups = Phone.WaitFor(() => viewModel.Materials?.Count > 0 ? viewModel.Materials : null);

            Assert.Equal("Electronics", viewModel.TitleFamily);
            Assert.Equal(new[] { "C:Cell phones,Computers", "L:Lithium batteries", "T:Televisions" }, Names(groups, m => m.Name));
        }

        [Fact]
        public void The_bar_search_keeps_the_matching_materials_once_typing_pauses()
        {
            var app = Phone.Start();
            var page = OpenCategory(app, "Electronics");
            var viewModel = (MaterialsListByFamilyViewModel)page.BindingContext;
            Phone.WaitFor(() => viewModel.Materials?.Count > 0);

            // Typed in upper case yet it keeps "Computers", so the match ignores case.
            Phone.Search(page, "COM");

            Phone.WaitFor(() => viewModel.Materials.Count == 1);
            Assert.Equal(new[] { "C:Computers" }, Names(viewModel.Materials, m => m.Name));
        }

        [Fact]
        public void Typing_before_the_materials_arrive_gives_an_empty_list()
        {
            var app = Phone.Start();
            var home = Phone.WaitForPage<HomePage>(app);
            var grid = Phone.Find<Grid>(home, g => g.StyleId == "FamiliesGrid");
            var tile = Phone.WaitFor(() => grid.Children.Cast<HomeItemView>().FirstOrDefault(t => t.Text == "Electronics"));
            // Port 0 lets the system pick a free port. The listener never accepts, so a request
            // sent to it gets no answer and the material load stays pending while the search is
            // typed.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            GlobalSetting.LocationsApiBaseUrl = $"http://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/";

            Phone.Tap(tile);
            var page = Phone.WaitForPage<MaterialsListByFamilyPage>(app);
            Phone.Search(page, "com");

            // Materials is an empty list, not null: the search ran over materials that had not
            // arrived.
            Assert.Empty(Phone.WaitFor(() => ((MaterialsListByFamilyViewModel)page.BindingContext).Materials));
            // Stopping the listener drops the waiting connection, so the load fails and the app
            // shows an error alert.
            silent.Stop();
            Phone.WaitForOutput("ALERT [Error]");
        }

        [Fact]
        public void A_tapped_material_lists_the_centres_that_accept_it_nearest_first()
        {
            var app = Phone.Start();
            var page = OpenCategory(app, "Electronics");
            var list = Phone.Find<ListView>(page);
            Phone.WaitFor(() => ((MaterialsListByFamilyViewModel)page.BindingContext).Materials?.Count > 0);

            // Group 0, row 0 is Cell phones, the first material under C.
            Phone.TapRow(list, 0, 0);
            var locationsPage = Phone.WaitForPage<RecyclingLocationsListPage>(app);
            var locations = (RecyclingLocationsListViewModel)locationsPage.BindingContext;
            Phone.WaitFor(() => locations.RecyclingCenterList);

            // No home or work origin is set, so the search is around the current position and the
            // page names it so.
            Assert.Equal(("Cell phones", "Current Location"), (locations.MaterialName, locations.OptionName));
            // Each row is built from the list's own template with a centre as its binding context
            // and its label texts joined, so the test reads what a row would show; it runs on the
            // main thread because it creates views.
            var rows = Phone.Run(() =>
            {
                var centres = Phone.Find<ListView>(locationsPage);
                return centres.ItemsSource.Cast<RecyclingCenter>().Select(centre =>
                {
                    var row = (ViewCell)centres.ItemTemplate.CreateContent();
                    row.BindingContext = centre;
                    return string.Join(" ", Phone.Descendants(row).OfType<Label>().Select(l => l.Text));
                }).ToArray();
            });
            // Nearest first, each distance in miles with two decimals.
            Assert.Equal(new[] { "Springfield Recycling Center 1.43 mi away", "Chatham Drop-off 9.34 mi away", "Decatur E-Waste Depot 37.34 mi away" }, rows);
            Assert.False(locations.IsEmpty);
        }

        [Theory]
        [InlineData(1, "Home", Decatur, "Decatur E-Waste Depot")]
        [InlineData(2, "Work", Chatham, "Chatham Drop-off")]
        public void The_centres_are_searched_around_the_chosen_origin(int origin, string option, string address, string nearest)
        {
            // The origin is stored before the app starts, so its first search already uses it.
            // Single() needs exactly one entry of the server's address list to match the address,
            // ignoring case; none or several would throw.
            var app = Phone.Start(before: () =>
            {
                var location = Xamarin.Essentials.Geocoding.GetLocationsAsync(address).Result.Single();
                // 1 selects home and 2 work, which the theory data pair with "Home" and "Work".
                UsingPreferencesHelper.CurrentLocation = origin;
                if (origin == 1)
                    (UsingPreferencesHelper.HomeAddress, UsingPreferencesHelper.HomeLatitude, UsingPreferencesHelper.HomeLongitude) = (address, location.Latitude, location.Longitude);
                else
                    (UsingPreferencesHelper.WorkAddress, UsingPreferencesHelper.WorkLatitude, UsingPreferencesHelper.WorkLongitude) = (address, location.Latitude, location.Longitude);
            });

            var locations = OpenLocations(app, CellPhones, "Cell phones");
            var centres = Phone.WaitFor(() => locations.RecyclingCenterList);

            Assert.Equal(option, locations.OptionName);
            Assert.Equal(nearest, centres[0].Description);
            // OrderBy keeps the same objects and is stable, so this passes only if the list is
            // already sorted by distance, nearest first.
            Assert.Equal(centres.OrderBy(c => c.Distance), centres);
        }

        [Fact]
        public void No_centre_for_the_material_shows_the_empty_text()
        {
            var app = Phone.Start();

            // Material 7 is one that no centre on the server accepts.
            var locations = OpenLocations(app, "7", "Button cell batteries");
            var page = Phone.WaitForPage<RecyclingLocationsListPage>(app);

            Phone.WaitFor(() => locations.IsEmpty);
            var empty = Phone.Find<Label>(page, l => l.Text == "No recycling centers accept this material near you.");
            // Visibility is read from the label's parent, the container of the empty text, while
            // the list itself must be hidden.
            Assert.True(Phone.Run(() => ((VisualElement)empty.Parent).IsVisible));
            Assert.False(Phone.Run(() => Phone.Find<ListView>(page).IsVisible));
        }

        [Fact]
        public void Searching_without_a_position_gives_no_centre()
        {
            var app = Phone.Start(position: null);
            var locations = OpenLocations(app, CellPhones, "Cell phones");

            Phone.Search(Phone.WaitForPage<RecyclingLocationsListPage>(app), "chat");

            // The wait ends on the empty list, since WaitFor only waits past null.
            Assert.Empty(Phone.WaitFor(() => locations.RecyclingCenterList));
        }

        [Theory]
        [InlineData("")]
        [InlineData(null)]
        public void Clearing_the_search_shows_every_centre_again(string cleared)
        {
            var app = Phone.Start();
            var locations = OpenLocations(app, CellPhones, "Cell phones");
            var page = Phone.WaitForPage<RecyclingLocationsListPage>(app);
            Phone.WaitFor(() => locations.RecyclingCenterList);
            // "chat" narrows the three centres to Chatham Drop-off.
            Phone.Search(page, "chat");
            Phone.WaitFor(() => locations.RecyclingCenterList.Count == 1);

            // Sets the text at once rather than letter by letter; both an empty and a null text
            // must bring all three centres back.
            Phone.Run(() => Phone.Find<SearchBar>(page).Text = cleared);

            Phone.WaitFor(() => locations.RecyclingCenterList.Count == 3);
        }

        [Fact]
        public void A_tapped_centre_shows_its_detail_and_the_material_searched()
        {
            var app = Phone.Start();
            var locations = OpenLocations(app, CellPhones, "Cell phones");
            var list = Phone.Find<ListView>(Phone.WaitForPage<RecyclingLocationsListPage>(app));
            Phone.WaitFor(() => locations.RecyclingCenterList);

            // Row 0 is the nearest centre, Springfield Recycling Center.
            Phone.TapRow(list, 0);
            var page = Phone.WaitForPage<RecyclingCenterPage>(app);
            var detail = (RecyclingCenterViewModel)page.BindingContext;
            // The hours arrive with the details, so once they are set the rows below are filled.
            Phone.WaitFor(() => detail.RecyclingCenterDetail?.Hours);

            Assert.Equal("Cell phones", detail.MaterialName);
            // The second child of each detail row is its text label: hours, address, phone, then
            // the website link text.
            var rows = Phone.Run(() => Phone.Descendants(page).OfType<ReciclingCenterDetailItemView>()
                .Select(r => ((Label)r.Children[1]).Text).ToArray());
            Assert.Equal(new[] { "Mon-Sat 8:00-17:00", "2000 N Grand Ave E, Springfield, IL 62702", "(217) 555-0101", "Visit website" }, rows);
        }

        [Fact]
        public void The_accepted_materials_of_a_centre_are_grouped_and_searched()
        {
            var app = Phone.Start();
            var home = Phone.WaitForPage<HomePage>(app);
            // Only a centre is passed, with no material.
            Phone.Run(() => home.ViewModel.NavigateTo<RecyclingCenterViewModel>(new Dictionary<string, object>
            {
                { "RecyclingCenter", new RecyclingCenter { LocationId = "L1", Description = "Springfield Recycling Center" } }
            }));
            var centre = Phone.WaitForPage<RecyclingCenterPage>(app);
            Phone.WaitFor(() => ((RecyclingCenterViewModel)centre.BindingContext).RecyclingCenterDetail?.MaterialsList);

            // Tapping the centre page's Frame opens the list of materials it accepts.
            Phone.Tap(Phone.Find<Frame>(centre));
            var page = Phone.WaitForPage<MaterialsAcceptedListPage>(app);
            var accepted = (MaterialsAcceptedListViewModel)page.BindingContext;
            Phone.WaitFor(() => accepted.Materials);

            Assert.Equal("Springfield Recycling Center", accepted.TitleReciclingCenterDetail);
            Assert.Equal("A:Alkaline batteries", Names(accepted.Materials, m => m.Name)[0]);
            // Eight letter groups in all before any search.
            Assert.Equal(8, accepted.Materials.Count);
            Phone.Search(page, "glass");
            Phone.WaitFor(() => accepted.Materials.Count == 1);
            // "glass" keeps a single group that holds both glass materials.
            Assert.Equal(new[] { "G:Glass bottles,Glass jars" }, Names(accepted.Materials, m => m.Name));
        }
    }
}
