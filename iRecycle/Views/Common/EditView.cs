/*
 * Builds a saved-place address row in code: a title, an entry that stays disabled until the edit
 * icon is tapped, icon buttons and a hidden suggestion list. While editing, typed text is sent to
 * the address autocomplete API and the matches are listed under the row. A chosen match or the
 * check icon geocodes the text; if a location is found, SaveCommand runs with the address and
 * coordinates and the row leaves edit mode. savedText holds the address that Cancel restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using iRecycle.APICalls.Common;
using iRecycle.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace iRecycle.Views.Common
{
    /// <summary>
    /// An address row of My places. The edit icon enables the entry, typing lists the matching
    /// addresses from the autocomplete API, and picking one or the check icon looks up its
    /// coordinates and executes SaveCommand with "Address", "Latitude" and "Longitude"; the cancel
    /// icon restores the address and Delete executes DeleteCommand.
    /// </summary>
    public class EditView : StackLayout
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(EditView));

        /// <summary>
        /// Each new bound Text replaces savedText and the entry, which discards unsaved typing; if
        /// this happens while editing, the entry's TextChanged also starts an autocomplete request.
        /// </summary>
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
        readonly StackLayout editButton;
        readonly Button deleteButton;
        readonly StackLayout saveButton;
        readonly StackLayout cancelButton;
        readonly ListView suggestions;
        /// <summary>
        /// Holds the last bound or saved address; Save, Delete and Text changes write it.
        /// </summary>
        string savedText;

        public EditView()
        {
            var title = new Label { TextColor = Color.Black, FontSize = 14, FontAttributes = FontAttributes.Bold };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            addressEntry = new Entry { IsEnabled = false, FontSize = 15, TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand };
            addressEntry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            addressEntry.TextChanged += OnAddressTextChanged;
            editButton = IconButton(ImagesPath.PenBlack, 20, () => SetEditing(true));
            deleteButton = new Button { Text = "Delete", Command = new Command(OnDelete) };
            // The check icon saves the raw typed text, which still has to geocode before anything
            // is saved.
            saveButton = IconButton(ImagesPath.Check, 24, () => Save(addressEntry.Text));
            saveButton.IsVisible = false;
            cancelButton = IconButton(ImagesPath.Cancel, 24, OnCancel);
            cancelButton.IsVisible = false;
            cancelButton.HorizontalOptions = LayoutOptions.Start;
            cancelButton.Margin = new Thickness(0, 0, 10, 0);
            suggestions = new ListView { IsVisible = false, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            // Each row shows a prediction's Description, the same string that a tap passes to
            // Save.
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

        /// <summary>
        /// A tappable SVG icon, as SettingsPage's edit, save and cancel.
        /// </summary>
        static StackLayout IconButton(string image, double size, Action tapped)
        {
            var icon = new SvgCachedImage { WidthRequest = size, HeightRequest = size, Aspect = Aspect.AspectFit };
            // The SVG source is converted only once, because icons never change; ImagesPath
            // strings are the expected input.
            icon.Source = (ImageSource)new SvgImageSourceConverter().Convert(image, typeof(ImageSource), null, null);
            var button = new StackLayout { HorizontalOptions = LayoutOptions.End, Children = { icon } };
            button.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(tapped) });
            return button;
        }

        /// <summary>
        /// Edit mode shows the check and cancel icons in place of edit and Delete. Suggestions are
        /// hidden in both modes and reappear only with the next answer.
        /// </summary>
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
            // Changes made while not editing, such as resets by Save, Cancel, Delete or a bound
            // Text, send no request; blank text sends none either.
            var input = e.NewTextValue;
            if (!addressEntry.IsEnabled || string.IsNullOrWhiteSpace(input))
                return;

            List<GetAddressAPICall.GPrediction> predictions;
            try
            {
                predictions = await new GetAddressAPICall().ExecuteAsync(input);
            }
            catch (Exception)
            {
                // A failed request counts as no matches, which hides the list.
                predictions = null;
            }

            // Answers can arrive out of order. For example, typing "Ma" then "Mai" starts two
            // requests; if the "Ma" answer lands last, it is dropped because the entry now reads
            // "Mai". Leaving edit mode in the meantime also drops it.
            if (addressEntry.Text != input || !addressEntry.IsEnabled)
                return;

            suggestions.ItemsSource = predictions;
            // A null list makes the lifted comparison false, so both a null and an empty list hide
            // the suggestions.
            suggestions.IsVisible = predictions?.Count > 0;
        }

        async void Save(string address)
        {
            // Blank text does nothing, and the view stays in edit mode.
            if (string.IsNullOrWhiteSpace(address))
                return;

            Location location;
            try
            {
                // Only the first geocoding match is used. An error or no match leaves the view
                // editing, with nothing saved.
                location = (await Geocoding.GetLocationsAsync(address))?.FirstOrDefault();
            }
            catch (Exception)
            {
                location = null;
            }

            if (location == null)
                return;

            // This runs before the view's own state changes; with no command bound, the row still
            // leaves edit mode as if it had saved.
            SaveCommand?.Execute(new Dictionary<string, object>
            {
                { "Address", address },
                { "Latitude", location.Latitude },
                { "Longitude", location.Longitude }
            });
            savedText = address;
            // Disabling the entry before writing its Text keeps that write from starting another
            // autocomplete request.
            SetEditing(false);
            addressEntry.Text = address;
        }

        void OnCancel()
        {
            SetEditing(false);
            // The entry is already disabled, so restoring the text sends no request.
            addressEntry.Text = savedText;
        }

        void OnDelete()
        {
            // Delete is visible only outside edit mode, so the entry is disabled and clearing it
            // sends no request.
            DeleteCommand?.Execute(null);
            savedText = string.Empty;
            addressEntry.Text = string.Empty;
        }
    }
}
