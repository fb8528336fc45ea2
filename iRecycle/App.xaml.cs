/*
 * Sets up the app at launch. On iOS and Android it applies the device culture, then pairs each
 * view model type with its page in ViewsManager. It then builds the home page from its view model
 * and shows it inside a NavigationPage as the Detail of a MasterPage, which becomes MainPage.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using iRecycle.Views;
using Wapps.Forms;
using iRecycle.ViewModels;
using iRecycle.PlatformServices;
using iRecycle.APICalls.Common;

namespace iRecycle
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // The culture is set before any page is built so resource strings load in the device
            // language, and views are registered before CreateView below asks for HomePage.
            InitLocalizations();
            RegisterViews();

            var homePage = ViewsManager.CreateView<HomeViewModel>();
            var masterPage = new MasterPage();
            // The NavigationPage wrapper gives the detail area a navigation stack, so pages pushed
            // from the home page can be popped back.
            masterPage.Detail = new NavigationPage(homePage);
            MainPage = masterPage;

        }

        #region ViewsRegistration
        void InitLocalizations()
        {
            // Other platforms keep the default culture and never ask for ILocalize.
            if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "Android")
            {
                var ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();

                // Setting AppResources.Culture makes the resource lookups return strings for this
                // culture.
                iRecycle.Resources.AppResources.Culture = ci;
                DependencyService.Get<ILocalize>().SetLocale(ci);
            }
        }

        /// <summary>
        /// Each call pairs a view model type with the page type that ViewsManager builds for it.
        /// </summary>
        void RegisterViews()
        {
            ViewsManager.Register<HomeViewModel, HomePage>();
            ViewsManager.Register<MyPlacesViewModel, MyPlacesPage>();
            ViewsManager.Register<MaterialsListByFamilyViewModel, MaterialsListByFamilyPage>();
            ViewsManager.Register<RecyclingLocationsListViewModel, RecyclingLocationsListPage>();
            ViewsManager.Register<MenuViewModel, MenuPage>();
            ViewsManager.Register<RecyclingCenterViewModel, RecyclingCenterPage>();
            ViewsManager.Register<SettingsViewModel, SettingsPage>();
            ViewsManager.Register<MaterialsAcceptedListViewModel, MaterialsAcceptedListPage>();
            ViewsManager.Register<FavoriteListViewModel, FavoriteListPage>();

        }
        #endregion

        /// <summary>
        /// The lifecycle handlers are empty, so nothing is saved or restored on sleep or resume.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
