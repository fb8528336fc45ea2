using System;
using System.Collections.Generic;
using Wapps.Forms.ViewModels;
using Xamarin.Forms;

namespace Wapps.Forms
{
    /// <summary>
    /// Maps each view model type to the page that shows it.
    /// </summary>
    public static class ViewsManager
    {
        static readonly Dictionary<Type, Type> views = new Dictionary<Type, Type>();

        public static void Register<TViewModel, TView>()
            where TViewModel : ViewModelBase, new()
            where TView : Page, new()
        {
            views[typeof(TViewModel)] = typeof(TView);
        }

        /// <summary>
        /// Builds the registered page and a new view model, and binds them once the page's
        /// constructor has run.
        /// </summary>
        public static Page CreateView<TViewModel>() where TViewModel : ViewModelBase, new()
        {
            var view = (Page)Activator.CreateInstance(views[typeof(TViewModel)]);
            var viewModel = new TViewModel { View = view };
            view.BindingContext = viewModel;
            return view;
        }
    }
}
