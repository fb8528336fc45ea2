/*
 * Drives the settings page: three location switches (current, home, work) and an editable email.
 * Loading clears the switches, waits 300 ms, then sets them from preferences, enabling home and
 * work only when an address is stored. The switch setters keep at most one on and turn current
 * back on when all are off. IsValidLocationSelected stores the choice as 0, 1 or 2. Saving the
 * email validates its format, stores it and sends an "Update" message.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using iRecycle.Common.Helpers;
using iRecycle.Resources;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {        
        private bool curentLocationSwitch;
        private bool homeLocationSwitch;
        private bool workLocationSwitch;
        private bool enableHomeLocationSwitch;
        private bool enableWorkLocationSwitch;
        private string email;
        private string error;
        
        public SettingsViewModel()
        {

        }
        /// <summary>
        /// async void: the base caller gets control back before the switches are set from
        /// preferences.
        /// </summary>
        public override async void Loaded()
        {
            base.Loaded();

            await LoadInfo();

        }
        public override void OnViewDisappearing()
        {
            base.OnViewDisappearing();
        }
        /// <summary>
        /// Each setter ends in OnlyOne, so turning a switch on clears the other two, and turning
        /// the last one off turns current back on. For example, setting Home true while Current is
        /// on sets Work false, then Current false, leaving only Home on.
        /// </summary>
        public bool CurentLocationSwitch { get { return curentLocationSwitch; } set { SetProperty(ref curentLocationSwitch, value); if (value) { WorkLocationSwitch = false; HomeLocationSwitch = false; } OnlyOne(); } }
        public bool HomeLocationSwitch { get { return homeLocationSwitch; } set { SetProperty(ref homeLocationSwitch, value); if (value) { WorkLocationSwitch = false; CurentLocationSwitch = false; } OnlyOne(); } }
        public bool WorkLocationSwitch { get { return workLocationSwitch; } set { SetProperty(ref workLocationSwitch, value); if (value) { CurentLocationSwitch = false; HomeLocationSwitch = false; } OnlyOne(); } }
        public bool EnableHomeLocationSwitch { get { return enableHomeLocationSwitch; } set { SetProperty(ref enableHomeLocationSwitch, value); } }
        public bool EnableWorkLocationSwitch { get { return enableWorkLocationSwitch; } set { SetProperty(ref enableWorkLocationSwitch, value); } }
        public string Email { get { return email; } set { SetProperty(ref email, value); } }
        public string Error { get { return error; } set { SetProperty(ref error, value); } }
        /// <summary>
        /// Writes the preference only when exactly one switch is on: Current maps to 0, Home to 1
        /// and Work to 2. Any other combination returns false and writes nothing.
        /// </summary>
        public bool IsValidLocationSelected()
        {
            if (HomeLocationSwitch && !WorkLocationSwitch && !CurentLocationSwitch)
            {
                UsingPreferencesHelper.CurrentLocation = 1;
                return true;
            }
            else if (!HomeLocationSwitch && WorkLocationSwitch && !CurentLocationSwitch)
            {
                UsingPreferencesHelper.CurrentLocation = 2;
                return true;
            }
            else if (!HomeLocationSwitch && !WorkLocationSwitch && CurentLocationSwitch)
            {
                UsingPreferencesHelper.CurrentLocation = 0;
                return true;
            }

            return false;
        }
        public ICommand SaveEmailCommand
        {
            get
            {
                return new Command(async () => await DoSaveEmail());
            }
        }
        public ICommand CancelEditEmailCommand
        {
            get
            {
                return new Command(async () => await DoCancelEditEmail());
            }
        }
        private async Task LoadInfo()
        {
            TitlePage = AppResources.Settings_Title;
            Email = UsingPreferencesHelper.CurrentEmail;
            //Set Default Value
            SetDefaultSwitch();
            //Wait For Default Animation
            await Task.Delay(300);
            //Set Alive the Switch 
            SetSwitch();

        }
        /// <summary>
        /// A CurrentLocation value other than 0, 1 or 2 leaves the switches as SetDefaultSwitch
        /// left them.
        /// </summary>
        private void SetSwitch()
        {
            EnableHomeLocationSwitch = string.IsNullOrEmpty(UsingPreferencesHelper.HomeAddress)? false : true;
            EnableWorkLocationSwitch = string.IsNullOrEmpty(UsingPreferencesHelper.WorkAddress) ? false : true;

            switch (UsingPreferencesHelper.CurrentLocation)
            {

                case 0://Curent
                    CurentLocationSwitch = true;
                    break;
                case 1://Home
                    HomeLocationSwitch = true;
                    break;
                case 2://Work
                    WorkLocationSwitch = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Because each setter calls OnlyOne, this leaves CurentLocationSwitch on: clearing it
        /// while the other two are already off switches it back on at once.
        /// </summary>
        private void SetDefaultSwitch()
        {
            CurentLocationSwitch = false;
            HomeLocationSwitch = false;
            WorkLocationSwitch = false;
            
        }
        private void OnlyOne()
        {
            if (!CurentLocationSwitch && !HomeLocationSwitch && !WorkLocationSwitch)
            {
                CurentLocationSwitch = true;
                HomeLocationSwitch = false;
                WorkLocationSwitch = false;
            }
        }
        /// <summary>
        /// On success the stored email changes and an "Update" message is sent before the
        /// confirmation alert. On failure the alert shows the Error set by ValidateFields.
        /// </summary>
        private async Task DoSaveEmail()
        {
            if (ValidateFields())
            {
                UsingPreferencesHelper.CurrentEmail = Email;
                MessagingCenter.Send(this, "Update");
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.AlertAsync(AppResources.Settings_EmailOK, "Settings");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.AlertAsync(Error, "Settings");
                });
            }

            await Task.CompletedTask;
        }
        /// <summary>
        /// An empty email passes and is stored as empty. Error is only assigned on a format
        /// failure, so it can still hold an older message after a later success.
        /// </summary>
        private bool ValidateFields() {
            
            if (string.IsNullOrEmpty(Email))
                return true;
            else if (!ValidatorHelper.ValidateEmailFormat(Email)) {
                Error = AppResources.Settings_EmailInvalid;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Discards the edit by reloading the stored email.
        /// </summary>
        private async Task DoCancelEditEmail()
        {
            Email = UsingPreferencesHelper.CurrentEmail;
            await Task.CompletedTask;
        }
        private void SetDefaultValue() {
            if (!CurentLocationSwitch && !HomeLocationSwitch && !WorkLocationSwitch) {
                CurentLocationSwitch = true;
            }
        }
    }
}
