using System;
using AndroidHUD;
using iRecycle.Services;

[assembly: Xamarin.Forms.Dependency(typeof(iRecycle.Droid.PlatformServices.HUD))]

namespace iRecycle.Droid.PlatformServices
{
    /// <summary>
    /// Wraps AndHUD overlays; every call targets the activity tracked by CrossCurrentActivity, so a
    /// current activity must be set.
    /// </summary>
    public class HUD : IHUD
    {
        /// <summary>
        /// Shows a loading overlay with a black mask that stays until Dismiss is called; text may
        /// be null.
        /// </summary>
        public void Show(string text = null)
        {
            // Se manda llamar de manera de UI nativa de manera global
            AndroidHUD.AndHUD.Shared.Show(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, text,
            maskType: MaskType.Black);
        }

        // This function shows a success message in HUD @param message Message to show en successdialog
        public void ShowSuccessWithStatus(string status, double timeoutMs = 1500)
        {
            // timeoutMs is in milliseconds, so the default of 1500 closes the overlay after 1.5
            // seconds.
            System.TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMs);
            AndroidHUD.AndHUD.Shared.ShowSuccessWithStatus(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, status,
                             MaskType.Black, timeout);
        }

        // This function shows an error message in HUD @param message Message to show en errordialog
        public void ShowErrorWithStatus(string status, double timeoutMs = 2000)
        {
            // Errors stay up longer by default, 2000 ms against 1500 for success.
            System.TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMs);
            AndroidHUD.AndHUD.Shared.ShowErrorWithStatus(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, status,
                             MaskType.Black, timeout);
        }

        /// <summary>
        /// Closes whatever overlay AndHUD is showing on the current activity.
        /// </summary>
        public void Dismiss()
        {
            AndroidHUD.AndHUD.Shared.Dismiss(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
        }

        /// <summary>
        /// Show a Toast with a message @param status Message to Show
        /// </summary>
        public void ShowToast(string status, bool showToastCentered = false, double timeoutMs = 1000)
        {
            // The flag only picks centered placement; the default of 1000 ms shows the toast for
            // one second.
            TimeSpan toastTimeOut = TimeSpan.FromMilliseconds(timeoutMs);

            if (showToastCentered)
            {
                AndroidHUD.AndHUD.Shared.ShowToast(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity,
                                status, MaskType.Black, toastTimeOut, true);
            }
            else
            {
                AndroidHUD.AndHUD.Shared.ShowToast(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity,
                                status, MaskType.Black, toastTimeOut, false);
            }
        }
    }
}
