/*
 * Test page for image and QR input. The constructor adds Pick Photo and Take Picture buttons to
 * the stack layout; each fetches a stream through a DependencyService interface and shows it in
 * targetImage. btnScan_Clicked writes a scanned code into txtBarcode.
 */
using DordaNor.libs.AppInterface;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrTest : ContentPage
    {
        public QrTest()
        {
            InitializeComponent();

            var pickPictureButton = new Xamarin.Forms.Button
            {
                Text = "Pick Photo",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(pickPictureButton);

            var takePictureButton = new Button
            {
                Text = "Take Picture",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(takePictureButton);

            pickPictureButton.Clicked += async (sender, e) =>
            {
                // The button stays disabled while the picker is open and after a picture is shown;
                // only a null stream enables it again.
                pickPictureButton.IsEnabled = false;

                var stream = await DependencyService.Get<IPicturePicker>().GetImageStreamAsync();

                if (stream != null)
                {
                    // The factory hands back the same stream object each time it is called rather
                    // than opening a new one.
                    targetImage.Source = ImageSource.FromStream(() => stream);
                }
                else
                {
                    pickPictureButton.IsEnabled = true;
                }
            };

            takePictureButton.Clicked += async (sender, e) =>
            {
                // Follows the same rule as the pick button: it stays disabled unless the stream
                // comes back null.
                takePictureButton.IsEnabled = false;
                var stream = await DependencyService.Get<ICameraPicturePicker>().GetCameraStreamAsync();
                if (stream != null)
                {
                    targetImage.Source = ImageSource.FromStream(() => stream);
                }
                else
                {
                    takePictureButton.IsEnabled = true;
                }
            };
        }
        async void btnScan_Clicked(object sender, EventArgs e)
        {
            try
            {
                var barcode = await DependencyService.Get<IQrScanningService>().ScanAsync();
                // A null result leaves the previous text in place.
                if (barcode != null)
                    txtBarcode.Text = barcode;
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
