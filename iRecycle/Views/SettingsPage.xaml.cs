/*
 * Code-behind for a settings screen that switches an email entry between read-only and edit modes
 * and hands saving or cancelling to the view model's commands. Edit enables and focuses the entry
 * and swaps the Edit button for Save and Cancel. Save and Cancel restore the read-only layout,
 * then run their command. ViewModel is cast to SettingsViewModel, so any other type makes that
 * cast throw.
 */
using iRecycle.ViewModels;
using iRecycle.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace iRecycle.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPageBase
    {
        public SettingsPage()
        {
            InitializeComponent();
            UseCustomNavigationBar = true;
        }

        protected override void OnNavigationBarCreated()
        {
            base.OnNavigationBarCreated();

            NavigationBar.NavigationStyle = Common.NavigationBarStyle.Dark;
            NavigationBar.SideMenu = false;
            // The resource dictionary indexer throws if "YellowGreenColor" is missing from the
            // application resources.
            NavigationBar.BackgroundColor = (Color) Xamarin.Forms.Application.Current.Resources["YellowGreenColor"];
            NavigationBar.TitlePageTextColor = Color.White;
        }

        void OnTapEdit(object sender, System.EventArgs args)
        {
            EmailEntry.IsEnabled = true;
            EmailEntry.Focus();
            EditButton.IsVisible = false;
            CancelButton.IsVisible = true;
            SaveButton.IsVisible = true;
        }

        void OnTapSave(object sender, System.EventArgs args)
        {
            // The layout is reset before the command runs, so it returns to read-only even if
            // saving throws.
            EmailEntry.IsEnabled = false;
            EmailEntry.Unfocus();
            EditButton.IsVisible = true;
            CancelButton.IsVisible = false;
            SaveButton.IsVisible = false;

            ((SettingsViewModel)ViewModel).SaveEmailCommand.Execute(null);
        }

        void OnTapCancel(object sender, System.EventArgs args)
        {
            EmailEntry.IsEnabled = false;
            EmailEntry.Unfocus();
            EditButton.IsVisible = true;
            CancelButton.IsVisible = false;
            SaveButton.IsVisible = false;

            ((SettingsViewModel)ViewModel).CancelEditEmailCommand.Execute(null);
        }

        protected override bool OnBackButtonPressed()
        {
            // Defers entirely to the base, with no page-specific back handling.
            return base.OnBackButtonPressed();
        }
    }
}
