/*
 * UI tests that start the app through Phone and check the side menu, My places, Settings, an
 * outgoing browser link and offline behaviour. Most tests reach a page with OpenFromMenu, which
 * waits for HomePage and then taps a menu row. They read and change UI objects inside Phone.Run,
 * then check UsingPreferencesHelper values or alert and browser lines in Phone.Output. The offline
 * test moves the thread used by Phone.Run into a new network namespace, and it must always restore
 * that namespace in its finally block.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using iRecycle.Common.Helpers;
using iRecycle.ViewModels;
using iRecycle.Views;
using iRecycle.Views.Common;
using Xamarin.Forms;
using Xunit;

namespace iRecycle.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Expected text of the Springfield suggestion. The My places test waits for the stored
        /// home address to equal it and compares the entry text with it.
        /// </summary>
        const string SpringfieldAddress = "100 N 5th St, Springfield, IL 62701, USA";
        /// <summary>
        /// Flag passed to both unshare and setns to select the network namespace.
        /// </summary>
        const int NewNetworkNamespace = 0x40000000;

        [DllImport("libc", SetLastError = true)]
        static extern int unshare(int flags);

        [DllImport("libc", SetLastError = true)]
        static extern int setns(int fd, int type);

        /// <summary>
        /// The cast fails if MainPage is not a MasterPage. WaitFor keeps retrying until Master is a
        /// MenuPage, so callers get a loaded menu.
        /// </summary>
        static MenuPage Menu(App app) => Phone.WaitFor(() => ((MasterPage)app.MainPage).Master as MenuPage);

        /// <summary>
        /// Waits for HomePage before tapping, so the caller must be on home or returning to it. Row
        /// 0 opens My places and row 2 opens Settings.
        /// </summary>
        static Page OpenFromMenu<T>(App app, int row) where T : Page
        {
            Phone.WaitForPage<HomePage>(app);
            Phone.TapRow(Phone.Find<ListView>(Menu(app)), row);
            return Phone.WaitForPage<T>(app);
        }

        /// <summary>
        /// A non-null Email marks the view model as loaded. Until then, the switches and the entry
        /// may still hold default values.
        /// </summary>
        static SettingsViewModel OpenSettings(App app, out Page page)
        {
            page = OpenFromMenu<SettingsPage>(app, 2);
            var settings = (SettingsViewModel)page.BindingContext;
            Phone.WaitFor(() => settings.Email != null);
            return settings;
        }

        /// <summary>
        /// Controls are found by StyleId.
        /// </summary>
        static void TapNamed(Page page, string name) => Phone.Tap(Phone.Find<View>(page, v => v.StyleId == name));

        [Fact]
        public void The_menu_shows_the_prompt_and_version_opens_from_home_and_its_items_open_their_pages()
        {
            var app = Phone.Start();
            var home = Phone.WaitForPage<HomePage>(app);
            var menu = Menu(app);
            var flyout = (MasterPage)app.MainPage;

            Assert.Equal("Set up your e-mail in Settings", Phone.Find<Label>(menu).Text);
            Assert.Matches(new Regex(@"^v \d+\.\d+ \(\d+\)$"), Phone.Find<Label>(menu, l => l.StyleId == "versionLabel").Text);
            // Back on home first opens the flyout, and a second Back closes it.
            Phone.Back(home);
            Assert.True(Phone.Run(() => flyout.IsPresented));
            Phone.Back(home);
            Assert.False(Phone.Run(() => flyout.IsPresented));

            Phone.Run(() => flyout.IsPresented = true);
            OpenFromMenu<MyPlacesPage>(app, 0);
            Assert.False(Phone.Run(() => flyout.IsPresented));
            // Going back returns to home, which lets the next OpenFromMenu finish its HomePage
            // wait.
            Phone.Back(Phone.Current(app));
            OpenFromMenu<SettingsPage>(app, 2);
        }

        [Fact]
        public void My_places_saves_a_picked_suggestion_with_its_coordinates_and_deletes_it()
        {
            var app = Phone.Start();
            var page = OpenFromMenu<MyPlacesPage>(app, 0);
            var home = Phone.Find<EditView>(page, e => e.Title == "Home");
            var suggestions = Phone.Find<ListView>(home);

            // The visible StackLayout that has a gesture recognizer puts the Home row into edit
            // mode, so the entry and suggestion list can be used.
            Phone.Tap(Phone.Find<StackLayout>(home, s => s.IsVisible && s.GestureRecognizers.Count > 0));
            Phone.Run(() => Phone.Find<Entry>(home).Text = "spring");
            Phone.WaitFor(() => suggestions.IsVisible);
            // The query "spring" is expected to return exactly two suggestions.
            Assert.Equal(2, Phone.Run(() => suggestions.ItemsSource.Cast<object>().Count()));
            Phone.TapRow(suggestions, 0);

            Phone.WaitFor(() => UsingPreferencesHelper.HomeAddress == SpringfieldAddress);
            // The tuple comparison needs exact double values for the picked suggestion.
            Assert.Equal((39.8023, -89.6469), (UsingPreferencesHelper.HomeLatitude, UsingPreferencesHelper.HomeLongitude));
            Assert.Equal(SpringfieldAddress, Phone.Run(() => Phone.Find<Entry>(home).Text));
            // Once saved, the entry becomes read-only until the place is deleted.
            Assert.False(Phone.Run(() => Phone.Find<Entry>(home).IsEnabled));
            Phone.Back(page);
            var settings = OpenSettings(app, out _);
            // Settings turns on its home-location switch only after a home address has been
            // stored.
            Phone.WaitFor(() => settings.EnableHomeLocationSwitch);

            Phone.Back(Phone.Current(app));
            page = OpenFromMenu<MyPlacesPage>(app, 0);
            Phone.Click(Phone.Find<Button>(Phone.Find<EditView>(page, e => e.Title == "Home"), b => b.Text == "Delete"));
            // Delete clears the address to empty and sets both coordinates back to zero.
            Assert.Equal((string.Empty, 0.0, 0.0), (UsingPreferencesHelper.HomeAddress, UsingPreferencesHelper.HomeLatitude, UsingPreferencesHelper.HomeLongitude));
        }

        [Fact]
        public void Settings_saves_a_valid_email_refuses_an_invalid_one_and_cancel_restores_it()
        {
            var app = Phone.Start();
            var settings = OpenSettings(app, out var page);
            var entry = Phone.Find<Entry>(page, e => e.StyleId == "EmailEntry");

            TapNamed(page, "EditButton");
            Assert.True(Phone.Run(() => entry.IsEnabled));
            Phone.Run(() => entry.Text = "ana@mail.com");
            TapNamed(page, "SaveButton");
            Phone.WaitForOutput("ALERT [Settings] Your e-mail has been saved.");
            Assert.Equal("ana@mail.com", UsingPreferencesHelper.CurrentEmail);
            Assert.Equal("ana@mail.com", Phone.Find<Label>(Menu(app)).Text);

            TapNamed(page, "EditButton");
            // This address has no domain suffix, so it is rejected and the saved value stays
            // unchanged.
            Phone.Run(() => entry.Text = "ana@mail");
            TapNamed(page, "SaveButton");
            Phone.WaitForOutput("ALERT [Settings] Please enter a valid e-mail address.");
            Assert.Equal("ana@mail.com", UsingPreferencesHelper.CurrentEmail);

            TapNamed(page, "EditButton");
            Phone.Run(() => entry.Text = "bob@mail.com");
            // Cancel brings back the last saved text and disables the entry again.
            TapNamed(page, "CancelButton");
            Assert.Equal("ana@mail.com", Phone.Run(() => entry.Text));
            Assert.False(Phone.Run(() => entry.IsEnabled));
        }

        [Fact]
        public void Settings_keeps_exactly_one_origin_and_back_stores_it()
        {
            // The work address is stored before start so the work-location switch becomes
            // available.
            var app = Phone.Start(before: () => UsingPreferencesHelper.WorkAddress = "400 Main St, Chatham, IL 62629, USA");
            var settings = OpenSettings(app, out var page);
            // Row order is current location, home, then work. The asserts below rely on this
            // order.
            var rows = Phone.Run(() => Phone.Descendants(page).OfType<SettingDetailItemView>().ToArray());
            Phone.WaitFor(() => settings.EnableWorkLocationSwitch);
            Assert.Equal((true, false), (settings.CurentLocationSwitch, settings.EnableHomeLocationSwitch));

            Phone.Run(() => rows[2].IsToggled = true);
            // Turning one row on turns every other row off.
            Assert.Equal(new[] { false, false, true }, Phone.Run(() => rows.Select(r => r.IsToggled).ToArray()));
            Phone.Run(() => rows[2].IsToggled = false);
            // Turning the only active row off falls back to row 0.
            Assert.Equal(new[] { true, false, false }, Phone.Run(() => rows.Select(r => r.IsToggled).ToArray()));
            Phone.Run(() => rows[2].IsToggled = true);

            Phone.Back(page);
            Phone.WaitForPage<HomePage>(app);
            // Leaving Settings saves the index of the toggled row, here 2 for work.
            Assert.Equal(2, UsingPreferencesHelper.CurrentLocation);
        }

        [Fact]
        public void The_articles_tile_opens_the_articles_site()
        {
            var app = Phone.Start();
            var home = Phone.WaitForPage<HomePage>(app);

            Phone.Tap(Phone.Find<HomeItemView>(home, t => t.Text == "Latest articles"));

            Phone.WaitForOutput("BROWSER https://earth911.com/");
        }

        [Fact]
        public void Offline_the_home_page_and_my_places_show_the_offline_alert()
        {
            // The handle to the current namespace is opened before unshare so the thread can
            // rejoin it in finally.
            using var network = File.OpenHandle("/proc/self/ns/net");
            // unshare affects only the calling thread, so it runs through Phone.Run. That way the
            // app's work on that thread sees a network without connections.
            Phone.Run(() => Assert.Equal(0, unshare(NewNetworkNamespace)));
            try
            {
                var app = Phone.Start();
                Phone.WaitForOutput("ALERT [Error] " + ConstantsHelper.WebExceptionMessage);
                // The failed load leaves the category grid with no tiles.
                Assert.Equal(0, Phone.Run(() => Phone.Find<Grid>(Phone.WaitForPage<HomePage>(app), g => g.StyleId == "FamiliesGrid").Children.Count));

                OpenFromMenu<MyPlacesPage>(app, 0);
                // Opening My places adds a second error alert to the output.
                Phone.WaitFor(() => Regex.Matches(Phone.Output, "ALERT \\[Error\\]").Count == 2);
            }
            finally
            {
                // setns runs on the same Phone.Run thread and moves it back into the saved
                // namespace.
                Phone.Run(() => setns((int)network.DangerousGetHandle(), NewNetworkNamespace));
            }
        }
    }
}
