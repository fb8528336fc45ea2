/*
 * Shows the saved home and work addresses and offers commands that save or clear each one, with
 * its coordinates, in the preferences kept by UsingPreferencesHelper. The constructor copies the
 * stored addresses into HomeAddress and WorkAddress once. After that the commands write only to
 * preferences, so those two properties keep their constructor values until a new instance is
 * built.
 */
using System.Collections.Generic;
using System.Windows.Input;
using iRecycle.Common.Helpers;
using iRecycle.Resources;
using iRecycle.ViewModels.Common;
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class MyPlacesViewModel : ViewModelBase
    {
        private string _homeAddress;
        private string _workAddress;
        private ICommand _saveHomeAddressCommand;
        private ICommand _saveWorkAddressCommand;
        private ICommand _deleteHomeAddressCommand;
        private ICommand _deleteWorkAddressCommand;
        public MyPlacesViewModel()
        {
            TitlePage = AppResources.MyPlacesPage_Title;
            HomeAddress = UsingPreferencesHelper.HomeAddress;
            WorkAddress = UsingPreferencesHelper.WorkAddress;
            // The parameter must be a Dictionary<string, object> holding "Address" as a string and
            // "Longitude" and "Latitude" as boxed doubles. A missing key throws
            // KeyNotFoundException. A parameter of another type becomes null through "as" and
            // fails at the first lookup. A boxed int such as 5 throws InvalidCastException when
            // unboxed to double.
            SaveHomeAddressCommand = new Command((parameters) =>
            {
                Dictionary<string, object> parametersValue = parameters as Dictionary<string, object>;
                string address = (string)parametersValue["Address"];
                double longitude = (double)parametersValue["Longitude"];
                double latitude = (double)parametersValue["Latitude"];

                UsingPreferencesHelper.HomeAddress = address;
                UsingPreferencesHelper.HomeLatitude = latitude;
                UsingPreferencesHelper.HomeLongitude = longitude;
            });
            // Takes the same dictionary keys and types as the home command, but writes them to the
            // work preferences.
            SaveWorkAddressCommand = new Command((parameters) =>
            {
                Dictionary<string, object> parametersValue = parameters as Dictionary<string, object>;
                string address = (string)parametersValue["Address"];
                double longitude = (double)parametersValue["Longitude"];
                double latitude = (double)parametersValue["Latitude"];

                UsingPreferencesHelper.WorkAddress = address;
                UsingPreferencesHelper.WorkLatitude = latitude;
                UsingPreferencesHelper.WorkLongitude = longitude;
            });
            // Ignores its parameter. The address becomes an empty string, which SettingsViewModel
            // reads as "no home address" and uses to disable the home switch.
            DeleteHomeAddressCommand = new Command((parameters) =>
            {
                UsingPreferencesHelper.HomeAddress = string.Empty;
                UsingPreferencesHelper.HomeLatitude = 0.00;
                UsingPreferencesHelper.HomeLongitude = 0.00;
            });
            // Clears the work entry the same way, which disables the work switch the next time
            // settings load.
            DeleteWorkAddressCommand = new Command((parameters) =>
            {
                UsingPreferencesHelper.WorkAddress = string.Empty;
                UsingPreferencesHelper.WorkLatitude = 0.00;
                UsingPreferencesHelper.WorkLongitude = 0.00;
            });
        }

        public string HomeAddress
        {
            get { return _homeAddress; }
            set { SetProperty(ref _homeAddress, value); }
        }
        public string WorkAddress
        {
            get { return _workAddress; }
            set { SetProperty(ref _workAddress, value); }
        }
        public ICommand SaveHomeAddressCommand { get { return _saveHomeAddressCommand; } set { SetProperty(ref _saveHomeAddressCommand, value); } }
        public ICommand SaveWorkAddressCommand { get { return _saveWorkAddressCommand; } set { SetProperty(ref _saveWorkAddressCommand, value); } }
        public ICommand DeleteHomeAddressCommand { get { return _deleteHomeAddressCommand; } set { SetProperty(ref _deleteHomeAddressCommand, value); } }
        public ICommand DeleteWorkAddressCommand { get { return _deleteWorkAddressCommand; } set { SetProperty(ref _deleteWorkAddressCommand, value); } }
    }
}
