// Stand-in for the phone's screen: what a user sees, as text, and the user's input (tap, type, pick, drag, back); nothing is drawn, and only a drag lays the page out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace StandIn
{
    public static class Screen
    {
        /// <summary>The screen as text: the page on top, its tabs, every visible element, alerts, toasts and opened addresses.</summary>
        public static string Render()
        {
            var text = new StringBuilder();
            Phone.Read(() =>
            {
                var pages = Phone.VisiblePages();
                if (pages.Count == 0)
                    return 0;
                var top = pages[pages.Count - 1];
                text.AppendLine($"== {top.GetType().Name}{(string.IsNullOrEmpty(top.Title) ? "" : ": " + top.Title)} ==");
                foreach (var line in Lines(top))
                    text.AppendLine(line);
                foreach (var item in top.ToolbarItems)
                    text.AppendLine($"[toolbar: {item.Text}]");
                foreach (var tabs in pages.OfType<TabbedPage>())
                    text.AppendLine("tabs: " + string.Join(" | ", Tabs(tabs).Select(t => t.selected ? $"*{t.name}*" : t.name)));
                return 0;
            });
            var alert = Phone.Alert;
            if (alert != null)
                text.AppendLine($"!! {alert.Title} {alert.Message} {string.Join(" ", alert.Buttons.Select(b => $"[{b}]"))}".Replace("  ", " "));
            foreach (var toast in Phone.TakeToasts())
                text.AppendLine($"(toast) {toast}");
            foreach (var address in Phone.TakeOpened())
                text.AppendLine($"(opened) {address}");
            return text.ToString();
        }

        /// <summary>Taps what shows the text or has the x:Name: an alert button, a tab, a toolbar item, a button, a tapped view, a list row, a link.</summary>
        public static void Tap(string target)
        {
            if (Phone.Alert != null)
            {
                Phone.Answer(target);
                return;
            }
            var tap = Phone.Read(() => FindTap(target)) ?? throw new ArgumentException($"Nothing on the screen to tap as '{target}'.");
            Phone.Run(tap);
        }

        /// <summary>Types the text into the entry or editor with the x:Name (name#2: the second of that name), or "#n" (the n-th unnamed one, as the screen numbers it); an entry then gets Completed.</summary>
        public static void Type(string name, string text)
        {
            var view = Phone.Read(() => Find(Visible().Where(v => v is Entry || v is Editor).Cast<InputView>(), name)) ?? throw new ArgumentException($"No entry '{name}' on the screen.");
            Phone.Run(() =>
            {
                // Text is set in one step, so the view sees a single change carrying the whole
                // text rather than one per keystroke as typing on a device gives, and an entry is
                // then sent Completed as if the return key had been pressed.
                view.Text = text;
                (view as Entry)?.SendCompleted();
            });
        }

        /// <summary>Selects the item at index in the picker with the x:Name, or "#n" (the n-th unnamed one, as the screen numbers it).</summary>
        public static void Pick(string name, int index)
        {
            var picker = Phone.Read(() => Find(Visible().OfType<Picker>(), name)) ?? throw new ArgumentException($"No picker '{name}' on the screen.");
            Phone.Run(() => picker.SelectedIndex = index);
        }

        static T Find<T>(IEnumerable<T> views, string name) where T : View
        {
            var all = views.ToList();
            var parts = name.Split('#');
            var named = all.Where(v => (v.StyleId ?? "") == parts[0]).ToList();
            if (parts.Length == 1)
                return named.LastOrDefault();
            return int.TryParse(parts[1], out var n) && n >= 1 && n <= named.Count ? named[n - 1] : null;
        }

        /// <summary>Taps the hamburger: the master (menu) page of the master/detail page on the screen slides in.</summary>
        public static void Menu()
        {
            var flyout = Phone.Read(() => Phone.VisiblePages().OfType<FlyoutPage>().LastOrDefault()) ?? throw new ArgumentException("No menu on the screen.");
            Phone.Run(() => flyout.IsPresented = true);
        }

        /// <summary>Pulls the list with the x:Name down to refresh it, as a finger would: not when it takes no touches or has pull-to-refresh off.</summary>
        public static void Refresh(string name)
        {
            var list = Phone.Read(() => Visible().OfType<ListView>().LastOrDefault(v => v.StyleId == name && v.IsPullToRefreshEnabled && !v.InputTransparent)) ?? throw new ArgumentException($"No list '{name}' on the screen to pull.");
            Phone.Run(() => ((IListViewController)list).SendRefreshing());
        }

        /// <summary>Drags what shows the text or has the x:Name dy units down (up if negative): the pan gesture's start, move and end, on the laid-out page.</summary>
        public static void Drag(string target, double dy)
        {
            Phone.Run(() =>
            {
                var top = Phone.VisiblePages().Last();
                foreach (var element in WebViews.Descendants(top).OfType<VisualElement>())
                    ((IVisualElementController)element).IsPlatformEnabled = true;
                top.Layout(new Rectangle(0, 0, Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height));
                foreach (var layout in WebViews.Descendants(top).OfType<Layout>())
                    layout.ForceLayout();
                var view = Visible().OfType<View>().LastOrDefault(v => v.StyleId == target || Text(v) == target) ?? throw new ArgumentException($"Nothing on the screen to drag as '{target}'.");
                for (; view != null; view = view.Parent as View)
                    if (view.GestureRecognizers.OfType<PanGestureRecognizer>().FirstOrDefault() is IPanGestureController pan)
                    {
                        // The drag is one gesture with id 1: a start, a single update carrying all
                        // of dy and no sideways part, and a completion, where a finger on a device
                        // sends a stream of small updates.
                        pan.SendPanStarted(view, 1);
                        pan.SendPan(view, 0, dy, 1);
                        pan.SendPanCompleted(view, 1);
                        return;
                    }
                throw new ArgumentException($"'{target}' can't be dragged.");
            });
        }

        public static void Back() => Phone.Run(() => Phone.Activity.OnBackPressed());

        /// <summary>The tab bar's items as the renderer made them: the icon's name (the title without one), selected or not.</summary>
        static IEnumerable<(string name, bool selected, Android.Views.View view, int index)> Tabs(TabbedPage tabs)
        {
            var current = tabs.Children.IndexOf(tabs.CurrentPage);
            var menu = (Android.Views.ViewGroup)((TabbedPageRenderer)Phone.RendererOf(tabs)).BottomNavigationView.GetChildAt(0);
            for (int i = 0; i < menu.ChildCount; i++)
            {
                var icon = (ImageView)((Android.Views.ViewGroup)menu.GetChildAt(i)).GetChildAt(0);
                yield return (icon.Drawable?.Name ?? tabs.Children[i].Title, i == current, icon, i);
            }
        }

        static Action FindTap(string target)
        {
            var pages = Phone.VisiblePages();
            foreach (var tabs in pages.OfType<TabbedPage>())
                foreach (var tab in Tabs(tabs))
                    if (tab.name == target || tabs.Children[tab.index].Title == target)
                    {
                        if (tab.view.HasClickListener)
                            return () => tab.view.PerformClick();
                        return () => tabs.CurrentPage = tabs.Children[tab.index];
                    }
            var top = pages.LastOrDefault();
            var toolbarItem = top?.ToolbarItems.FirstOrDefault(t => t.Text == target);
            if (toolbarItem != null)
                return () => ((IMenuItemController)toolbarItem).Activate();

            foreach (var element in Visible().Reverse())
            {
                switch (element)
                {
                    case Button button when button.IsEnabled && (button.Text == target || button.StyleId == target || string.IsNullOrEmpty(button.Text) && FileName(button.ImageSource) == target):
                        return () => ((IButtonController)button).SendClicked();
                    case ImageButton imageButton when imageButton.IsEnabled && (imageButton.StyleId == target || FileName(imageButton.Source) == target):
                        return () => ((IButtonController)imageButton).SendClicked();
                    case ListView list:
                        var cells = Rows(list).ToList();
                        for (int i = 0; i < cells.Count; i++)
                            if (CellTexts(cells[i]).Contains(target) || string.Join(" | ", CellTexts(cells[i])) == target)
                            {
                                int row = i;
                                return () => list.NotifyRowTapped(row, cells[row]);
                            }
                        break;
                    case WebView web:
                        var link = Links(web).FirstOrDefault(l => l.text == target || l.href == target);
                        if (link.href != null)
                            return () => WebViews.Navigate(web, link.href);
                        break;
                    case View view when view.StyleId == target || Text(view) == target:
                        for (Element e = view; e is View v; e = e.Parent)
                        {
                            var gesture = v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                            if (gesture != null)
                                return () => gesture.SendTapped(v);
                            // a layout that lets touches through hands them to the button beneath it
                            if (v.InputTransparent && v.Parent is Layout<View> layout && layout.Children.TakeWhile(c => c != v).OfType<Button>().LastOrDefault() is Button under && under.IsEnabled)
                                return () => ((IButtonController)under).SendClicked();
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>Visible elements of the page on top, in the order of the tree.</summary>
        static IEnumerable<Element> Visible()
        {
            var top = Phone.VisiblePages().LastOrDefault();
            return top == null ? Enumerable.Empty<Element>() : Walk(top);
        }

        static IEnumerable<Element> Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            if (element is ListView || element is Page && !(element is ContentPage))
                yield break;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var e in Walk(child))
                    yield return e;
        }

        static IEnumerable<string> Lines(Page page)
        {
            int inputs = 0, pickers = 0;
            foreach (var element in Walk(page))
            {
                switch (element)
                {
                    case Label label when !string.IsNullOrWhiteSpace(Text(label)):
                        yield return Text(label);
                        break;
                    case Button button when !string.IsNullOrEmpty(button.Text):
                        yield return $"[{button.Text}]";
                        break;
                    case Button button when button.ImageSource != null:
                        yield return $"[{FileName(button.ImageSource)}]";
                        break;
                    case ImageButton imageButton:
                        yield return $"[{FileName(imageButton.Source)}]";
                        break;
                    case Entry entry:
                        yield return $"{InputName(entry, ref inputs)}: {(string.IsNullOrEmpty(entry.Text) ? $"({entry.Placeholder})" : entry.IsPassword ? new string('•', entry.Text.Length) : entry.Text)}";
                        break;
                    case Editor editor:
                        yield return $"{InputName(editor, ref inputs)}: {(string.IsNullOrEmpty(editor.Text) ? $"({editor.Placeholder})" : editor.Text)}";
                        break;
                    case Image image when image.Source != null:
                        yield return $"({FileName(image.Source)})";
                        break;
                    case Picker picker:
                        yield return $"{InputName(picker, ref pickers)}: " + string.Join(" | ", picker.Items.Select((item, i) => i == picker.SelectedIndex ? $"*{item}*" : item));
                        break;
                    case ActivityIndicator indicator when indicator.IsRunning:
                        yield return "(loading)";
                        break;
                    case WebView web:
                        yield return $"(web) {WebText(web)}";
                        break;
                    case ListView list:
                        foreach (var cell in Rows(list))
                            yield return "- " + string.Join(" | ", CellTexts(cell));
                        break;
                }
            }
        }

        /// <summary>An input's x:Name, or "#n" for the n-th one without a name.</summary>
        static string InputName(View view, ref int unnamed) => string.IsNullOrEmpty(view.StyleId) ? "#" + ++unnamed : view.StyleId;

        static IEnumerable<Cell> Rows(ListView list)
        {
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < rows.Count; i++)
                yield return rows[i];
        }

        static List<string> CellTexts(Cell cell) => Walk(((ViewCell)cell).View).OfType<View>().Select(Text).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();

        static string Text(View view)
        {
            switch (view)
            {
                case Label label: return label.Text?.Replace("\r\n", " ").Replace("\n", " ").Trim();
                case Button button: return button.Text;
                default: return null;
            }
        }

        static string FileName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case null: return null;
                default: return "picture";
            }
        }

        static string WebText(WebView web)
        {
            switch (web.Source)
            {
                case UrlWebViewSource url: return url.Url;
                case HtmlWebViewSource html:
                    var plain = Regex.Replace(Regex.Replace(html.Html ?? "", "<[^>]*>", " "), @"\s+", " ").Trim();
                    var links = Links(web).Select(l => $"[{l.text}]");
                    return string.Join(" ", new[] { plain.Length > 200 ? plain.Substring(0, 200) + "…" : plain }.Concat(links)).Trim();
                default: return "";
            }
        }

        static IEnumerable<(string text, string href)> Links(WebView web)
        {
            if (!(web.Source is HtmlWebViewSource html) || html.Html == null)
                yield break;
            foreach (Match m in Regex.Matches(html.Html, "<a[^>]*href=[\"']([^\"']+)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                yield return (Regex.Replace(m.Groups[2].Value, "<[^>]*>", "").Trim(), m.Groups[1].Value);
        }
    }

    /// <summary>The phone's web views: a new source loads (Navigating for an address, then Navigated); a tapped link navigates.</summary>
    static class WebViews
    {
        static readonly ConditionalWeakTable<WebView, WebViewSource> loaded = new ConditionalWeakTable<WebView, WebViewSource>();

        internal static void Load(Page page)
        {
            foreach (var web in Descendants(page).OfType<WebView>().ToList())
            {
                if (web.Source == null || loaded.TryGetValue(web, out var source) && source == web.Source)
                    continue;
                loaded.AddOrUpdate(web, web.Source);
                if (web.Source is UrlWebViewSource url)
                    Navigate(web, url.Url, false);
                else
                    web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, (web.Source as HtmlWebViewSource)?.BaseUrl ?? "about:blank", WebNavigationResult.Success));
            }
        }

        internal static void Navigate(WebView web, string url, bool follow = true)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            web.SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            if (follow)
            {
                web.Source = new UrlWebViewSource { Url = url };
                loaded.AddOrUpdate(web, web.Source);
            }
            // Navigated always reports success here and no page is fetched, whereas a real web
            // view reports a failed result when a load does not succeed.
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
        }

        internal static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var e in Descendants(child))
                    yield return e;
        }
    }

    /// <summary>The phone's scroll views: a requested scroll goes at once to the asked position (nothing is laid out), reporting Scrolled and its end before the request returns.</summary>
    static class ScrollViews
    {
        static readonly ConditionalWeakTable<ScrollView, object> attached = new ConditionalWeakTable<ScrollView, object>();

        internal static void Attach(Page page)
        {
            foreach (var scroll in WebViews.Descendants(page).OfType<ScrollView>())
                if (!attached.TryGetValue(scroll, out _))
                {
                    attached.Add(scroll, null);
                    ((IScrollViewController)scroll).ScrollToRequested += (sender, e) =>
                    {
                        var controller = (IScrollViewController)scroll;
                        // The request's ShouldAnimate flag is never read, so even an animated
                        // ScrollToAsync lands at once, where the platform scroll view animates to
                        // the position before it finishes.
                        var position = e.Mode == ScrollToMode.Element ? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY);
                        controller.SetScrolledPosition(position.X, position.Y);
                        controller.SendScrollFinished();
                    };
                }
        }
    }
}
