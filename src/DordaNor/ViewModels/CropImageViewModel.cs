/*
 * Drives the photo capture and crop screen. A camera photo is taken through the media plugin and
 * exposed as a stream and a path for the crop view. Once accepted, the scan either waits for more
 * pages or becomes a PDF. The PDF is built from whatever streams are in the shared
 * DordaNorApp.ImgStream list, which the constructor replaces with an empty one. SavePdf adds one
 * page per stream to the document field and writes the file under CurrentScanedDoc.DocName, so
 * TakePictureCommand must run first to set that name and DordaNorApp.FilePath. FindBarCode fills
 * CurrentScanedDoc.BarCode, first by decoding the saved photo and then, if that yields nothing, by
 * a live camera scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using dordaNor.Helpers;
using dordaNor.Services.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Telerik.Windows.Documents.Media;
using Xamarin.Forms;
using ImageSource = Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource;
using Rect = Telerik.Documents.Primitives.Rect;
using Size = Telerik.Documents.Primitives.Size;
using Thickness = Telerik.Documents.Primitives.Thickness;


namespace dordaNor.ViewModels
{
    public class CropImageViewModel : BaseViewModel
    {
        /// <summary>
        /// AddPageWithImage appends one page per image to this single document, and SavePdf exports
        /// the whole document.
        /// </summary>
        private readonly RadFixedDocument document = new RadFixedDocument();
        INavigation _navigation;
       
        private  bool _cropSelected;
        /// <summary>
        /// TakePictureCommand sets this to false before capturing and to true after the photo is
        /// loaded and the crop panel is shown.
        /// </summary>
        public bool CropSelected
        {
            get { return _cropSelected; }
            set { _cropSelected = value; 
                OnPropertyChanged("CropSelected");
            }
        }
        private Stream _imgStream;
        /// <summary>
        /// Holds the stream of the latest photo. It is set to null at the start of each capture, so
        /// listeners see it change even if the next photo fails.
        /// </summary>
        public Stream ImgStream
        {
            get { return _imgStream;}
            set { _imgStream = value;
                  OnPropertyChanged("ImgStream");
                }
        }
        private string _imgPath;
        public string ImgPath
        {
            get { return _imgPath; }
            set { _imgPath = value; OnPropertyChanged("ImgPath"); }
        }
       
        /// <summary>
        /// The two button texts come from ResourceHelper in the constructor, with English text
        /// passed as the second argument.
        /// </summary>
        public string ScanNexPage { get; set; }
        public string FinishMultiScan {get;set;}
        public bool IsFinishMultiScan { get; set; }
        public bool IsTakingPhoto { get; set; }
        public ScannedDoc CurrentScanedDoc { get; set; }
        private bool showMultiDocButtons;
        public bool ShowMultiDocButtons
        {
            get
            {
                return showMultiDocButtons;
            }
            set
            {
                showMultiDocButtons = value;
                OnPropertyChanged("ShowMultiDocButtons");
                SetProperty(ref showMultiDocButtons, value, nameof(ShowMultiDocButtons));
            }
        }
        private bool _showCropPanel;
        public bool ShowCropPanel
        {
            get { return _showCropPanel; }
            set { _showCropPanel = value; OnPropertyChanged("ShowCropPanel"); }
        }
        public bool IsFirstPage { get; set; }

        /// <summary>
        /// Replacing DordaNorApp.ImgStream here stops pages gathered by an earlier session from
        /// going into this session's PDF.
        /// </summary>
        public CropImageViewModel(INavigation navigation)
        {
            _navigation = navigation;
            IsFirstPage = true;
            ShowCropPanel = false;
            CropSelected = false;
            IsFinishMultiScan = false;
            DordaNorApp.ImgStream = new List<Stream>();
            IsTakingPhoto = false;
            CurrentScanedDoc = new ScannedDoc();
            ShowMultiDocButtons = false;
            ScanNexPage = ResourceHelper.GetResource("SCAN_ANOTHER_DOC","Scan another document >>>");
            FinishMultiScan = ResourceHelper.GetResource("FINISH_MULTIPAGE_SCANNING", "Finish multipage scanning");

        }
              
        public ICommand TakePictureCommand
        {
            get { 
                // Capture sequence: reset the flags, check the camera, build a file name, take the
                // photo, then show the crop panel. A cancelled capture returns to the home page
                // instead.
                return new Command(async ()=>
                {
                    IsTakingPhoto = true;
                    CropSelected = false;
                    ImgStream = null;
                    // Initialize is awaited before the capability checks below, which read the
                    // plugin's state.
                    await CrossMedia.Current.Initialize();
                     
                    // If any one of the three capabilities is missing (camera, taking photos,
                    // picking photos), the command shows a warning and stops. No file name is set
                    // in that case.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
                    {
                        Create(async(token) =>
                        {
                            await UserDialogs.Instance.AlertAsync("No camera available.!!!!!", "Warning", "OK");
                            return;
                        });
                        await Task.Delay(500);
                        return;
                    }
                    // The name is built from the local time down to the second (scanned_ plus
                    // year, month, day, hour, minute and second, plus .jpg). Two captures within
                    // the same second get the same name.
                    DordaNorApp.FileName = string.Format($"scanned_{DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss")}.jpg");

                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        AllowCropping = false,
                        Directory = "ScanImage",
                        Name = DordaNorApp.FileName,
                        CompressionQuality = 100,
                        PhotoSize = PhotoSize.Medium,
                        SaveMetaData = false
                    });

                    // A null file means the camera was cancelled. The app is rebuilt with a new
                    // MainPage whose Detail is the home page, and the current navigation stack is
                    // dropped.
                    if (file == null || file.GetStream()==null)
                    {
                        NavigationPage detailPage = new NavigationPage(new Views.HomePage());

                        Application.Current.MainPage = new Views.MainPage();

                        ((MasterDetailPage)Application.Current.MainPage).Detail = detailPage;
                        return;
                    }

                    // The name without ".jpg" becomes DocName, and SavePdf and DocViewModel use it
                    // to name and find the PDF.
                    string docName = DordaNorApp.FileName.Replace(".jpg", "");
                    
                    ImgStream = file.GetStream();
                    DordaNorApp.FilePath = file.Path;
                    ImgPath = DordaNorApp.FilePath;

                    CurrentScanedDoc.DocName = docName;
                    IsTakingPhoto = false;
                    ShowCropPanel = true;
                    // On iOS, CropSelected turns true at once and again after the pause. On other
                    // platforms it turns true only after the 500 ms pause.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        CropSelected = true;
                    }
                    await DordaNorApp.Sleep(500);
                    CropSelected = true;
                });
            }
         }
        public ICommand AcceptImageCommand
        {
            get
            {
                // In multi-page mode, accepting only swaps the crop panel for the multi-document
                // buttons. Otherwise the document is stored, the PDF is written, and the app
                // switches to a DocView for this document flagged as new.
                return new Command(async () =>
                {
                  
                    if (DordaNorApp.IsMulitPage)
                    {
                        ShowMultiDocButtons = true;
                        ShowCropPanel = false;
                    }
                    else
                    {
                        SettingHelper.SetProperties(CurrentScanedDoc);
                        SavePdf();
                        ShowMultiDocButtons = false;

                        NavigationPage detailPage = new NavigationPage(new Views.DocView(CurrentScanedDoc,true));

                        Application.Current.MainPage = new Views.MainPage();

                        ((MasterDetailPage)Application.Current.MainPage).Detail = detailPage;
                        
                    }



                });
            }
        }
        /// <summary>
        /// Returns CurrentScanedDoc.BarCode. It is left untouched when barcode scanning is off or
        /// the image list does not hold exactly one stream.
        /// </summary>
        public async Task<string> FindBarCode()
        {
            
            // Boolean.Parse throws on any non-empty text other than true or false, and the
            // exception reaches the caller.
            if (!string.IsNullOrEmpty(DordaNorApp.FieldsConfig.ScanBarcode) && Boolean.Parse(DordaNorApp.FieldsConfig.ScanBarcode) && DordaNorApp.ImgStream!=null  && DordaNorApp.ImgStream.Count == 1)
            {
                IsBusy = true;
                DordaNorApp.Sleep(500);
                // First decodes the barcode from the saved photo at DordaNorApp.FilePath. A
                // non-empty result is shown in an alert.
                CurrentScanedDoc.BarCode = BarcodeDecoding.BgCode(DordaNorApp.FilePath);
                IsBusy = false;
                if (!string.IsNullOrEmpty(CurrentScanedDoc.BarCode))
                {
                    Create(async (token) =>
                    {
                        await UserDialogs.Instance.AlertAsync(CurrentScanedDoc.BarCode, "", "OK");
                        return;
                    });
                }
                
                // If decoding found nothing, the live scanner is used, which gives "" when the
                // user cancels.
                if (string.IsNullOrEmpty(CurrentScanedDoc.BarCode))
                {
                        CurrentScanedDoc.BarCode = await ScannBarCode();
                }
            }

            // This runs whether or not a barcode was looked for.
            if (DordaNorApp.IsMulitPage)
            {
                ShowMultiDocButtons = true;
            }
            else
            {
                
                ShowMultiDocButtons = false;
            }
            return CurrentScanedDoc.BarCode;
        }
        /// <summary>
        /// Each stream in DordaNorApp.ImgStream becomes one page, in list order. For example, three
        /// streams give a three-page PDF at MyDocuments/&lt;DocName&gt;.pdf.
        /// </summary>
        public void SavePdf()
        {
            PdfFormatProvider pdfFormatProvider;
            foreach (var item in DordaNorApp.ImgStream)
            {
                // Rewinding makes ImageSource read the image from its start, even if the stream
                // was consumed before.
                item.Position = 0;
                ImageSource imageSource = new ImageSource(item);

                AddPageWithImage(imageSource);
            }
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), $"{CurrentScanedDoc.DocName}.pdf");

            pdfFormatProvider =new PdfFormatProvider();
            // DocViewModel's preview and send commands open this same path.
            using (Stream output = File.OpenWrite(path))
            {
                pdfFormatProvider.Export(document, output);

            }
        }
       
        /// <summary>
        /// The page is sized to the image's Width and Height. A grey rectangle is drawn over the
        /// whole page, and the image is drawn centred on top of it.
        /// </summary>
        private void AddPageWithImage(ImageSource imageSource)
        {
            RadFixedPage page = this.document.Pages.AddPage();

            Size size = new Size(imageSource.Width, imageSource.Height);
            page.Size = size;

            FixedContentEditor editor = new FixedContentEditor(page);
            // set the graphic properties
            editor.GraphicProperties.StrokeThickness = 0;
            editor.GraphicProperties.IsStroked = false;
            editor.GraphicProperties.FillColor = new RgbColor(200, 200, 200);

            // draw background rectangle
            editor.DrawRectangle(new Rect(0, 0, size.Width, size.Height));
            editor.Position.Translate(0, 0);

            Block imageBlock = new Block();
            imageBlock.HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment.Center;
            imageBlock.InsertImage(imageSource);

            // The margin is 0 mm, so availableSize equals the page size, e.g. 1000×1500 for a
            // 1000×1500 image. A non-zero margin is subtracted from both sides of each dimension.
            Thickness imageMargin = new Thickness(Unit.MmToDip(0));

            Size availableSize = new Size(size.Width - imageMargin.Left - imageMargin.Right, size.Height - imageMargin.Top - imageMargin.Bottom);

            editor.DrawBlock(imageBlock, availableSize);
        }

        /// <summary>
        /// Opens the ZXing camera scanner and returns the decoded text, or "" when the scan ends
        /// without a result.
        /// </summary>
        public async Task<string> ScannBarCode()
        {
            var scanner = new ZXing.Mobile.MobileBarcodeScanner();
            
            var result = await scanner.Scan();
            
            if (result != null)
            {
               return result.Text;
            }
            else
            {
             
                return "";
            }

        }
    }
    
}
