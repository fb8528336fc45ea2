/*
 * Platform checks reporting whether the device is an iPhone X-class model or an iPad without a
 * button.
 */
namespace iRecycle.Services
{
    public interface IPhoneService
    {
        bool IsIphoneXOrHigher();
        bool IsIPadWithoutButton();
    }
}
