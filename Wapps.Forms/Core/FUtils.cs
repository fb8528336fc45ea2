using System;
using Xamarin.Forms;

namespace Wapps.Core
{
    public static class FUtils
    {
        /// <summary>
        /// Runs the action once on the main thread after the delay.
        /// </summary>
        public static void InvokeOnMainThread(int delayMs, Action action)
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(delayMs), () =>
            {
                action();
                return false;
            });
        }
    }
}
