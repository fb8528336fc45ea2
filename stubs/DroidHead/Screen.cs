// The stand-in head's screen and touch: standard input takes a user's actions on the page on top
// (the flyout's menu while it is open) and "show" writes what that page shows.
//   show            the visible texts, one a line; list rows as "- text", buttons as "[text]" (an
//                   icon button, or a tappable view that shows only an SVG image, as "[its image]")
//   tap TEXT        taps the row, button or tappable view that shows TEXT (a settings row's text
//                   toggles its switch)
//   type TEXT       types TEXT into the visible search bar or the enabled entry
//   back            the navigation bar's back (or menu) button; while the menu is open, the
//                   phone's back key, which closes it
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace iRecycle.DroidHead
{
    static class Screen
    {
        public static void Do(Application app, string line)
        {
            var flyout = (MasterDetailPage)app.MainPage;
            var page = flyout.IsPresented ? flyout.Master : flyout.Detail.Navigation.NavigationStack.Last();
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var text = words.Length > 1 ? words[1] : null;
            var shown = Shown(page).ToList();
            switch (words[0])
            {
                case "show":
                    foreach (var (item, _) in shown)
                        Console.WriteLine(item);
                    break;
                case "tap" when text != null:
                    var target = shown.FirstOrDefault(s => s.Text.TrimStart('-', ' ', '[').TrimEnd(']').StartsWith(text)).Tap;
                    if (target == null)
                        Console.WriteLine($"nothing shows {text}");
                    else
                        target();
                    break;
                case "type":
                    var input = Visible(page).OfType<InputView>().FirstOrDefault(v => v.IsEnabled && (v is SearchBar || v is Entry));
                    if (input != null)
                        input.Text = text;
                    break;
                case "back" when flyout.IsPresented:
                    flyout.SendBackButtonPressed();
                    break;
                case "back":
                    Visible(page).OfType<Button>().FirstOrDefault(b => b.StyleId == "BtnLeft" || b.StyleId == "BtnLeftTwo")?.SendClicked();
                    break;
                default:
                    Console.WriteLine("show | tap TEXT | type TEXT | back");
                    break;
            }
        }

        static IEnumerable<Element> Visible(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement view && !view.IsVisible)
                    continue;
                yield return child;
                if (!(child is ListView))
                    foreach (var descendant in Visible(child))
                        yield return descendant;
            }
        }

        static IEnumerable<(string Text, Action Tap)> Shown(Element root)
        {
            foreach (var element in Visible(root))
            {
                if (element is Label label && !string.IsNullOrEmpty(label.FormattedText?.ToString() ?? label.Text))
                    yield return (label.FormattedText?.ToString() ?? label.Text, TapOf(label));
                else if (element is Button button && !string.IsNullOrEmpty(button.Text))
                    yield return ($"[{button.Text}]", button.SendClicked);
                else if (element is Button icon && icon.ImageSource is FileImageSource image)
                    yield return ($"[{image.File}]", icon.SendClicked);
                else if (element is SvgCachedImage svg && svg.Parent is View holder && holder.GestureRecognizers.Any()
                    && !Visible(holder).OfType<Label>().Any())
                    yield return ($"[{ImageName(svg.Source)}]", TapOf(svg));
                else if (element is Switch toggle)
                    yield return ($"switch: {(toggle.IsToggled ? "on" : "off")}", null);
                else if (element is Entry entry)
                    yield return ($"entry: {entry.Text}", null);
                else if (element is ListView list)
                    foreach (var row in Rows(list))
                        yield return row;
            }
        }

        static IEnumerable<(string Text, Action Tap)> Rows(ListView list)
        {
            var groups = list.IsGroupingEnabled
                ? (list.ItemsSource ?? new object[0]).Cast<IEnumerable>().ToList()
                : new List<IEnumerable> { list.ItemsSource ?? new object[0] };
            for (var group = 0; group < groups.Count; group++)
            {
                var index = 0;
                if (list.IsGroupingEnabled)
                    yield return (groups[group].GetType().GetProperty("Key")?.GetValue(groups[group])?.ToString(), null);
                foreach (var item in groups[group])
                {
                    var cell = (Cell)list.ItemTemplate.CreateContent();
                    cell.BindingContext = item;
                    // A TextCell gives only its Text here. Its Detail, which the phone shows under
                    // the text, is left out of the row.
                    var texts = cell is TextCell textCell ? new[] { textCell.Text } : Shown(cell).Select(s => s.Text);
                    var (g, i) = (group, index++);
                    yield return ("- " + string.Join(" ", texts), () =>
                    {
                        if (list.IsGroupingEnabled)
                            list.NotifyRowTapped(g, i, null);
                        else
                            list.NotifyRowTapped(i, null);
                    });
                }
            }
        }

        // "resource://App.Images.pen-black.svg?assembly=App" gives "pen-black".
        static string ImageName(ImageSource source)
        {
            var path = (source as UriImageSource)?.Uri.OriginalString ?? (source as FileImageSource)?.File ?? "";
            var name = Path.GetFileNameWithoutExtension(path.Split('?')[0]);
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        static bool Enabled(VisualElement view) =>
            view.IsEnabled && (!(view.Parent is VisualElement parent) || Enabled(parent));

        static Action TapOf(Element element)
        {
            var row = element.Parent as Layout<View>;
            var toggle = row?.Children.OfType<Switch>().FirstOrDefault();
            if (toggle != null)
                return () =>
                {
                    if (Enabled(toggle))
                        toggle.IsToggled = !toggle.IsToggled;
                };

            for (var view = element as View; view != null; view = view.Parent as View)
            {
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    var tapped = view;
                    return () => tap.SendTapped(tapped);
                }
            }
            return null;
        }
    }
}
