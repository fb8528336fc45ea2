/*
 * Base page that hides the platform navigation bar and applies iOS safe-area padding without the
 * top inset. If a subclass opts in and its content is a StackLayout, the page prepends a custom
 * NavigationBar, plus a matching filler strip on iPhone X or newer. The view model's alert event
 * and its OnAppearing/OnDisappearing calls are tied to the page lifecycle, and these must stay
 * paired to avoid duplicate handlers. IsBusy changes show or hide a loading dialog unless
 * LockUIWhenBusy is false.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using Wapps.Forms;
using Wapps.Core;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace iRecycle.Views.Common
{
    public class ContentPageBase : Wapps.Forms.ViewModels.ContentPageBase
    {
        protected NavigationBar NavigationBar { get; private set; }
        protected NavigationBarAddIphoneX NavigationBarAddIphoneX { get; private set; }
        protected bool UseCustomNavigationBar { get; set; }
        public bool LockUIWhenBusy { get; set; } = true;

        public ContentPageBase()
        {
            // Setting an empty title here makes pages pushed on top show a back button with no
            // text.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            NavigationPage.SetHasNavigationBar(this, false);

            // Without opt-in or a StackLayout root, no custom bar is created and NavigationBar
            // stays null.
            if (UseCustomNavigationBar && Content is StackLayout)
            {
                NavigationBar = new NavigationBar(this);
                NavigationBarAddIphoneX = new NavigationBarAddIphoneX();
                // The hook runs before insertion and before the color copy below, so subclass
                // changes to the bar carry over to the filler.
                OnNavigationBarCreated();
                (Content as StackLayout).Children.Insert(0, NavigationBar);
                bool isIphoneX = DependencyService.Get<IPhoneService>().IsIphoneXOrHigher();
                // The filler is inserted at index 0 after the bar, so it sits above it, and zero
                // spacing removes the gap between them.
                if (isIphoneX)
                {
                    (Content as StackLayout).Spacing = 0;
                    NavigationBarAddIphoneX.BackgroundColor = NavigationBar.BackgroundColor;
                    (Content as StackLayout).Children.Insert(0, NavigationBarAddIphoneX);

                }
            }
        }

        protected override void OnAppearing()
        {
            callPadding();

            base.OnAppearing();
            SetupBinding(BindingContext);
		}
        public void callPadding()
        {
            var phoneService = DependencyService.Get<IPhoneService>();

            if (phoneService.IsIphoneXOrHigher() || phoneService.IsIPadWithoutButton())
            {
                var padding = this
                     .On<Xamarin.Forms.PlatformConfiguration.iOS>()
                     .SafeAreaInsets();
                // The top inset is dropped and the others are kept, for example insets (0,44,0,34)
                // become (0,0,0,34).
                padding.Top = 0;
                Padding = padding;
            }
        }

        protected override void OnDisappearing()
		{
            TearDownBinding(BindingContext);
			base.OnDisappearing();
		}

        protected void SetupBinding(object bindingContext)
        {
            if (bindingContext is ViewModelBase vm)
            {
                vm.DoDisplayAlert += OnDisplayAlert;
                vm.OnAppearing();
            }
        }

        protected void TearDownBinding(object bindingContext)
        {
            if (bindingContext is ViewModelBase vm)
            {
                // The view model is notified before unsubscribing, so alerts it raises while
                // disappearing still show.
                vm.OnDisappearing();
                vm.DoDisplayAlert -= OnDisplayAlert;
            }
        }

        /// <summary>
        /// Alerts are fire-and-forget: the returned task completes at once, not when the user
        /// dismisses the alert.
        /// </summary>
        public Task OnDisplayAlert(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
                UserDialogs.Instance.AlertAsync(
                message,
                "Error"));
            return Task.CompletedTask;
        }

        protected override void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBusy")
            {
                if (LockUIWhenBusy)
                {
                    if (ViewModel.IsBusy is true)
                    {
                        // Only IsBusy changes matter here, and the dialog is shown or hidden on
                        // the main thread through FUtils.
                        FUtils.InvokeOnMainThread(40,
                            () => UserDialogs.Instance.ShowLoading());
                    }
                    else
                    {
                        FUtils.InvokeOnMainThread(40, () => UserDialogs.Instance.HideLoading());
                    }
                }
            }
        }

        /// <summary>
        /// Empty by default and called only when the custom bar is created.
        /// </summary>
        protected virtual void OnNavigationBarCreated()
        {

        }
    }
}
