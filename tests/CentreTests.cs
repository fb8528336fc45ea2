/*
 * Covers the centre detail page and the favourites list, whose entries are kept as a JSON array of
 * centres in UsingPreferencesHelper.RecyclingCenterList. Favourites writes that array, often in a
 * before callback so it is in place when the app starts, and StoredFavourites reads back the ids
 * in stored order. OpenCentre reaches a centre through the home page's view model, passing the
 * centre with the cell-phones material. Dialing, opening a link and sharing are checked through
 * the lines the app writes to the console output.
 */
using System.Collections.Generic;
using System.Linq;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.ViewModels;
using iRecycle.Views;
using iRecycle.Views.Common;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace iRecycle.Tests
{
    public class CentreTests
    {
        static readonly RecyclingCenter Springfield = new RecyclingCenter { LocationId = "L1", Description = "Springfield Recycling Center", Latitude = 39.817, Longitude = -89.628 };
        static readonly RecyclingCenter Chatham = new RecyclingCenter { LocationId = "L4", Description = "Chatham Drop-off", Latitude = 39.674, Longitude = -89.702 };
        /// <summary>
        /// Has no phone number or website on the server, and its first accepted material is
        /// Furniture.
        /// </summary>
        static readonly RecyclingCenter Jacksonville = new RecyclingCenter { LocationId = "L6", Description = "Jacksonville Reuse Store", Latitude = 39.72, Longitude = -90.233 };

        /// <summary>
        /// Replaces the whole stored list; called in a before callback or on the main thread while
        /// the app runs.
        /// </summary>
        static void Favourites(params RecyclingCenter[] centres) =>
            UsingPreferencesHelper.RecyclingCenterList = JsonConvert.SerializeObject(centres);

        /// <summary>
        /// Ids in stored order, so both the order of likes and any duplicates show.
        /// </summary>
        static string[] StoredFavourites() =>
            JsonConvert.DeserializeObject<List<RecyclingCenter>>(UsingPreferencesHelper.RecyclingCenterList).Select(c => c.LocationId).ToArray();

        static RecyclingCenterPage OpenCentre(App app, RecyclingCenter centre)
        {
            var home = Phone.WaitForPage<HomePage>(app);
            Phone.Run(() => home.ViewModel.NavigateTo<RecyclingCenterViewModel>(new Dictionary<string, object>
            {
                { "RecyclingCenter", centre },
                { "MaterialModel", new MaterialModel { Id = "13", Name = "Cell phones" } }
            }));
            var page = Phone.WaitForPage<RecyclingCenterPage>(app);
            Phone.WaitFor(() => ((RecyclingCenterViewModel)page.BindingContext).RecyclingCenterDetail?.Hours);
            return page;
        }

        static FavoriteListPage OpenFavourites(App app)
        {
            // Master is read through WaitFor so the menu exists before its list is searched; row 1
            // of that list is Favorites.
            var menu = Phone.WaitFor(() => ((MasterPage)app.MainPage).Master);
            Phone.TapRow(Phone.Find<ListView>(menu), 1);
            return Phone.WaitForPage<FavoriteListPage>(app);
        }

        static string LikeIcon(Page page) => Phone.Run(() => Phone.Find<Button>(page, b => b.StyleId == "BtnRightLike").Image.File);

        static void Like(Page page) => Phone.Click(Phone.Find<Button>(page, b => b.StyleId == "BtnRightLike"));

        /// <summary>
        /// Detail rows are told apart by their icon, as ImagesPath names it.
        /// </summary>
        static void TapRow(Page page, string imageSource) =>
            Phone.Tap(Phone.Find<ReciclingCenterDetailItemView>(page, r => r.ImageSource == imageSource));

        [Fact]
        public void Liking_a_centre_keeps_it_and_turns_the_icon_red_and_unliking_turns_it_white()
        {
            var app = Phone.Start();
            var page = OpenCentre(app, Springfield);
            Assert.Equal("ic_favorite_white", LikeIcon(page));

            // Each Like clicks the same button: the first click saves, the next removes.
            Like(page);
            Assert.Equal(new[] { "L1" }, StoredFavourites());
            Assert.Equal("ic_favorite_red", LikeIcon(page));

            Like(page);
            Assert.Empty(StoredFavourites());
            Assert.Equal("ic_favorite_white", LikeIcon(page));
        }

        [Fact]
        public void Liking_adds_one_entry_and_unliking_removes_every_entry_of_the_centre()
        {
            var app = Phone.Start(before: () => Favourites(Chatham));
            var page = OpenCentre(app, Springfield);
            Like(page);
            // A new like goes to the end of the list, after the Chatham entry already saved.
            Assert.Equal(new[] { "L4", "L1" }, StoredFavourites());

            // Written while the page still shows Springfield as liked, with Springfield stored
            // twice; the next click unlikes and must drop both copies from the list as it is now.
            Phone.Run(() => Favourites(Springfield, Chatham, Springfield));
            Like(page);

            Assert.Equal(new[] { "L4" }, StoredFavourites());
        }

        [Fact]
        public void Favorites_lists_the_saved_centres_by_name_searches_them_and_opens_one()
        {
            var app = Phone.Start(before: () => Favourites(Springfield, Chatham));

            var page = OpenFavourites(app);
            var favourites = (FavoriteListViewModel)page.BindingContext;
            Phone.WaitFor(() => favourites.RecyclingCenterList);

            // Stored as Springfield then Chatham, shown in alphabetical order of name.
            Assert.Equal(new[] { "Chatham Drop-off", "Springfield Recycling Center" }, favourites.RecyclingCenterList.Select(c => c.Description));
            // Lower-case "spring" still finds Springfield Recycling Center.
            Phone.Search(page, "spring");
            Phone.WaitFor(() => favourites.RecyclingCenterList.Count == 1);
            Phone.TapRow(Phone.Find<ListView>(page), 0);
            var centre = Phone.WaitForPage<RecyclingCenterPage>(app);
            Assert.Equal("L1", ((RecyclingCenterViewModel)centre.BindingContext).RecyclingCenter.LocationId);
            // The opened centre is among the favourites, so it shows as liked.
            Assert.Equal("ic_favorite_red", LikeIcon(centre));
        }

        [Fact]
        public void Favorites_without_a_saved_centre_shows_the_empty_text()
        {
            var app = Phone.Start();

            var page = OpenFavourites(app);

            Phone.WaitFor(() => ((FavoriteListViewModel)page.BindingContext).IsEmpty);
            Assert.True(Phone.Run(() => Phone.Find<Label>(page, l => l.Text == "You have no favorite recycling centers yet.").IsVisible));
            Assert.False(Phone.Run(() => Phone.Find<ListView>(page).IsVisible));

            // A centre saved while the list was empty shows when the list appears again.
            Phone.Run(() => Favourites(Chatham));
            // Menu row 0 opens My Places; its back button returns to the favourites page.
            Phone.TapRow(Phone.Find<ListView>(((MasterPage)app.MainPage).Master), 0);
            Phone.Back(Phone.WaitForPage<MyPlacesPage>(app));
            Phone.WaitFor(() => ((FavoriteListViewModel)page.BindingContext).RecyclingCenterList.Count == 1);
            Assert.True(Phone.Run(() => Phone.Find<ListView>(page).IsVisible));
        }

        [Fact]
        public void A_centre_opened_without_a_material_names_its_first_accepted_one()
        {
            var app = Phone.Start(before: () => Favourites(Jacksonville));
            var favourites = OpenFavourites(app);
            Phone.WaitFor(() => ((FavoriteListViewModel)favourites.BindingContext).RecyclingCenterList);

            Phone.TapRow(Phone.Find<ListView>(favourites), 0);
            var page = Phone.WaitForPage<RecyclingCenterPage>(app);
            var detail = (RecyclingCenterViewModel)page.BindingContext;

            // No material was passed, so the name comes from the centre's first accepted material
            // once the details load.
            Assert.Equal("Furniture", Phone.WaitFor(() => detail.MaterialName));
            var phone = Phone.Find<ReciclingCenterDetailItemView>(page, r => r.StyleId == "PhoneItem");
            // The server has no phone for this centre, so the phone row shows a fallback text.
            Assert.Equal("No phone number available", Phone.Run(() => ((Label)phone.Children[1]).Text));
        }

        [Fact]
        public void Show_path_opens_directions_from_the_origin_with_points_in_the_coordinates()
        {
            var app = Phone.Start();
            var page = OpenCentre(app, Springfield);

            TapRow(page, iRecycle.Resources.ImagesPath.Directions);

            // The origin is the default position and the destination the centre's coordinates,
            // each with six decimals; only the origin is in parentheses.
            Phone.WaitForOutput("OPEN https://www.google.com/maps/dir/?api=1&origin=(39.802300,-89.646900)&destination=39.817000,-89.628000&travelmode=driving");
        }

        [Fact]
        public void Call_and_website_open_the_dialer_and_the_browser_when_the_centre_has_them()
        {
            var app = Phone.Start();
            var page = OpenCentre(app, Springfield);
            TapRow(page, iRecycle.Resources.ImagesPath.Phone);
            TapRow(page, iRecycle.Resources.ImagesPath.ExternalURL);
            Phone.WaitForOutput("DIAL (217) 555-0101");
            Phone.WaitForOutput("OPEN https://recycling.example.org/springfield");

            // Going back does not clear the output, so the counts below cover the whole test.
            Phone.Back(page);
            page = OpenCentre(app, Jacksonville);
            TapRow(page, iRecycle.Resources.ImagesPath.Phone);
            TapRow(page, iRecycle.Resources.ImagesPath.ExternalURL);
            // A round trip to the main thread, so work the taps left queued there runs before the
            // output is counted.
            Phone.Run(() => { });

            // Exactly one DIAL and one OPEN line, both from Springfield, so Jacksonville's taps
            // added none.
            Assert.Single(Phone.Output.Split('\n'), l => l.StartsWith("DIAL"));
            Assert.Single(Phone.Output.Split('\n'), l => l.StartsWith("OPEN"));
        }

        [Fact]
        public void Share_sends_the_name_the_address_and_the_link_of_the_centre()
        {
            var app = Phone.Start();
            var page = OpenCentre(app, Springfield);

            Phone.Click(Phone.Find<Button>(page, b => b.StyleId == "BtnRightShare"));

            // Title and first line are the centre's name, then its address and a link to it;
            // what=Cell+phones is the material that OpenCentre passed.
            Phone.WaitForOutput("SHARE [Springfield Recycling Center] Springfield Recycling Center\n2000 N Grand Ave E, Springfield, IL 62702\n" +
                "https://search.earth911.com/location/L1/?what=Cell+phones&where=62702&max_distance=25&country=US&province=IL&city=Springfield" +
                "&region=Sangamon&postal_code=62702&latitude=39.817&longitude=-89.628&sponsor=&list_filter=all");
        }
    }
}
