// Stand-in for Telerik's RadPdfViewer: nothing is drawn; the screen shows a line with the document's page count, the page shown, the zoom and the layout.
using System;
using System.Windows.Input;
using Telerik.Windows.Documents.Fixed.Model;
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    public class RadPdfViewer : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(RadFixedDocument), typeof(RadPdfViewer), null,
            propertyChanged: (viewer, oldValue, newValue) => ((RadPdfViewer)viewer).GoToPage(1));

        readonly Label line = new Label();
        int page;
        double? zoom = 1;
        bool singlePage;

        public RadPdfViewer()
        {
            Content = line;
            FitToWidthCommand = new Command(() => { zoom = null; Show(); });
        }

        public RadFixedDocument Source
        {
            get { return (RadFixedDocument)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>Nothing is laid out, so the zoom becomes "fit to width" rather than a number.</summary>
        public ICommand FitToWidthCommand { get; }

        internal int Page => page;

        internal void GoToPage(int number)
        {
            page = Math.Max(1, Math.Min(number, Source?.Pages.Count ?? 1));
            Show();
        }

        internal void Zoom(double factor)
        {
            zoom = (zoom ?? 1) * factor;
            Show();
        }

        internal void ToggleLayoutMode()
        {
            singlePage = !singlePage;
            Show();
        }

        void Show()
        {
            line.Text = Source == null ? null
                : $"{Source.Pages.Count} pages, page {page}, {(zoom == null ? "fit to width" : Math.Round(zoom.Value * 100) + "%")}, {(singlePage ? "single page" : "continuous")}";
        }
    }
}
