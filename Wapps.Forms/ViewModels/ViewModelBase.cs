/*
 * Base view model that provides change notification and page-to-page navigation. SetProperty
 * writes a field and raises PropertyChanged only when the value really changes. NavigateTo builds
 * the next page through ViewsManager, gives its model the arguments, calls Loaded, and pushes the
 * page on the navigation stack of View, the page this model is bound to.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Wapps.Forms.ViewModels
{
    /// <summary>
    /// Base of the view models that ViewsManager creates: property change, arguments and
    /// navigation from the page it is bound to.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        bool isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public Dictionary<string, object> InputArgs { get; set; }

        /// <summary>
        /// View must be set before NavigateTo or NavigateBack is called, as ViewsManager.CreateView
        /// does; otherwise Navigation cannot be reached.
        /// </summary>
        internal Page View { get; set; }

        /// <summary>
        /// Default equality decides the outcome: setting IsBusy to true twice raises
        /// PropertyChanged once, and the second call returns false.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        public virtual void Loaded()
        {
        }

        public virtual void OnViewAppearing()
        {
        }

        public virtual void OnViewDisappearing()
        {
        }

        public Task NavigateTo<TViewModel>(Dictionary<string, object> args = null) where TViewModel : ViewModelBase, new()
        {
            var view = ViewsManager.CreateView<TViewModel>();
            var viewModel = (ViewModelBase)view.BindingContext;
            // InputArgs is set before Loaded so that Loaded can read it, and both run before the
            // page is pushed.
            viewModel.InputArgs = args;
            viewModel.Loaded();
            return View.Navigation.PushAsync(view);
        }

        public Task NavigateBack()
        {
            return View.Navigation.PopAsync();
        }
    }
}
