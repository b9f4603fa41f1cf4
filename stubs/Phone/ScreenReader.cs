// Reads the page on top as the stand-in phone's screen: the title, then each label, entry, button,
// list item, switch and picker that is visible, with a number and its bound value, and what a tap,
// typing, a pick or a toggle does to it. No renderer exists, so the phone also sends the pages'
// Appearing and Disappearing as they come on and off the screen, as the Android renderers do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace DalviDex.Phone
{
    public sealed class ScreenElement
    {
        public string Kind;
        public string Text;
        public Action Tap;
        public Action<string> Type;
        public Action<int> Pick;
        public Action Toggle;
    }

    public sealed class ScreenReader
    {
        private static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        private static readonly MethodInfo CellOnTapped = typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        private readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        private List<Page> shown = new List<Page>();
        private List<ScreenElement> pending = new List<ScreenElement>();
        private StringBuilder text;
        private int nested;

        /// <summary>The elements of the screen printed last; `tap N` and the rest refer to them.</summary>
        public List<ScreenElement> Printed { get; private set; } = new List<ScreenElement>();

        public void Commit()
        {
            Printed = pending;
        }

        #region Pages

        /// <summary>The pages from the app's main page to the page on top (the last modal first, if any).</summary>
        public static List<Page> Chain(Application app)
        {
            var chain = new List<Page>();
            if (app == null || app.MainPage == null)
                return chain;
            var modals = app.MainPage.Navigation.ModalStack;
            AddToChain(modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage, chain, false);
            return chain;
        }

        private static void AddToChain(Page page, List<Page> chain, bool all)
        {
            if (page == null)
                return;
            chain.Add(page);
            if (page is FlyoutPage flyout)
            {
                if (all || flyout.IsPresented)
                    AddToChain(flyout.Flyout, chain, all);
                if (all || !flyout.IsPresented)
                    AddToChain(flyout.Detail, chain, all);
            }
            else if (page is NavigationPage navigation)
                AddToChain(navigation.CurrentPage, chain, all);
            else if (page is MultiPage<Page> multi)
                AddToChain(multi.CurrentPage, chain, all);
        }

        /// <summary>Appearing for the pages now on screen, Disappearing for those that left it.</summary>
        private void UpdateShown(Application app)
        {
            var now = new List<Page>();
            if (app != null && app.MainPage != null)
            {
                AddToChain(app.MainPage, now, true);
                foreach (var modal in app.MainPage.Navigation.ModalStack)
                    AddToChain(modal, now, true);
            }
            foreach (var page in shown.Where(p => !now.Contains(p)).Reverse())
                page.SendDisappearing();
            foreach (var page in now.Where(p => !shown.Contains(p)))
            {
                // A page shows its alerts and action sheets once a renderer has enabled it.
                IsPlatformEnabled.SetValue(page, true);
                page.SendAppearing();
            }
            shown = now;
        }

        #endregion

        #region Rendering

        public string RenderDialog(string title, string message, string[] buttons)
        {
            pending = new List<ScreenElement>();
            var sb = new StringBuilder();
            sb.Append("==== ALERTA: ").Append(OneLine(title)).AppendLine(" ====");
            if (!string.IsNullOrEmpty(message))
                sb.AppendLine(OneLine(message));
            for (int i = 0; i < buttons.Length; i++)
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0,3}. [button] ", i + 1)).AppendLine(OneLine(buttons[i]));
            sb.Append("====");
            return sb.ToString();
        }

        public string RenderPage(Application app, string progress)
        {
            UpdateShown(app);
            var chain = Chain(app);
            if (chain.Count == 0)
                return null;
            var top = chain[chain.Count - 1];

            pending = new List<ScreenElement>();
            text = new StringBuilder();
            nested = 0;
            var title = string.IsNullOrEmpty(top.Title) ? top.GetType().Name : top.Title;
            text.Append("==== ").Append(OneLine(title)).Append(" [").Append(top.GetType().Name).AppendLine("] ====");
            if (progress != null)
                text.Append("   [progress] ").AppendLine(OneLine(progress));

            foreach (var multi in chain.OfType<MultiPage<Page>>())
                foreach (var child in multi.Children)
                {
                    var tab = child;
                    Add("tab", (tab == multi.CurrentPage ? "* " : string.Empty) + tab.Title, tap: () => multi.CurrentPage = tab);
                }
            foreach (var item in chain.SelectMany(p => p.ToolbarItems))
            {
                var toolbarItem = item;
                Add("toolbar", toolbarItem.Text ?? FileOf(toolbarItem.IconImageSource), tap: () => ((IMenuItemController)toolbarItem).Activate());
            }

            Walk(top, false);
            text.Append("====");
            return text.ToString();
        }

        private void Walk(Element element, bool inItem)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            var view = element as View;
            var tapGesture = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tapGesture != null && !(element is Button))
            {
                var kind = element is Label ? "label" : element is Image ? "image" : "tap";
                var texts = Texts(view);
                Add(kind, texts.Count > 0 ? string.Join(" | ", texts) : FileOf((element as Image)?.Source), tap: () => tapGesture.SendTapped(view));
                nested++;
                WalkChildren(element, true);
                nested--;
                return;
            }

            switch (element)
            {
                case Label label:
                    if (!inItem && !string.IsNullOrEmpty(LabelText(label)))
                        Add("label", LabelText(label));
                    return;
                case Button button:
                    Add("button", Disabled(button, button.Text ?? FileOf(button.ImageSource)), tap: button.SendClicked);
                    return;
                case ImageButton imageButton:
                    Add("button", Disabled(imageButton, FileOf(imageButton.Source)), tap: imageButton.SendClicked);
                    return;
                case Entry entry:
                    // A tap on an entry here raises Completed, which on a device comes from the
                    // keyboard's action key while a tap only focuses the field; typing replaces
                    // the whole Text at once.
                    Add("entry", Field(entry.Placeholder, entry.Text) + (entry.IsPassword ? " (clave)" : string.Empty), tap: entry.SendCompleted, type: t => entry.Text = t);
                    return;
                case Editor editor:
                    Add("entry", Field(editor.Placeholder, editor.Text), tap: editor.SendCompleted, type: t => editor.Text = t);
                    return;
                case SearchBar searchBar:
                    // A tap on the search bar runs its search as if the search key had been
                    // pressed, where on a device a tap only focuses it.
                    Add("search", Field(searchBar.Placeholder, searchBar.Text), tap: searchBar.OnSearchButtonPressed, type: t => searchBar.Text = t);
                    return;
                case Switch toggle:
                    Add("switch", toggle.IsToggled ? "sí" : "no", toggle: () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    Add("switch", check.IsChecked ? "sí" : "no", toggle: () => check.IsChecked = !check.IsChecked);
                    return;
                case Picker picker:
                    var options = string.Join(", ", picker.Items.Select((item, i) => i + " " + item));
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : string.Empty;
                    Add("picker", Field(picker.Title, selected) + " (" + options + ")", pick: i => picker.SelectedIndex = i);
                    return;
                case DatePicker datePicker:
                    Add("date", datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                        type: t => datePicker.Date = DateTime.Parse(t, CultureInfo.InvariantCulture));
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Add("busy", "...");
                    return;
                case WebView web:
                    var url = (web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html;
                    Add("web", url);
                    return;
                case ListView list:
                    WalkList(list);
                    return;
                case TableView table:
                    WalkTable(table);
                    return;
                case ItemsView items:
                    WalkItems(items);
                    return;
            }
            WalkChildren(element, inItem);
        }

        private void WalkChildren(Element element, bool inItem)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, inItem);
        }

        /// <summary>The buttons, entries, switches and pickers inside a list item (its labels are the item's text).</summary>
        private void WalkItemContent(View view)
        {
            if (view is Layout)
                WalkChildren(view, true);
            else
                Walk(view, true);
        }

        private void WalkList(ListView list)
        {
            if (list.HeaderElement != null)
                Walk(list.HeaderElement, false);
            ITemplatedItemsList<Cell> cells = list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    var header = group.HeaderContent as TextCell;
                    if (header != null && !string.IsNullOrEmpty(header.Text))
                        Add("group", header.Text);
                    for (int i = 0; i < group.Count; i++)
                    {
                        int groupIndex = g, index = i;
                        var cell = group[i];
                        AddCell(cell, () => list.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    int index = i;
                    var cell = cells[i];
                    AddCell(cell, () => list.NotifyRowTapped(index, cell));
                }
            }
            if (list.FooterElement != null)
                Walk(list.FooterElement, false);
        }

        private void WalkTable(TableView table)
        {
            if (table.Root == null)
                return;
            foreach (var section in table.Root)
            {
                if (!string.IsNullOrEmpty(section.Title))
                    Add("group", section.Title);
                foreach (var cell in section)
                {
                    var tapped = cell;
                    AddCell(cell, () => CellOnTapped.Invoke(tapped, null));
                }
            }
        }

        private void AddCell(Cell cell, Action tap)
        {
            switch (cell)
            {
                case TextCell textCell:
                    Add("item", string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t))), tap: tap);
                    break;
                case SwitchCell switchCell:
                    Add("switch", Field(switchCell.Text, switchCell.On ? "sí" : "no"), toggle: () => switchCell.On = !switchCell.On);
                    break;
                case EntryCell entryCell:
                    // An EntryCell is given no tap here, so its Completed event is never raised.
                    Add("entry", Field(entryCell.Label ?? entryCell.Placeholder, entryCell.Text), type: t => entryCell.Text = t);
                    break;
                case ViewCell viewCell:
                    if (viewCell.View == null || !viewCell.View.IsVisible)
                        break;
                    Add("item", string.Join(" | ", Texts(viewCell.View)), tap: tap);
                    nested++;
                    WalkItemContent(viewCell.View);
                    nested--;
                    break;
            }
            if (cell.HasContextActions)
            {
                nested++;
                foreach (var action in cell.ContextActions)
                {
                    var menuItem = action;
                    Add("action", menuItem.Text, tap: () => ((IMenuItemController)menuItem).Activate());
                }
                nested--;
            }
        }

        private void WalkItems(ItemsView items)
        {
            var source = items.ItemsSource;
            var list = source == null ? new List<object>() : source.Cast<object>().ToList();
            if (list.Count == 0)
            {
                if (items.EmptyView is View emptyView)
                    Walk(emptyView, false);
                else if (items.EmptyView != null)
                    Add("label", items.EmptyView.ToString());
                return;
            }
            var grouped = items is GroupableItemsView groupable && groupable.IsGrouped;
            foreach (var item in list)
            {
                if (grouped)
                {
                    Add("group", string.Join(" | ", Texts(ItemView(items, item, ((GroupableItemsView)items).GroupHeaderTemplate)) ?? new List<string> { item.ToString() }));
                    foreach (var child in ((IEnumerable)item).Cast<object>())
                        AddItem(items, child);
                }
                else
                {
                    AddItem(items, item);
                }
            }
        }

        private void AddItem(ItemsView items, object item)
        {
            var view = ItemView(items, item, items.ItemTemplate);
            Action tap = null;
            if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
            {
                if (selectable.SelectionMode == SelectionMode.Single)
                    tap = () => selectable.SelectedItem = item;
                else
                    tap = () => selectable.SelectedItems.Add(item);
            }
            // Every item of a CarouselView is listed, the current one marked with "* ", where a
            // device shows one item at a time.
            var current = items is CarouselView carousel && carousel.CurrentItem == item ? "* " : string.Empty;
            Add("item", current + (view != null ? string.Join(" | ", Texts(view)) : item?.ToString()), tap: tap);
            if (view != null)
            {
                nested++;
                WalkItemContent(view);
                nested--;
            }
        }

        /// <summary>The item's view from the template, made once per item, as the renderer would.</summary>
        private View ItemView(ItemsView items, object item, DataTemplate template)
        {
            if (template == null || item == null)
                return null;
            var views = itemViews.GetOrCreateValue(items);
            View view;
            if (views.TryGetValue(item, out view))
                return view;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, items);
            var content = template.CreateContent();
            view = content as View ?? (content as ViewCell)?.View;
            if (view != null)
            {
                view.BindingContext = item;
                view.Parent = items;
            }
            // Each item's view is built once and kept as long as the ItemsView lives, even after
            // the item leaves ItemsSource, whereas Xamarin.Forms' Android renderer recycles item
            // views and rebinds them.
            views[item] = view;
            return view;
        }

        #endregion

        #region Helpers

        /// <summary>The texts of the visible labels and text cells inside an element.</summary>
        private static List<string> Texts(Element element)
        {
            var texts = new List<string>();
            if (element == null)
                return null;
            CollectTexts(element, texts);
            return texts;
        }

        private static void CollectTexts(Element element, List<string> texts)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is Label label)
            {
                if (!string.IsNullOrEmpty(LabelText(label)))
                    texts.Add(OneLine(LabelText(label)));
                return;
            }
            if (element is Button || element is Entry || element is Editor || element is Picker || element is ItemsView || element is ListView)
                return;
            foreach (var child in ((IElementController)element).LogicalChildren)
                CollectTexts(child, texts);
        }

        private static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.Text;
        }

        private static string Field(string name, string value)
        {
            return (string.IsNullOrEmpty(name) ? string.Empty : name + ": ") + "\"" + value + "\"";
        }

        private static string Disabled(VisualElement element, string text)
        {
            return element.IsEnabled ? text : text + " (inactivo)";
        }

        private static string FileOf(ImageSource source)
        {
            if (source is FileImageSource file)
                return file.File;
            if (source is UriImageSource uri)
                return uri.Uri?.ToString();
            return source?.ToString();
        }

        private static string OneLine(string value)
        {
            return (value ?? string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private void Add(string kind, string value, Action tap = null, Action<string> type = null, Action<int> pick = null, Action toggle = null)
        {
            pending.Add(new ScreenElement { Kind = kind, Text = value, Tap = tap, Type = type, Pick = pick, Toggle = toggle });
            text.Append(string.Format(CultureInfo.InvariantCulture, "{0,3}. ", pending.Count))
                .Append(new string(' ', 2 * nested))
                .Append('[').Append(kind).Append("] ").AppendLine(OneLine(value));
        }

        #endregion
    }
}
