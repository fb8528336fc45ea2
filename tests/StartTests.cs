/*
 * Starts the app and checks that the menu and home page appear, that the category grid holds 13
 * tiles with the expected first and last entries, and that the culture from the Android Localize
 * service has been applied.
 */
using System.Globalization;
using System.Linq;
using iRecycle.Droid.PlatformServices;
using iRecycle.Resources;
using iRecycle.Views;
using iRecycle.Views.Common;
using Xamarin.Forms;
using Xunit;

namespace iRecycle.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_shows_the_menu_and_the_home_page_with_a_tile_per_category()
        {
            var app = Phone.Start();

            var home = Phone.WaitForPage<HomePage>(app);
            var grid = Phone.Find<Grid>(home, g => g.StyleId == "FamiliesGrid");
            // Tiles are added after the page appears, so WaitFor returns null until all 13 exist.
            var tiles = Phone.WaitFor(() => grid.Children.Count == 13 ? grid.Children.Cast<HomeItemView>().ToList() : null);

            Assert.Contains("PAGE MenuPage", Phone.Output);
            Assert.Contains("PAGE HomePage", Phone.Output);
            Assert.Equal("Automotive", tiles[0].Text);
            Assert.Equal("resource://iRecycle.Resources.Images.car-white.svg?assembly=iRecycle", tiles[0].ImageSource);
            Assert.Equal("Reuse", tiles[12].Text);
            Assert.Equal("resource://iRecycle.Resources.Images.gift-white.svg?assembly=iRecycle", tiles[12].ImageSource);
            // Tiles fill four columns per row: index 4 goes to row 1, column 0, and index 12 goes
            // to row 3 (12/4), column 0 (12%4).
            Assert.Equal((0, 1), (Grid.GetColumn(tiles[4]), Grid.GetRow(tiles[4])));
            Assert.Equal((0, 3), (Grid.GetColumn(tiles[12]), Grid.GetRow(tiles[12])));
            var culture = new Localize().GetCurrentCultureInfo();
            // The current culture, UI culture and resource culture must all equal the one reported
            // by Localize.
            Assert.Equal((culture, culture, culture), Phone.Run(() => (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, AppResources.Culture)));
        }
    }
}
