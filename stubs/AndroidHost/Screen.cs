// The screen of the host: it prints what is on the app's screen and reads what the person does
// from standard input, a line at a time; input from a pipe works the same as typed input, and its
// end quits.
//
// A screen is printed as a block: a line "=== <title> (<page type>) ===", one line per item, each
// numbered ("  3 [button] Sign in"), and a line "---". On screen is the newest open dialog (an
// alert, action sheet, prompt or a picker's list), else the top modal page, else the main page,
// down through navigation, tabbed and flyout pages; items are texts, entries, buttons, switches,
// pickers, tappable views, tabs, the flyout menu and toolbar items; a list shows its
// pull-to-refresh ("[list]"), then each row ("[row]", the texts of its cell) followed by the
// controls in the row's cell; a map shows the region in view and the pins its renderer draws
// ("[map]", "[pin]"), a web view the page it shows ("[web]"), a signature pad whether it is signed
// ("[signature]"). The screen is printed when it has
// settled (looked the same twice, a quarter second apart) and has changed since it was last
// printed (or is another dialog or page, such as an alert that comes again), also while the host
// waits for input; the numbers act on the screen last printed. What the app hands to the system (an intent, such
// as Device.OpenUri's tel: or store address) is shown as a line "(the system opens ...)".
//
// Commands: "tap N" (press a button, toolbar item, row, tab, tappable view, switch, or a dialog's
// choice), "type N text" (fill in entry N and complete it), "pick N" (open picker N; in a dialog,
// take choice N), "refresh N" (pull list N down to refresh it), "draw N x,y x,y ..." (draw a stroke
// through these points on signature pad N), "back" (the back key: closes a dialog, else goes to the
// activity) and "quit".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using CalveTor.Nitrogen.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using Activity = Android.App.Activity;

namespace AndroidHost
{
    internal sealed class Screen
    {
        static readonly TimeSpan SettleInterval = TimeSpan.FromMilliseconds(250);
        static readonly TimeSpan SettleLimit = TimeSpan.FromSeconds(5);

        readonly TextWriter _out;
        Activity _activity;
        readonly object _gate = new object();
        readonly List<Dialog> _dialogs = new List<Dialog>();
        readonly ConditionalWeakTable<VisualElement, object> _renderers = new ConditionalWeakTable<VisualElement, object>();
        List<Item> _items = new List<Item>();
        string _printed;
        object _printedShown;

        /// <summary>The screen listens for dialogs from the start, as the app may open one while it starts.</summary>
        public Screen(TextWriter output)
        {
            _out = output;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Open(Dialog.Alert(args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Open(Dialog.ActionSheet(args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => Open(Dialog.Prompt(args)));
        }

        public int Run(Activity activity, TextReader input)
        {
            _activity = activity;
            Forms.QuitRequested += (sender, e) => Environment.Exit(0);
            Android.Content.Context.ActivityRequested += intent =>
                Say(intent?.Data == null ? $"(the system opens {intent?.Action})" : $"(the system opens {intent.Data} for {intent.Action})");
            // As Forms.Init does on Android: the renderers the assemblies export (the app's are loaded by now).
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });

            var watcher = new Thread(Watch) { IsBackground = true, Name = "screen" };
            watcher.Start();

            while (true)
            {
                Settle();
                string line = input.ReadLine();
                if (line == null)
                    return 0;
                if (!Execute(line.Trim()))
                    return 0;
                if (_activity.IsFinishing)
                {
                    Say("(the app has closed)");
                    return 0;
                }
            }
        }

        /// <summary>Carries out a command; false when the host is to end.</summary>
        bool Execute(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "back":
                        Back();
                        return true;
                    case "tap":
                    case "pick":
                    case "type":
                    case "refresh":
                    case "draw":
                        Item item = Find(words.Length > 1 ? words[1] : null);
                        if (item == null)
                            Say($"(no item {(words.Length > 1 ? words[1] : "")} on screen)");
                        else if (words[0] == "type")
                            Act(item.Type == null ? null : (Action)(() => item.Type(words.Length > 2 ? words[2] : string.Empty)), "typed into");
                        else if (words[0] == "pick")
                            Act(item.Pick ?? item.Tap, "picked");
                        else if (words[0] == "refresh")
                            Act(item.Refresh, "refreshed");
                        else if (words[0] == "draw")
                            Act(item.Draw == null ? null : (Action)(() => item.Draw(words.Length > 2 ? words[2] : string.Empty)), "drawn on");
                        else
                            Act(item.Tap, "tapped");
                        return true;
                    default:
                        Say("(commands: tap N, type N text, pick N, refresh N, draw N x,y x,y ..., back, quit)");
                        return true;
                }
            }
            catch (Exception exception)
            {
                Say("(the app failed: " + exception.Message + ")");
                Console.Error.WriteLine(exception);
                return true;
            }

            void Act(Action action, string what)
            {
                if (action == null)
                    Say($"(item {words[1]} cannot be {what})");
                else
                    action();
            }
        }

        Item Find(string number)
        {
            lock (_gate)
                return int.TryParse(number, out int n) && n >= 1 && n <= _items.Count ? _items[n - 1] : null;
        }

        void Back()
        {
            Dialog dialog = TopDialog();
            if (dialog != null)
                Close(dialog, dialog.Dismiss);
            else if (CurrentFlyout() is FlyoutPage flyout && flyout.IsPresented)
                flyout.IsPresented = false;
            else
                _activity.OnBackPressed();
        }

        static FlyoutPage CurrentFlyout()
        {
            for (Page page = TopPage(); page != null;)
            {
                switch (page)
                {
                    case FlyoutPage flyout:
                        return flyout;
                    case IPageContainer<Page> container:
                        page = container.CurrentPage;
                        break;
                    default:
                        return null;
                }
            }

            return null;
        }

        void Open(Dialog dialog)
        {
            lock (_gate)
                _dialogs.Add(dialog);
        }

        void Close(Dialog dialog, Action answer)
        {
            lock (_gate)
                _dialogs.Remove(dialog);
            answer?.Invoke();
        }

        Dialog TopDialog()
        {
            lock (_gate)
                return _dialogs.LastOrDefault();
        }

        /// <summary>Waits for the screen to settle, then prints it if it changed.</summary>
        void Settle()
        {
            DateTime limit = DateTime.UtcNow + SettleLimit;
            Rendering last = Render();
            while (DateTime.UtcNow < limit)
            {
                Thread.Sleep(SettleInterval);
                Rendering now = Render();
                bool same = now.Text == last.Text;
                last = now;
                if (same)
                    break;
            }

            Print(last);
        }

        /// <summary>Prints changes that come while the host waits for input.</summary>
        void Watch()
        {
            Rendering last = null;
            while (true)
            {
                Thread.Sleep(SettleInterval * 2);
                Rendering now = Render();
                if (last != null && now.Text == last.Text)
                    Print(now);
                last = now;
            }
        }

        /// <summary>
        /// A screen is printed when it reads otherwise, or is another dialog or page that reads
        /// the same (an alert that comes again); its items are the ones the numbers act on.
        /// </summary>
        void Print(Rendering rendering)
        {
            lock (_gate)
            {
                if (rendering.Text == _printed && rendering.Shown == _printedShown)
                    return;
                _printed = rendering.Text;
                _printedShown = rendering.Shown;
                _items = rendering.Items;
                _out.Write(rendering.Text);
            }
        }

        void Say(string text)
        {
            lock (_gate)
                _out.WriteLine(text);
        }

        static Page TopPage()
        {
            Application application = Application.Current;
            IReadOnlyList<Page> modals = application?.NavigationProxy?.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : application?.MainPage;
        }

        /// <summary>
        /// The screen as text, and its numbered items. A screen that changes while it is read (the
        /// app works on other threads) is read again.
        /// </summary>
        Rendering Render()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    var rendering = new Rendering();
                    Dialog dialog = TopDialog();
                    rendering.Shown = (object)dialog ?? TopPage();
                    if (dialog != null)
                        RenderDialog(dialog, rendering);
                    else
                        RenderPage(TopPage(), rendering);
                    rendering.Text = rendering.Builder.Append("---").AppendLine().ToString();
                    return rendering;
                }
                catch (Exception exception)
                {
                    if (attempt >= 5)
                        return new Rendering { Text = $"=== (the screen cannot be read: {exception.Message}) ===\n---\n" };
                    Thread.Sleep(50);
                }
            }
        }

        void RenderDialog(Dialog dialog, Rendering rendering)
        {
            rendering.Header($"{dialog.Kind}: {dialog.Title}");
            if (!string.IsNullOrEmpty(dialog.Message))
                rendering.Line(dialog.Message);
            if (dialog.Entry != null)
                rendering.Add("entry", Describe(dialog.Entry.Placeholder, dialog.Entry.Text, false), type: text => dialog.Entry.Text = text);
            foreach ((string label, Action answer) in dialog.Choices)
            {
                Action choose = () => Close(dialog, answer);
                rendering.Add("button", label, choose, pick: choose);
            }
        }

        void RenderPage(Page page, Rendering rendering)
        {
            if (page == null)
            {
                rendering.Header("(nothing on screen)");
                return;
            }

            var chain = new List<Page>();
            Page shown = page;
            while (shown != null && !chain.Contains(shown))
            {
                chain.Add(shown);
                switch (shown)
                {
                    case FlyoutPage flyout:
                        shown = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                        break;
                    case IPageContainer<Page> container:
                        shown = container.CurrentPage;
                        break;
                    default:
                        shown = null;
                        break;
                }
            }

            Page leaf = chain[chain.Count - 1];
            string title = chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t));
            rendering.Header($"{title ?? leaf.GetType().Name} ({leaf.GetType().Name})");

            foreach (Page container in chain)
            {
                if (container is FlyoutPage flyout && flyout.Flyout != null)
                {
                    bool open = flyout.IsPresented;
                    rendering.Add("menu", open ? "close" : "open", () => flyout.IsPresented = !open);
                }
                else if (container is TabbedPage tabbed)
                {
                    foreach (Page child in tabbed.Children)
                    {
                        Page tab = child;
                        rendering.Add("tab", (tab.Title ?? tab.GetType().Name) + (tab == tabbed.CurrentPage ? " (shown)" : ""), () => tabbed.CurrentPage = tab);
                    }
                }
            }

            if (leaf is ContentPage content)
                Walk(content.Content, rendering);
            else
                foreach (Element child in ((IElementController)leaf).LogicalChildren)
                    Walk(child, rendering);

            foreach (ToolbarItem item in chain.SelectMany(p => p.ToolbarItems).Distinct())
            {
                ToolbarItem toolbarItem = item;
                rendering.Add("toolbar", (toolbarItem.Text ?? ImageName(toolbarItem.IconImageSource)) + Disabled(toolbarItem.IsEnabled),
                    toolbarItem.IsEnabled ? () => ((IMenuItemController)toolbarItem).Activate() : (Action)null);
            }
        }

        void Walk(Element element, Rendering rendering)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;

            switch (element)
            {
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    Action tap = TapOf(label);
                    if (!string.IsNullOrWhiteSpace(text) || tap != null)
                        rendering.Add(tap == null ? "text" : "tap", text, tap);
                    return;
                case Button button:
                    rendering.Add("button", (button.Text ?? ImageName(button.ImageSource)) + Disabled(button.IsEnabled),
                        button.IsEnabled ? () => ((IButtonController)button).SendClicked() : (Action)null);
                    return;
                case ImageButton imageButton:
                    rendering.Add("button", ImageName(imageButton.Source) + Disabled(imageButton.IsEnabled),
                        imageButton.IsEnabled ? () => ((IButtonController)imageButton).SendClicked() : (Action)null);
                    return;
                case Entry entry:
                    rendering.Add(entry.IsPassword ? "password" : "entry", Describe(entry.Placeholder, entry.Text, entry.IsPassword) + Disabled(entry.IsEnabled),
                        type: text2 =>
                        {
                            entry.Text = text2;
                            ((IEntryController)entry).SendCompleted();
                        });
                    return;
                case Editor editor:
                    rendering.Add("editor", Describe(editor.Placeholder, editor.Text, false) + Disabled(editor.IsEnabled), type: text2 => editor.Text = text2);
                    return;
                case SearchBar searchBar:
                    rendering.Add("search", Describe(searchBar.Placeholder, searchBar.Text, false), type: text2 =>
                    {
                        searchBar.Text = text2;
                        ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    });
                    return;
                case Switch toggle:
                    rendering.Add("switch", toggle.IsToggled ? "on" : "off", () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox checkBox:
                    rendering.Add("checkbox", checkBox.IsChecked ? "checked" : "not checked", () => checkBox.IsChecked = !checkBox.IsChecked);
                    return;
                case Picker picker:
                    Action open = () => Open(Dialog.Choice(picker.Title, picker.Items.ToList(), index => picker.SelectedIndex = index));
                    rendering.Add("picker", $"{picker.Title}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-")}", open, pick: open);
                    return;
                case DatePicker datePicker:
                    rendering.Add("date", datePicker.Date.ToString("yyyy-MM-dd"), type: text2 => datePicker.Date = DateTime.Parse(text2));
                    return;
                case TimePicker timePicker:
                    rendering.Add("time", timePicker.Time.ToString(@"hh\:mm"), type: text2 => timePicker.Time = TimeSpan.Parse(text2));
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        rendering.Add("busy", "working...");
                    return;
                case Image image:
                    if (TapOf(image) != null)
                        rendering.Add("image", image.Source == null ? "(empty)" : ImageName(image.Source), TapOf(image));
                    return;
                case ListView list:
                    WalkList(list, rendering);
                    return;
                case Map map:
                    WalkMap(map, rendering);
                    return;
                case WebView web:
                    rendering.Add("web", WebContent(web.Source));
                    return;
                case SignaturePad pad:
                    var signature = (SignaturePadRenderer)RendererOf(pad);
                    rendering.Add("signature", signature.ToString(), draw: signature.Draw);
                    return;
                case CollectionView collection:
                    WalkCollection(collection, rendering);
                    return;
            }

            if (element is View view && TapOf(view) != null && !(element is ScrollView))
            {
                rendering.Add("tap", string.Join(" | ", Texts(view)), TapOf(view));
                return;
            }

            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, rendering);
        }

        /// <summary>
        /// A list: its pull-to-refresh (when it has one), then each row as Android shows it, the
        /// list's own cell for the item; a row is tapped as a whole, and the controls in its cell
        /// are items too. Grouped lists show each group's header first.
        /// </summary>
        void WalkList(ListView list, Rendering rendering)
        {
            Walk(list.HeaderElement, rendering);
            var controller = (IListViewController)list;
            if (list.IsPullToRefreshEnabled)
                rendering.Add("list", list.IsRefreshing ? "refreshing..." : "pull to refresh" + Disabled(controller.RefreshAllowed),
                    refresh: list.IsRefreshing || !controller.RefreshAllowed ? (Action)null : controller.SendRefreshing);

            ITemplatedItemsList<Cell> cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    rendering.Add("group", CellText(group.HeaderContent) ?? group.BindingContext?.ToString());
                    for (int r = 0; r < group.Count; r++)
                    {
                        int gi = g, ri = r;
                        Cell cell = group[r];
                        WalkCell(cell, () => list.NotifyRowTapped(gi, ri, cell), rendering);
                    }
                }
            }
            else
            {
                for (int r = 0; r < cells.Count; r++)
                {
                    int ri = r;
                    Cell cell = cells[r];
                    WalkCell(cell, () => list.NotifyRowTapped(ri, cell), rendering);
                }
            }

            Walk(list.FooterElement, rendering);
        }

        /// <summary>A list's row, then the controls of its cell (switch, entry, the buttons and the like of a view).</summary>
        void WalkCell(Cell cell, Action tap, Rendering rendering)
        {
            rendering.Add("row", CellText(cell) + Disabled(cell.IsEnabled), cell.IsEnabled ? tap : null);
            switch (cell)
            {
                case SwitchCell switchCell:
                    rendering.Add("switch", switchCell.On ? "on" : "off", () => switchCell.On = !switchCell.On);
                    break;
                case EntryCell entryCell:
                    rendering.Add("entry", Describe(entryCell.Placeholder, entryCell.Text, false), type: text =>
                    {
                        entryCell.Text = text;
                        ((IEntryCellController)entryCell).SendCompleted();
                    });
                    break;
                case ViewCell viewCell:
                    bool outer = rendering.ControlsOnly;
                    rendering.ControlsOnly = true;
                    Walk(viewCell.View, rendering);
                    rendering.ControlsOnly = outer;
                    break;
            }
        }

        /// <summary>A map as its renderer draws it: the region in view and the markers on it.</summary>
        void WalkMap(Map map, Rendering rendering)
        {
            MapSpan region = map.VisibleRegion;
            rendering.Add("map", region == null ? "(no region yet)" : $"centre {region.Center.Latitude:0.#####}, {region.Center.Longitude:0.#####}");
            foreach (Marker marker in DrawnMap(map).Markers.ToList())
                rendering.Add("pin", $"{marker.Title} at {marker.Position.Latitude:0.#####}, {marker.Position.Longitude:0.#####}");
        }

        /// <summary>The Google map that the map's renderer draws on.</summary>
        GoogleMap DrawnMap(Map map)
        {
            var ready = new MapReady();
            ((ViewRenderer<Map, MapView>)RendererOf(map)).Control.GetMapAsync(ready);
            return ready.Map;
        }

        /// <summary>
        /// The renderer of a view that the host draws (a map, a signature pad): made, as on Android,
        /// from the renderer registered for the view's type when the view is first on screen, and
        /// following it from then on.
        /// </summary>
        object RendererOf<TView>(TView view) where TView : VisualElement
        {
            lock (_gate)
            {
                if (!_renderers.TryGetValue(view, out object renderer))
                {
                    Type type = Registrar.Registered.GetHandlerTypeForObject(view);
                    var created = (VisualElementRenderer<TView>)(type.GetConstructor(new[] { typeof(Android.Content.Context) }) != null
                        ? Activator.CreateInstance(type, Android.App.Application.Context)
                        : Activator.CreateInstance(type));
                    created.SetElement(view);
                    if (view is Map map && map.VisibleRegion != null) // laid out, Android's map tells its new renderer the region it shows
                        typeof(VisualElementRenderer<TView>).GetMethod("OnElementPropertyChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(created, new object[] { view, new System.ComponentModel.PropertyChangedEventArgs(nameof(Map.VisibleRegion)) });
                    renderer = created;
                    _renderers.Add(view, renderer);
                }

                return renderer;
            }
        }

        sealed class MapReady : IOnMapReadyCallback
        {
            public GoogleMap Map;

            public void OnMapReady(GoogleMap googleMap) => Map = googleMap;
        }

        /// <summary>What a web view shows: the page at its address, or its HTML's text.</summary>
        static string WebContent(WebViewSource source)
        {
            switch (source)
            {
                case UrlWebViewSource url:
                    return "page at " + url.Url;
                case HtmlWebViewSource html:
                    string text = WebUtility.HtmlDecode(Regex.Replace(html.Html ?? string.Empty, "<[^>]*>", " "));
                    text = Regex.Replace(text, @"\s+", " ").Trim();
                    return text.Length == 0 ? "(empty page)" : text;
                default:
                    return "(empty page)";
            }
        }

        void WalkCollection(CollectionView collection, Rendering rendering)
        {
            IEnumerable source = collection.ItemsSource;
            if (source == null)
                return;
            foreach (object entry in source.Cast<object>().ToList())
            {
                object item = entry;
                string text = item?.ToString();
                DataTemplate template = Template(collection.ItemTemplate, item, collection);
                if (template?.CreateContent() is View view)
                {
                    view.BindingContext = item;
                    text = string.Join(" | ", Texts(view));
                }

                rendering.Add("row", text, collection.SelectionMode == SelectionMode.None ? (Action)null : () => collection.SelectedItem = item);
            }
        }

        /// <summary>What a list row shows: the texts of its cell.</summary>
        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    return string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : textCell.Text + " - " + textCell.Detail;
                case SwitchCell switchCell:
                    return switchCell.Text;
                case EntryCell entryCell:
                    return entryCell.Label;
                case ViewCell viewCell:
                    return string.Join(" | ", Texts(viewCell.View));
                default:
                    return cell?.BindingContext?.ToString();
            }
        }

        static DataTemplate Template(DataTemplate template, object item, BindableObject container)
        {
            return template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;
        }

        /// <summary>The texts shown inside a view, in order.</summary>
        static IEnumerable<string> Texts(Element element)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                yield break;
            switch (element)
            {
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                        yield return text;
                    yield break;
                case Button button:
                    if (!string.IsNullOrWhiteSpace(button.Text))
                        yield return button.Text;
                    yield break;
                case Entry entry:
                    yield return Describe(entry.Placeholder, entry.Text, entry.IsPassword);
                    yield break;
            }

            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                foreach (string text in Texts(child))
                    yield return text;
        }

        static Action TapOf(View view)
        {
            TapGestureRecognizer tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap == null ? null : () => tap.SendTapped(view);
        }

        static string Describe(string placeholder, string text, bool hidden)
        {
            string shown = string.IsNullOrEmpty(text) ? "" : hidden ? new string('*', text.Length) : text;
            return string.IsNullOrEmpty(placeholder) ? $"\"{shown}\"" : $"{placeholder}: \"{shown}\"";
        }

        static string Disabled(bool enabled) => enabled ? "" : " (disabled)";

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return Path.GetFileNameWithoutExtension(file.File);
                case null:
                    return "(image)";
                default:
                    return "(image)";
            }
        }

        sealed class Rendering
        {
            public readonly StringBuilder Builder = new StringBuilder();
            public readonly List<Item> Items = new List<Item>();
            public string Text;
            /// <summary>The dialog or page on screen.</summary>
            public object Shown;

            /// <summary>Set while a list cell's view is walked: its plain texts are in the row already.</summary>
            public bool ControlsOnly;

            public void Header(string title) => Builder.Append("=== ").Append(title).AppendLine(" ===");

            public void Line(string text) => Builder.Append("    ").AppendLine(text);

            public void Add(string kind, string text, Action tap = null, Action<string> type = null, Action pick = null, Action refresh = null, Action<string> draw = null)
            {
                if (ControlsOnly && kind == "text" && tap == null)
                    return;
                Items.Add(new Item { Tap = tap, Type = type, Pick = pick, Refresh = refresh, Draw = draw });
                Builder.Append($"{Items.Count,3} [{kind}] ").AppendLine((text ?? "").Replace("\r", "").Replace("\n", " / "));
            }
        }

        sealed class Item
        {
            public Action Tap;
            public Action<string> Type;
            public Action Pick;
            public Action Refresh;
            public Action<string> Draw;
        }

        /// <summary>A dialog over the app: its choices, and the answer when it is dismissed.</summary>
        sealed class Dialog
        {
            public string Kind;
            public string Title;
            public string Message;
            public PromptEntry Entry;
            public List<(string, Action)> Choices = new List<(string, Action)>();
            public Action Dismiss;

            public static Dialog Alert(AlertArguments args)
            {
                var dialog = new Dialog { Kind = "alert", Title = args.Title, Message = args.Message, Dismiss = () => args.SetResult(false) };
                if (args.Accept != null)
                    dialog.Choices.Add((args.Accept, () => args.SetResult(true)));
                if (args.Cancel != null)
                    dialog.Choices.Add((args.Cancel, () => args.SetResult(false)));
                return dialog;
            }

            public static Dialog ActionSheet(ActionSheetArguments args)
            {
                var dialog = new Dialog { Kind = "action sheet", Title = args.Title, Dismiss = () => args.SetResult(null) };
                foreach (string button in args.Buttons ?? Enumerable.Empty<string>())
                {
                    string choice = button;
                    dialog.Choices.Add((choice, () => args.SetResult(choice)));
                }

                if (args.Destruction != null)
                    dialog.Choices.Add((args.Destruction, () => args.SetResult(args.Destruction)));
                if (args.Cancel != null)
                    dialog.Choices.Add((args.Cancel, () => args.SetResult(args.Cancel)));
                return dialog;
            }

            public static Dialog Prompt(PromptArguments args)
            {
                var entry = new PromptEntry { Placeholder = args.Placeholder, Text = args.InitialValue };
                var dialog = new Dialog { Kind = "prompt", Title = args.Title, Message = args.Message, Entry = entry, Dismiss = () => args.SetResult(null) };
                dialog.Choices.Add((args.Accept ?? "OK", () => args.SetResult(entry.Text)));
                dialog.Choices.Add((args.Cancel ?? "Cancel", () => args.SetResult(null)));
                return dialog;
            }

            public static Dialog Choice(string title, List<string> options, Action<int> choose)
            {
                var dialog = new Dialog { Kind = "choose", Title = title };
                for (int i = 0; i < options.Count; i++)
                {
                    int index = i;
                    dialog.Choices.Add((options[i], () => choose(index)));
                }

                return dialog;
            }
        }

        sealed class PromptEntry
        {
            public string Placeholder;
            public string Text;
        }
    }
}
