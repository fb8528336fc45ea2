// Stand-ins for the Android APIs that iRecycle.Droid's platform services call (the Android
// activity, AndHUD and Plugin.CurrentActivity): they write what the phone would show to standard
// output.
using System;

namespace Android.App
{
    public class Activity
    {
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Android.App.Activity Activity { get; set; }
    }
}

namespace AndroidHUD
{
    public enum MaskType
    {
        Black
    }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        public void Show(Android.App.Activity activity, string status = null, MaskType maskType = MaskType.Black)
        {
            Console.WriteLine($"HUD shown {status}".TrimEnd());
        }

        /// <summary>
        /// Like the error and toast calls below, this ignores the timeout and only writes a line.
        /// AndHUD itself dismisses the HUD when the timeout runs out, so no "HUD dismissed" line
        /// follows here.
        /// </summary>
        public void ShowSuccessWithStatus(Android.App.Activity activity, string status, MaskType maskType, TimeSpan timeout)
        {
            Console.WriteLine($"HUD success {status}");
        }

        public void ShowErrorWithStatus(Android.App.Activity activity, string status, MaskType maskType, TimeSpan timeout)
        {
            Console.WriteLine($"HUD error {status}");
        }

        public void ShowToast(Android.App.Activity activity, string status, MaskType maskType, TimeSpan timeout, bool centered)
        {
            Console.WriteLine($"HUD toast {status}");
        }

        public void Dismiss(Android.App.Activity activity)
        {
            Console.WriteLine("HUD dismissed");
        }
    }
}
