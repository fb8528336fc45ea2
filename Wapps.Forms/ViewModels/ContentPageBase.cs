/*
 * Keeps the page subscribed to at most one view model's PropertyChanged, swapping the subscription
 * whenever the binding context changes, and passes page lifecycle events on to that view model.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Wapps.Forms.ViewModels
{
    /// <summary>
    /// A page bound to a ViewModelBase: it forwards appearing and disappearing and the view
    /// model's property changes.
    /// </summary>
    public class ContentPageBase : ContentPage
    {
        ViewModelBase viewModel;

        public ViewModelBase ViewModel
        {
            get { return viewModel; }
        }

        protected override void OnBindingContextChanged()
        {
            // Detaching the old view model first stops a replaced context from still reaching this
            // page's handler.
            if (viewModel != null)
                viewModel.PropertyChanged -= ViewModel_PropertyChanged;

            // A context that is not a ViewModelBase leaves viewModel null, so the lifecycle calls
            // below are skipped.
            viewModel = BindingContext as ViewModelBase;

            if (viewModel != null)
                viewModel.PropertyChanged += ViewModel_PropertyChanged;

            base.OnBindingContextChanged();
        }

        protected virtual void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.OnViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnViewDisappearing();
        }
    }
}
