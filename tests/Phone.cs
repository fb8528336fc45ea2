using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using iRecycle;
using iRecycle.DroidHead;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iRecycle.Tests
{
    /// <summary>
    /// Acts as a user of the app on the stand-in head, with the stand-in API server.
    /// </summary>
    static class Phone
    {
        public const string Springfield = "39.8023,-89.6469";
        public static readonly string ApiUrl = StartServer();
        static StringWriter output = new StringWriter();
        static TextWriter console = output;

        static string StartServer()
        {
            var server = StandInApi.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            return server.Urls.First() + "/";
        }

        /// <summary>
        /// Starts the app as a new install would, at the given position; before runs once the
        /// settings point at this install and before the app starts.
        /// </summary>
        public static App Start(string position = Springfield, Action before = null)
        {
            Environment.SetEnvironmentVariable("IRECYCLE_API_URL", ApiUrl);
            Environment.SetEnvironmentVariable("IRECYCLE_POSITION", position);
            Environment.SetEnvironmentVariable("IRECYCLE_PREFERENCES", Directory.CreateTempSubdirectory().FullName);
            before?.Invoke();
            output = new StringWriter();
            console = TextWriter.Synchronized(output);
            Console.SetOut(console);
            return Head.Launch();
        }

        // The synchronized writer locks on itself while it writes.
        public static string Output
        {
            get { lock (console) return output.ToString(); }
        }

        public static T Run<T>(Func<T> func) => Head.MainThread.IsCurrent ? func() : Head.MainThread.Invoke(func).Result;

        public static void Run(Action action) => Head.MainThread.Invoke(action).Wait();

        /// <summary>
        /// Polls the main thread until the probe gives a value other than null or false.
        /// </summary>
        public static T WaitFor<T>(Func<T> probe, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                Assert.DoesNotContain("CRASH", Output);
                var value = Run(probe);
                if (!Equals(value, default(T)) && !Equals(value, false))
                    return value;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("The app did not get there in time");
                Thread.Sleep(20);
            }
        }

        public static void WaitForOutput(string text) => WaitFor(() => Output.Contains(text));

        public static Page Current(App app) =>
            Run(() => ((MasterDetailPage)app.MainPage).Detail.Navigation.NavigationStack.Last());

        /// <summary>
        /// Waits until the page on top is a T that has appeared, and gives it.
        /// </summary>
        public static T WaitForPage<T>(App app) where T : Page =>
            WaitFor(() => ((MasterDetailPage)app.MainPage).Detail.Navigation.NavigationStack.Last() as T);

        public static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            Run(() => Descendants(root).OfType<T>().FirstOrDefault(match ?? (_ => true)));

        public static void Tap(View view) => Run(() =>
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        });

        public static void Click(Button button) => Run(() => button.SendClicked());

        public static void TapRow(ListView list, int index) => Run(() => list.NotifyRowTapped(index, null));

        public static void TapRow(ListView list, int group, int index) => Run(() => list.NotifyRowTapped(group, index, null));

        /// <summary>
        /// Types into the bar's search as a user, one letter after another.
        /// </summary>
        public static void Search(Page page, string text)
        {
            var bar = Find<SearchBar>(page);
            for (var i = 1; i <= text.Length; i++)
                Run(() => bar.Text = text.Substring(0, i));
        }

        public static void Back(Page page) =>
            Click(Find<Button>(page, b => b.StyleId == "BtnLeft"));
    }
}
