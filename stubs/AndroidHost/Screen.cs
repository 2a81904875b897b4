// Stands in for the Android host: the device's screen as a person reads it and works it with a finger and the
// keyboard, on the stand-in's UI thread (Android.StandIn.Host). Each act takes the path a device's renderer
// takes: a button's SendClicked, a list's NotifyRowTapped, an entry's Text and Completed, a gesture's SendTapped,
// a segment's button (made by its renderer) PerformClick, a pager title's SelectedPage.
// The host program (Program.cs) and the app tests (tests/App) act through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Android.StandIn
{
    public static class Screen
    {
        /// <summary>The shown page (title; toolbar; each visible view's kind, AutomationId and text; a list's rows
        /// as "#n"), the dialogs over it with their choices and the notifications in the status bar.</summary>
        public static Task<string> Render() => Host.Invoke(() =>
        {
            var text = new StringBuilder();
            var page = Host.CurrentPage;
            if (page != null)
            {
                text.AppendLine($"== {page.Title} ({page.GetType().Name})");
                var items = Toolbar(page).Select(t => t.Text).ToList();
                if (items.Count > 0)
                    text.AppendLine("  toolbar: " + string.Join(" | ", items));
                foreach (var element in Walk(page).Skip(1))
                {
                    if (element is Cell cell)
                        text.AppendLine($"    #{Rows((ListView)cell.Parent).IndexOf(cell)} " + string.Join(" ", Walk(cell).Where(e => Shows(e) || e is Cell && !(e is ViewCell)).Select(e => (e.AutomationId + " \"" + TextOf(e) + "\"").Trim())));
                    else if (Shows(element) && !element.Ancestors().OfType<Cell>().Any())
                        text.AppendLine($"  {element.GetType().Name} {element.AutomationId} \"{TextOf(element)}\"" + (((VisualElement)element).IsEnabled ? "" : " (disabled)"));
                }
            }
            foreach (var dialog in Host.Dialogs)
            {
                text.AppendLine($"-- dialog {dialog.Title}: {dialog.Message}");
                for (int i = 0; i < dialog.Choices.Count; i++)
                    text.AppendLine($"  choose {i}: {dialog.Choices[i]}");
            }
            foreach (var notification in Host.Notifications)
                text.AppendLine($"-- notification {notification.Key}: {notification.Value.Title}: {notification.Value.Text}");
            return text.ToString();
        });

        /// <summary>The view with this AutomationId (else the toolbar item, else the view, with this text) on the
        /// shown page; "list#n" (or "#n" for the first list) is row n of a list, "list#n/id" the view id in that
        /// row, "list#" (or "#") the list.</summary>
        public static Task<Element> Find(string id) => Host.Invoke(() => FindOnUi(id));

        /// <summary>A finger on the view: the innermost button, switch, tappable view or list row under it answers.</summary>
        public static Task Tap(string id) => Host.Invoke(() =>
        {
            var target = Usable(id);
            for (var element = target; element != null; element = element.Parent)
            {
                switch (element)
                {
                    case ToolbarItem item:
                        ((IMenuItemController)item).Activate();
                        return;
                    case Cell cell when cell.Parent is ListView list:
                        list.NotifyRowTapped(Rows(list).IndexOf(cell), cell);
                        return;
                    case IButtonController button:
                        button.SendClicked();
                        return;
                    case Switch toggle:
                        toggle.IsToggled = !toggle.IsToggled;
                        return;
                    case CheckBox box:
                        box.IsChecked = !box.IsChecked;
                        return;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            gesture.SendTapped(view);
                        return;
                }
            }
            throw new InvalidOperationException("nothing answers a tap on " + id);
        });

        /// <summary>The keyboard: an entry or editor gets the text and then Done (Completed); a picker, date or time
        /// picker gets the item or value picked; a segmented control's segment is clicked; a pager shows the page
        /// of that title.</summary>
        public static Task Type(string id, string text) => Host.Invoke(() =>
        {
            switch (Usable(id))
            {
                case Entry entry:
                    entry.Text = text;
                    entry.SendCompleted();
                    break;
                case Editor editor:
                    editor.Text = text;
                    editor.SendCompleted();
                    break;
                case SearchBar bar:
                    bar.Text = text;
                    ((ISearchBarController)bar).OnSearchButtonPressed();
                    break;
                case Picker picker:
                    int index = picker.Items.IndexOf(text);
                    picker.SelectedIndex = index >= 0 ? index : throw new ArgumentException(id + " has no item " + text);
                    break;
                case DatePicker date:
                    date.Date = DateTime.Parse(text);
                    break;
                case TimePicker time:
                    time.Time = TimeSpan.Parse(text);
                    break;
                case MiracleSegmentedControl segments:
                    // A finger on the segment's button that the control's renderer made: its click chooses or lets go of it.
                    var segment = NativeViews(Platform.GetRenderer(segments)?.View).OfType<global::Android.Widget.Button>().FirstOrDefault(b => b.Text == text);
                    (segment ?? throw new ArgumentException(id + " has no segment " + text)).PerformClick();
                    break;
                case MiraclePagerView pager:
                    int page = pager.Titles.IndexOf(text);
                    pager.SelectedPage = page >= 0 ? page : throw new ArgumentException(id + " has no page " + text);
                    break;
                default:
                    throw new InvalidOperationException("no keyboard for " + id);
            }
        });

        /// <summary>Pull to refresh on a list (or the list of a row).</summary>
        public static Task Pull(string id) => Host.Invoke(() =>
        {
            var target = Usable(id);
            if (!(((target as Cell)?.Parent ?? target) is ListView list) || !list.IsPullToRefreshEnabled)
                throw new InvalidOperationException(id + " does not refresh");
            ((IListViewController)list).SendRefreshing();
        });

        /// <summary>The back key: it closes the dialog in front, else the activity in front handles it.</summary>
        public static Task Back() => Host.Invoke(() =>
        {
            var dialog = Host.Dialogs.LastOrDefault();
            if (dialog != null)
                dialog.Cancel();
            else
                Host.Activities.LastOrDefault()?.OnBackPressed();
        });

        /// <summary>Presses choice n of the dialog in front.</summary>
        public static Task Choose(int index) => Host.Invoke(() =>
        {
            var dialog = Host.Dialogs.LastOrDefault() ?? throw new InvalidOperationException("no dialog is shown");
            dialog.Choose(index);
        });

        /// <summary>Taps a notification in the status bar.</summary>
        public static Task Open(int notification) => Host.Invoke(() => Host.Notifications[notification].Tap());

        static Element Usable(string id)
        {
            if (Host.Dialogs.Count > 0)
                throw new InvalidOperationException("a dialog covers the page");
            var element = FindOnUi(id) ?? throw new ArgumentException("no " + id + " on the page");
            if (element is VisualElement visual && !visual.IsEnabled)
                throw new InvalidOperationException(id + " is disabled");
            return element;
        }

        static Element FindOnUi(string id)
        {
            var page = Host.CurrentPage;
            if (page == null)
                return null;
            int hash = id.LastIndexOf('#');
            var inRow = id.Substring(hash + 1).Split(new[] { '/' }, 2);
            if (hash >= 0 && (int.TryParse(inRow[0], out int row) || id.EndsWith("#")))
            {
                var list = Walk(page).OfType<ListView>().FirstOrDefault(l => hash == 0 || l.AutomationId == id.Substring(0, hash));
                var cell = list == null || id.EndsWith("#") ? null : Rows(list).ElementAtOrDefault(row);
                return id.EndsWith("#") ? list : cell == null || inRow.Length == 1 ? cell : Walk(cell).FirstOrDefault(e => e.AutomationId == inRow[1]);
            }
            return Walk(page).FirstOrDefault(e => e.AutomationId == id)
                ?? (Element)Toolbar(page).FirstOrDefault(t => t.AutomationId == id || t.Text == id)
                ?? Walk(page).FirstOrDefault(e => Shows(e) && TextOf(e) == id);
        }

        /// <summary>The element and what shows of it, in order: the visible children, a list's rows and their views.</summary>
        static IEnumerable<Element> Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            var children = element is ListView list ? Rows(list)
                : element is ViewCell cell ? new Element[] { cell.View }
                : element is MiraclePagerView pager ? new Element[] { pager.Children.ElementAtOrDefault(pager.SelectedPage) }
                : ((IElementController)element).LogicalChildren;
            foreach (var child in children.Where(c => c != null).ToList())
                foreach (var shown in Walk(child))
                    yield return shown;
        }

        /// <summary>A native view and the views inside it.</summary>
        static IEnumerable<global::Android.Views.View> NativeViews(global::Android.Views.View view) => view == null ? Enumerable.Empty<global::Android.Views.View>()
            : Enumerable.Repeat(view, 1).Concat(view is global::Android.Views.ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => NativeViews(group.GetChildAt(i))) : Enumerable.Empty<global::Android.Views.View>());

        static IList<Element> Rows(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Element>().ToList();

        /// <summary>The toolbar of the shown page and of the pages that hold it.</summary>
        static IEnumerable<ToolbarItem> Toolbar(Page page) => page.AncestorsAndSelf().OfType<Page>().SelectMany(p => p.ToolbarItems);

        static IEnumerable<Element> AncestorsAndSelf(this Element element)
        {
            for (; element != null; element = element.Parent)
                yield return element;
        }

        static IEnumerable<Element> Ancestors(this Element element) => element.Parent?.AncestorsAndSelf() ?? Enumerable.Empty<Element>();

        /// <summary>A control, a list, or a layout that has an AutomationId or answers taps.</summary>
        static bool Shows(Element element) => element is View view && (!(view is Layout) || !string.IsNullOrEmpty(view.AutomationId) || view.GestureRecognizers.Count > 0);

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Entry entry: return string.IsNullOrEmpty(entry.Text) ? $"[{entry.Placeholder}]" : entry.Text;
                case Editor editor: return string.IsNullOrEmpty(editor.Text) ? $"[{editor.Placeholder}]" : editor.Text;
                case Label label: return label.Text ?? label.FormattedText?.ToString();
                case Picker picker: return picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : $"[{picker.Title}]";
                case DatePicker date: return date.Date.ToString("yyyy-MM-dd");
                case TimePicker time: return time.Time.ToString();
                case Switch toggle: return toggle.IsToggled ? "on" : "off";
                case CheckBox box: return box.IsChecked ? "checked" : "unchecked";
                case TextCell cell: return (cell.Text + " " + cell.Detail).Trim();
                case MiraclePagerView pager: return string.Join(" | ", pager.Titles.Select((t, i) => i == pager.SelectedPage ? "*" + t : t));
                case MiracleSegmentedControl segments:
                    var items = new List<MiracleSegmentedControl.SegmentItem>();
                    segments.GetItems(items);
                    return string.Join(" | ", items.Select(i => (segments.MultiSelect ? segments.SelectedValues?.Contains(i.Value) == true : Equals(i.Value, segments.SelectedValue)) ? "*" + i.Display : i.Display));
            }
            return element.GetType().GetProperty("Text")?.GetValue(element) as string;
        }
    }
}
