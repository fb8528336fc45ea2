/*
 * Gives the Android answers to the shared phone-service queries; both checks return false without
 * inspecting the device.
 */
using iRecycle.Services;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(iRecycle.Droid.Services.PhoneServiceAndroid))]

namespace iRecycle.Droid.Services
{
    /// <summary>
    /// Implementation de Parent Mobile phone services
    /// </summary>
    public class PhoneServiceAndroid : IPhoneService
    {
        #region Methods

        public bool IsIphoneXOrHigher()
        {
            return false;
        }

        public bool IsIPadWithoutButton()
        {
            return false;
        }

        #endregion
    }
}
