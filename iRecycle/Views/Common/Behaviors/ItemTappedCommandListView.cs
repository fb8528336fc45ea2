/*
 * Attached property that turns ListView taps into command execution. Setting it on a ListView
 * hooks ItemTapped. Each tap runs the command currently attached, passing the tapped item, and
 * then clears SelectedItem so the row does not stay selected and can be tapped again.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace iRecycle.Views.Common.Behaviors
{
    /// <summary>
    /// Attached ItemTappedCommand: a tapped row of the ListView executes it with the row's item.
    /// </summary>
    public static class ItemTappedCommandListView
    {
        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.CreateAttached("ItemTappedCommand", typeof(ICommand), typeof(ItemTappedCommandListView), null,
                propertyChanged: OnItemTappedCommandChanged);

        public static ICommand GetItemTappedCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(ItemTappedCommandProperty);
        }

        public static void SetItemTappedCommand(BindableObject view, ICommand value)
        {
            view.SetValue(ItemTappedCommandProperty, value);
        }

        static void OnItemTappedCommandChanged(BindableObject view, object oldValue, object newValue)
        {
            if (view is ListView listView)
            {
                // Removing before adding keeps a single handler when the command is changed, so
                // one tap never executes the command twice.
                listView.ItemTapped -= OnItemTapped;
                listView.ItemTapped += OnItemTapped;
            }
        }

        static void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var listView = (ListView)sender;
            // The command is read at tap time, so rebinding takes effect at once; with no command
            // bound, the tap only clears the selection.
            GetItemTappedCommand(listView)?.Execute(e.Item);
            listView.SelectedItem = null;
        }
    }
}
