using System;
using System.Threading.Tasks;
using iRecycle.Common.Helpers;
using Plugin.Connectivity;

namespace iRecycle.ViewModels.Common
{
    /// <summary>
    /// Base of the app's view models: the page title, connectivity and the API calls whose failure
    /// is shown to the user.
    /// </summary>
    public class ViewModelBase : Wapps.Forms.ViewModels.ViewModelBase
    {
        string titlePage;

        /// <summary>
        /// Set by a view model once its list has been loaded.
        /// </summary>
        protected bool loaded;

        public event Func<string, Task> DoDisplayAlert;

        public string TitlePage
        {
            get { return titlePage; }
            set { SetProperty(ref titlePage, value); }
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        public bool CheckConnection()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Runs the API call; a failure raises DoDisplayAlert and gives the default value.
        /// </summary>
        protected async Task<T> ExecuteOrDisplayError<T>(Func<Task<T>> call)
        {
            try
            {
                return await call();
            }
            catch (Exception)
            {
                if (DoDisplayAlert != null)
                    await DoDisplayAlert(ConstantsHelper.WebExceptionMessage);
                return default(T);
            }
        }
    }
}
