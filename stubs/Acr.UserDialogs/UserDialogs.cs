// Stand-in for the Acr.UserDialogs package, which the registry does not serve: writes to standard
// output the alerts and loading overlay that the phone would show.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public Task AlertAsync(string message, string title = null)
        {
            Console.WriteLine($"ALERT [{title}] {message}");
            return Task.CompletedTask;
        }

        public void ShowLoading()
        {
            Console.WriteLine("LOADING shown");
        }

        public void HideLoading()
        {
            Console.WriteLine("LOADING hidden");
        }
    }
}
