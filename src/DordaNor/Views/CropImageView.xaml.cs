/*
 * Code-behind for a crop page whose buttons drive the CropImageViewModel created in the
 * constructor and read back through _vm. Accept saves the edited image as a JPEG next to
 * DordaNorApp.FilePath and adds its stream to DordaNorApp.ImgStream. On the first page only, it
 * then looks up the barcode before accepting. Appearing or cancelling starts a new photo.
 */
using System;
using System.IO;
using dordaNor.ViewModels;
using Telerik.XamarinForms.ImageEditor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropImageView : ContentPage
    {
        /// <summary>
        /// Yields null if BindingContext no longer holds a CropImageViewModel.
        /// </summary>
        CropImageViewModel _vm
        {
            get { return this.BindingContext as CropImageViewModel; }
        }
        public CropImageView()
        {
            this.BindingContext = new CropImageViewModel(this.Navigation);

            InitializeComponent();
        }
        private   void FinishMultiPageScan_Clicked(object sender, EventArgs e)
        {
           DordaNorApp.IsMulitPage = false;

            _vm.IsFinishMultiScan = true;

            _vm.AcceptImageCommand.Execute(null);
        }

        private void ScanNextPage_Clicked(object sender, EventArgs e)
        {
            _vm.ShowMultiDocButtons = false;

            // Skipped while a capture is already in progress, so two captures never overlap.
            if (!_vm.IsTakingPhoto)
            {
                _vm.TakePictureCommand.Execute(null);
            }
        }

        private async void Accept_Clicked(object sender, EventArgs e)
        {
            string path = DordaNorApp.FilePath;
            // For example, "scan.jpg" becomes "scanc.jpg"; the stream stays in ImgStream after
            // saving.
            FileStream  fs =  File.Create(path.Replace(".jpg", "c.jpg"));

            await imageEditor.SaveAsync(fs, Telerik.XamarinForms.ImageEditor.ImageFormat.Jpeg, 100);

            DordaNorApp.ImgStream.Add(fs);

            if (_vm.IsFirstPage)
            {
                _vm.ShowCropPanel = false;
                
                DordaNorApp.Sleep(500);

                /* Lets first get barcode information.
                 */
                await _vm.FindBarCode();

                // Cleared only after FindBarCode finishes, so later pages skip the barcode lookup.
                _vm.IsFirstPage = false;
            }

            _vm.AcceptImageCommand.Execute(null);
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            _vm.TakePictureCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            if (!_vm.IsTakingPhoto)
            {
                _vm.TakePictureCommand.Execute(null);
            }

            base.OnAppearing();
        }
    }
}
