// Stand-in for Telerik's RadPdfViewerToolbar and its items: buttons (and a page number entry) on the screen that act on the toolbar's PDF viewer.
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    /// <summary>Shows the items declared in it, in a row.</summary>
    public class RadPdfViewerToolbar : StackLayout
    {
        public static readonly BindableProperty PdfViewerProperty = BindableProperty.Create(nameof(PdfViewer), typeof(RadPdfViewer), typeof(RadPdfViewerToolbar));

        public RadPdfViewerToolbar()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public RadPdfViewer PdfViewer
        {
            get { return (RadPdfViewer)GetValue(PdfViewerProperty); }
            set { SetValue(PdfViewerProperty, value); }
        }

        internal static RadPdfViewer ViewerOf(Element item) => (item.Parent as RadPdfViewerToolbar)?.PdfViewer;
    }

    public class ZoomInToolbarItem : Button
    {
        public ZoomInToolbarItem()
        {
            Text = "Zoom in";
            Clicked += (sender, e) => RadPdfViewerToolbar.ViewerOf(this)?.Zoom(1.25);
        }
    }

    public class ZoomOutToolbarItem : Button
    {
        public ZoomOutToolbarItem()
        {
            Text = "Zoom out";
            Clicked += (sender, e) => RadPdfViewerToolbar.ViewerOf(this)?.Zoom(1 / 1.25);
        }
    }

    public class NavigateToNextPageToolbarItem : Button
    {
        public NavigateToNextPageToolbarItem()
        {
            Text = "Next page";
            Clicked += (sender, e) => { var viewer = RadPdfViewerToolbar.ViewerOf(this); viewer?.GoToPage(viewer.Page + 1); };
        }
    }

    public class NavigateToPreviousPageToolbarItem : Button
    {
        public NavigateToPreviousPageToolbarItem()
        {
            Text = "Previous page";
            Clicked += (sender, e) => { var viewer = RadPdfViewerToolbar.ViewerOf(this); viewer?.GoToPage(viewer.Page - 1); };
        }
    }

    /// <summary>The number of the page to show: typed, then completed.</summary>
    public class NavigateToPageToolbarItem : Entry
    {
        public NavigateToPageToolbarItem()
        {
            StyleId = nameof(NavigateToPageToolbarItem);
            Placeholder = "Page";
            Keyboard = Keyboard.Numeric;
            Completed += (sender, e) =>
            {
                if (int.TryParse(Text, out var number))
                    RadPdfViewerToolbar.ViewerOf(this)?.GoToPage(number);
            };
        }
    }

    public class FitToWidthToolbarItem : Button
    {
        public FitToWidthToolbarItem()
        {
            Text = "Fit to width";
            Clicked += (sender, e) => RadPdfViewerToolbar.ViewerOf(this)?.FitToWidthCommand.Execute(null);
        }
    }

    public class ToggleLayoutModeToolbarItem : Button
    {
        public ToggleLayoutModeToolbarItem()
        {
            Text = "Layout mode";
            Clicked += (sender, e) => RadPdfViewerToolbar.ViewerOf(this)?.ToggleLayoutMode();
        }
    }
}
