// Stand-in for the phone's renderers, as far as the user sees and touches them: the page on top
// written as numbered lines of what is visible, each line knowing what a tap, typed text or a
// picked item does to its element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>One numbered line of the screen.</summary>
    public sealed class ScreenLine
    {
        public int Number { get; internal set; }
        public string Text { get; internal set; }
        /// <summary>The element the line shows (a Cell for a list item, a Page for a tab).</summary>
        public object Element { get; internal set; }
        public bool Enabled { get; internal set; } = true;
        internal Action Tap;
        internal Action<string> Type;
        internal Action<int> Pick;
        public bool CanTap => Tap != null;
        public bool CanType => Type != null;
        public bool CanPick => Pick != null;
        public override string ToString() => $"{Number,2}. {Text}";
    }

    internal sealed class Screen
    {
        // Cells once sent ItemAppearing, so that a list item "appears" once, as when scrolled to.
        private static readonly ConditionalWeakTable<Cell, object> appeared = new ConditionalWeakTable<Cell, object>();
        // Views made from an ItemsView's template, per item, so that they keep their state.
        private static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews =
            new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        public List<ScreenLine> Lines { get; } = new List<ScreenLine>();
        public List<string> Text { get; } = new List<string>();

        public static Screen Build(Application app)
        {
            var screen = new Screen();
            var pages = Platform.VisiblePages();
            if (pages.Count == 0)
            {
                screen.Text.Add("--- (no page) ---");
                return screen;
            }
            bool modal = app.NavigationProxy.ModalStack.Count > 0;
            screen.Text.Add($"--- {pages[pages.Count - 1].GetType().Name}{(modal ? " (modal)" : "")} ---");
            screen.WalkPage(pages[0]);
            foreach (var line in screen.Lines)
                screen.Text.Add(line.ToString());
            return screen;
        }

        private ScreenLine Add(string text, object element, Action tap = null, bool enabled = true)
        {
            var line = new ScreenLine { Number = Lines.Count + 1, Text = text, Element = element, Enabled = enabled };
            if (!enabled)
            {
                line.Text += " (disabled)";
                // A disabled line still takes a tap and only prints a note, where on a device a
                // disabled control simply ignores the touch.
                tap = () => Platform.Print("[disabled]");
            }
            line.Tap = tap;
            Lines.Add(line);
            return line;
        }

        /// <summary>
        /// Writes a page. <paramref name="navigationBar"/>: the page sits in a NavigationPage whose
        /// bar is shown for it, the only place a phone shows a page's title.
        /// </summary>
        private void WalkPage(Page page, bool navigationBar = false)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    if (navigation.CurrentPage != null)
                        WalkPage(navigation.CurrentPage, NavigationPage.GetHasNavigationBar(navigation.CurrentPage));
                    return;
                case TabbedPage tabbed:
                    if (navigationBar)
                        AddTitle(tabbed);
                    foreach (var tab in tabbed.Children.ToList())
                    {
                        var current = tab == tabbed.CurrentPage;
                        Add($"[tab{(current ? "*" : "")}] {OneLine(tab.Title)}", tab, () => tabbed.CurrentPage = tab);
                    }
                    if (tabbed.CurrentPage != null)
                        WalkPage(tabbed.CurrentPage);
                    return;
            }
            var inner = Platform.InnerPage(page);
            if (inner != null)
            {
                WalkPage(inner, navigationBar);
                return;
            }
            if (navigationBar)
                AddTitle(page);
            WalkChildren(page, false);
        }

        private void AddTitle(Page page)
        {
            if (!string.IsNullOrWhiteSpace(page.Title))
                Add("# " + OneLine(page.Title), page);
        }

        private void WalkChildren(Element element, bool folded)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, folded);
        }

        /// <summary>
        /// Writes the element's lines. <paramref name="folded"/>: plain text and images were already
        /// written into the line of a tappable parent, so only what can be touched gets its own line.
        /// </summary>
        private void Walk(Element element, bool folded)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var enabled = !(element is VisualElement v) || v.IsEnabled;
            switch (element)
            {
                case Label label:
                    var labelTap = TapOf(label);
                    if (labelTap != null)
                        Add("[tap] " + LabelText(label), label, labelTap, enabled);
                    else if (!folded && LabelText(label).Length > 0)
                        Add(LabelText(label), label);
                    AddSpanLinks(label);
                    return;
                case Entry entry:
                    AddInput("entry", entry, entry.Placeholder, entry.IsPassword ? Mask(entry.Text) : entry.Text, enabled,
                        () => entry.SendCompleted());
                    return;
                case Editor editor:
                    AddInput("editor", editor, editor.Placeholder, editor.Text, enabled, () => editor.SendCompleted());
                    return;
                case SearchBar search:
                    AddInput("search", search, search.Placeholder, search.Text, enabled, () => search.OnSearchButtonPressed());
                    return;
                case Button button:
                    Add("[button] " + OneLine(button.Text), button, () => button.SendClicked(), enabled);
                    return;
                case ImageButton imageButton:
                    Add($"[button] [{ImageName(imageButton.Source)}]", imageButton, () => imageButton.SendClicked(), enabled);
                    return;
                case Switch toggle:
                    Add("[switch] " + (toggle.IsToggled ? "on" : "off"), toggle, () => toggle.IsToggled = !toggle.IsToggled, enabled);
                    return;
                case Picker picker:
                    AddPicker(picker, enabled);
                    return;
                case BELNEREN.Patient.CustomRenderers.WebViewEx web:
                    Add(WebViewText(web.Uri), web);
                    return;
                case ListView list:
                    WalkList(list, enabled);
                    return;
                case ItemsView items:
                    WalkItems(items, enabled);
                    return;
                case Xamarin.Forms.Maps.Map map:
                    // The map renderer draws the pins (a CustomMap's own list) and the routes.
                    var pins = map is BELNEREN.Patient.CustomRenderers.CustomMap custom ? custom.CustomPins.Count : map.Pins.Count;
                    var routes = map.MapElements.OfType<Xamarin.Forms.Maps.Polyline>().Select(route => $", route of {route.Geopath.Count} points");
                    Add($"[map] {pins} pins{string.Concat(routes)}", map);
                    return;
            }
            var tap = TapOf(element);
            if (tap != null)
            {
                var text = Fold(element);
                Add(element is Image ? text : "[tap] " + text, element, tap, enabled);
                WalkChildren(element, true);
                return;
            }
            if (element is Image)
                return;
            WalkChildren(element, folded);
        }

        /// <summary>What a WebViewEx shows: its local file (a PDF) by name, size and first line, else its address.</summary>
        private static string WebViewText(string path)
        {
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                return "[web] " + OneLine(path);
            return $"[pdf] {System.IO.Path.GetFileName(path)}, {new System.IO.FileInfo(path).Length} B, {OneLine(System.IO.File.ReadLines(path).FirstOrDefault())}";
        }

        private void AddInput(string kind, InputView input, string placeholder, string text, bool enabled, Action completed)
        {
            var line = Add($"[{kind}] {OneLine(placeholder)}: {OneLine(text)}", input, null, enabled);
            if (!enabled)
                return;
            // The typed text arrives in one assignment, so TextChanged fires once with the whole
            // text instead of once per keystroke as on a device. The completed action then always
            // runs, whereas on a device Completed or a search comes only from a separate user
            // action, such as the return or search key or, for an Editor, leaving it.
            line.Type = typed =>
            {
                var controller = (IElementController)input;
                controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                input.Text = typed;
                completed();
                controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            };
        }

        private void AddPicker(Picker picker, bool enabled)
        {
            var items = picker.ItemsSource != null
                ? picker.ItemsSource.Cast<object>().Select(item => picker.ItemDisplayBinding == null ? item?.ToString() : DisplayOf(picker, item)).ToList()
                : picker.Items.ToList();
            var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "";
            var choices = string.Join(", ", items.Select((item, i) => $"{i}={OneLine(item)}"));
            var line = Add($"[picker] {OneLine(picker.Title)}: {OneLine(selected)} ({choices})", picker, null, enabled);
            if (enabled)
                line.Pick = index => picker.SelectedIndex = index;
        }

        private static string DisplayOf(Picker picker, object item)
        {
            // ItemDisplayBinding is a binding path on the item: resolve it through a throwaway label.
            var probe = new Label { BindingContext = item };
            // A binding applies to one target only, so each probe gets a copy.
            var binding = (Binding)picker.ItemDisplayBinding;
            probe.SetBinding(Label.TextProperty, new Binding(binding.Path, BindingMode.OneWay, binding.Converter, binding.ConverterParameter, binding.StringFormat));
            return probe.Text;
        }

        private void WalkList(ListView list, bool enabled)
        {
            if (list.Header is View header)
                Walk(header, false);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                var index = i;
                // Every cell of the list is sent ItemAppearing on the first build, however long
                // the list is, and ItemDisappearing is never sent. A device sends these only as
                // cells scroll into and out of view.
                if (!appeared.TryGetValue(cell, out _))
                {
                    appeared.Add(cell, null);
                    list.SendCellAppearing(cell);
                }
                var tap = (Action)(() => list.NotifyRowTapped(index, cell));
                switch (cell)
                {
                    case ViewCell viewCell when viewCell.View != null:
                        if (!viewCell.View.IsVisible)
                            continue;
                        Add("[item] " + Fold(viewCell.View), cell, tap, enabled && cell.IsEnabled);
                        Walk(viewCell.View, true);
                        break;
                    case TextCell textCell:
                        var text = string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : textCell.Text + " | " + textCell.Detail;
                        Add("[item] " + OneLine(text), cell, tap, enabled && cell.IsEnabled);
                        break;
                    default:
                        Add("[item] " + OneLine(cell.BindingContext?.ToString()), cell, tap, enabled && cell.IsEnabled);
                        break;
                }
            }
            if (list.Footer is View footer)
                Walk(footer, false);
        }

        private void WalkItems(ItemsView items, bool enabled)
        {
            if (items.ItemsSource == null)
                return;
            var views = itemViews.GetOrCreateValue(items);
            foreach (var item in items.ItemsSource.Cast<object>().ToList())
            {
                if (item == null)
                    continue;
                if (!views.TryGetValue(item, out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item.ToString() };
                    view.BindingContext = item;
                    items.AddLogicalChild(view);
                    views[item] = view;
                }
                if (!view.IsVisible)
                    continue;
                Action tap = null;
                if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                    tap = () => selectable.SelectedItem = item;
                Add("[item] " + Fold(view), view, tap, enabled);
                Walk(view, true);
            }
        }

        /// <summary>What tapping the element does: its tap gestures, or its Command; null when nothing.</summary>
        private static Action TapOf(Element element)
        {
            if (element is View view)
            {
                var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps.Count > 0)
                    return () => taps.ForEach(tap => tap.SendTapped(view));
            }
            var commandProperty = element.GetType().GetProperty("Command");
            if (commandProperty != null && typeof(ICommand).IsAssignableFrom(commandProperty.PropertyType)
                && commandProperty.GetValue(element) is ICommand command)
            {
                var parameter = element.GetType().GetProperty("CommandParameter")?.GetValue(element);
                return () =>
                {
                    if (command.CanExecute(parameter))
                        command.Execute(parameter);
                };
            }
            return null;
        }

        private void AddSpanLinks(Label label)
        {
            if (label.FormattedText == null)
                return;
            foreach (var span in label.FormattedText.Spans)
            {
                var taps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps.Count > 0)
                    Add("[tap] " + OneLine(span.Text), span, () => taps.ForEach(tap => tap.SendTapped(label)), label.IsEnabled);
            }
        }

        /// <summary>The visible text inside an element (images by name when there is no text), up to what has its own line.</summary>
        private static string Fold(Element element)
        {
            var texts = new List<string>();
            var images = new List<string>();
            Collect(element, texts, images, true);
            var parts = texts.Count > 0 ? texts : images.Select(name => $"[{name}]").ToList();
            return string.Join(" | ", parts);
        }

        private static void Collect(Element element, List<string> texts, List<string> images, bool top)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    if (top || TapOf(label) == null)
                    {
                        var text = LabelText(label);
                        if (text.Length > 0)
                            texts.Add(text);
                    }
                    return;
                case Image image:
                    if (top || TapOf(image) == null)
                        images.Add(ImageName(image.Source));
                    return;
                case InputView _:
                case Button _:
                case ImageButton _:
                case Switch _:
                case Picker _:
                case ListView _:
                case ItemsView _:
                    return;
            }
            if (!top && TapOf(element) != null)
                return;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Collect(child, texts, images, false);
        }

        private static string LabelText(Label label)
        {
            var text = label.FormattedText != null
                ? string.Concat(label.FormattedText.Spans.Select(span => span.Text))
                : label.Text;
            return OneLine(text);
        }

        /// <summary>An image by its name: "resource://NorneTra.Resources.menu.svg" and "menu.png" are "menu".</summary>
        internal static string ImageName(ImageSource source)
        {
            string name;
            switch (source)
            {
                case FileImageSource file: name = file.File; break;
                case UriImageSource uri: name = uri.Uri?.OriginalString; break;
                case null: return "image";
                default: name = null; break;
            }
            if (string.IsNullOrEmpty(name))
                return "image";
            var schemeEnd = name.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
                name = name.Substring(schemeEnd + 3);
            name = name.Split('?')[0].TrimEnd('/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            if (dot > 0 && name.Length - dot <= 5)
                name = name.Substring(0, dot);
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        private static string Mask(string text) => new string('*', text?.Length ?? 0);

        private static string OneLine(string text)
            => (text ?? "").Replace("\r\n", " / ").Replace('\n', ' ').Replace('\r', ' ').Trim();
    }
}
