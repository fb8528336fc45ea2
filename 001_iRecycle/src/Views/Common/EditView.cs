using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using iRecycle.APICalls.Common;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace iRecycle.Views.Common
{
    /// <summary>
    /// An address row of My places. Edit enables the entry, typing lists the matching addresses
    /// from the autocomplete API, and picking one or Save looks up its coordinates and executes
    /// SaveCommand with "Address", "Latitude" and "Longitude"; Cancel restores the address and
    /// Delete executes DeleteCommand.
    /// </summary>
    public class EditView : StackLayout
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(EditView));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EditView), propertyChanged: (view, oldValue, newValue) =>
            {
                ((EditView)view).savedText = (string)newValue;
                ((EditView)view).addressEntry.Text = (string)newValue;
            });

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(EditView));

        public static readonly BindableProperty SaveCommandProperty =
            BindableProperty.Create(nameof(SaveCommand), typeof(ICommand), typeof(EditView));

        public static readonly BindableProperty DeleteCommandProperty =
            BindableProperty.Create(nameof(DeleteCommand), typeof(ICommand), typeof(EditView));

        readonly Entry addressEntry;
        readonly Button editButton;
        readonly Button deleteButton;
        readonly Button saveButton;
        readonly Button cancelButton;
        readonly ListView suggestions;
        string savedText;

        public EditView()
        {
            var title = new Label { TextColor = Color.Black, FontSize = 14, FontAttributes = FontAttributes.Bold };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            addressEntry = new Entry { IsEnabled = false, FontSize = 15, TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand };
            addressEntry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            addressEntry.TextChanged += OnAddressTextChanged;
            editButton = new Button { Text = "Edit", Command = new Command(() => SetEditing(true)) };
            deleteButton = new Button { Text = "Delete", Command = new Command(OnDelete) };
            saveButton = new Button { Text = "Save", IsVisible = false, Command = new Command(() => Save(addressEntry.Text)) };
            cancelButton = new Button { Text = "Cancel", IsVisible = false, Command = new Command(OnCancel) };
            suggestions = new ListView { IsVisible = false, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            suggestions.ItemTemplate.SetBinding(TextCell.TextProperty, nameof(GetAddressAPICall.GPrediction.Description));
            suggestions.ItemTapped += (sender, e) => Save(((GetAddressAPICall.GPrediction)e.Item).Description);

            Children.Add(title);
            Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { addressEntry, cancelButton, saveButton, editButton, deleteButton }
            });
            Children.Add(suggestions);
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(DeleteCommandProperty); }
            set { SetValue(DeleteCommandProperty, value); }
        }

        void SetEditing(bool editing)
        {
            addressEntry.IsEnabled = editing;
            editButton.IsVisible = !editing;
            deleteButton.IsVisible = !editing;
            saveButton.IsVisible = editing;
            cancelButton.IsVisible = editing;
            suggestions.IsVisible = false;
        }

        /// <summary>
        /// While editing, asks the autocomplete API for the typed text; an answer for text that
        /// has changed since is dropped.
        /// </summary>
        async void OnAddressTextChanged(object sender, TextChangedEventArgs e)
        {
            var input = e.NewTextValue;
            if (!addressEntry.IsEnabled || string.IsNullOrWhiteSpace(input))
                return;

            List<GetAddressAPICall.GPrediction> predictions;
            try
            {
                predictions = await new GetAddressAPICall().ExecuteAsync(Uri.EscapeDataString(input));
            }
            catch (Exception)
            {
                predictions = null;
            }

            if (addressEntry.Text != input || !addressEntry.IsEnabled)
                return;

            suggestions.ItemsSource = predictions;
            suggestions.IsVisible = predictions?.Count > 0;
        }

        async void Save(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return;

            Location location;
            try
            {
                location = (await Geocoding.GetLocationsAsync(address))?.FirstOrDefault();
            }
            catch (Exception)
            {
                location = null;
            }

            if (location == null)
                return;

            SaveCommand?.Execute(new Dictionary<string, object>
            {
                { "Address", address },
                { "Latitude", location.Latitude },
                { "Longitude", location.Longitude }
            });
            savedText = address;
            SetEditing(false);
            addressEntry.Text = address;
        }

        void OnCancel()
        {
            SetEditing(false);
            addressEntry.Text = savedText;
        }

        void OnDelete()
        {
            DeleteCommand?.Execute(null);
            savedText = string.Empty;
            addressEntry.Text = string.Empty;
        }
    }
}
