/*
 * Shows a placeholder for a training item that has no record, hidden by default. Setting ItemType
 * picks an error image and a localized message, and setting NotFountMessage replaces that message
 * with custom text. Both are bindable properties, and OnPropertyChanged reacts to each name after
 * the base call, writing to the labelNoRecord and imageNotFound elements created by
 * InitializeComponent. Whichever of the two properties changes last decides the label text.
 */
using DordaNor.Localization;
using DordaNor.libs.EnvController;
using DordaNor.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecorNotFound : ContentView
    {
        /// <summary>
        /// A change to this value triggers the image and text switch in OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty ItemTypeProperty = BindableProperty.Create(
           "ItemType",
           typeof(EnvConsts.TrainingItemType),
           typeof(ItemFinishedView),
           null,
           BindingMode.OneWay
        );


        public static readonly BindableProperty NotFountMessageProperty = BindableProperty.Create(
            "NotFountMessage",
            typeof(string),
            typeof(RecorNotFound),
            null,
            BindingMode.OneWay
        );

        public EnvConsts.TrainingItemType ItemType
        {
            get
            {
                return (EnvConsts.TrainingItemType)GetValue(ItemTypeProperty);
            }
            set
            {
                SetValue(ItemTypeProperty, value);
            }
        }

        /// <summary>
        /// Starts invisible, so the owner has to set IsVisible to show it; the expand options
        /// center it in the space the parent gives.
        /// </summary>
        public RecorNotFound()
        {
            InitializeComponent();
            this.IsVisible = false;
            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.VerticalOptions = LayoutOptions.CenterAndExpand;
        }


        public string NotFountMessage
        {
            get
            {
                return (string)GetValue(NotFountMessageProperty);
            }
            set
            {
                SetValue(NotFountMessageProperty, value);
            }
        }

        /// <summary>
        /// Runs for every property change, including inherited ones, so each branch checks the
        /// property name first.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ItemTypeProperty.PropertyName)
            {
                // Content is used if reading the value throws, since the empty catch swallows the
                // error.
                EnvConsts.TrainingItemType itemType = EnvConsts.TrainingItemType.Content;
                try
                {
                    itemType = (EnvConsts.TrainingItemType)GetValue(ItemTypeProperty);
                }
                catch { }

                // An enum value with no case below leaves the image source empty and the label
                // keeping its previous text.
                string imageName = "";
                switch (itemType)
                {
                    case EnvConsts.TrainingItemType.Content:
                        imageName = "lesson_error.png";
                        labelNoRecord.Text = MobileResource.EgitimIcerigiBulunamadi;
                        break;
                    case EnvConsts.TrainingItemType.Exam:
                        imageName = "exam_error.png";
                        labelNoRecord.Text = MobileResource.SinavIcerigiBulunamadi;
                        break;
                    case EnvConsts.TrainingItemType.Survey:
                        imageName = "survey_error.png";
                        labelNoRecord.Text = MobileResource.AnketIcerigiBulunamadi;
                        break;
                    case EnvConsts.TrainingItemType.Task:
                        imageName = "task_error.png";
                        labelNoRecord.Text = MobileResource.GorevIcerigiBulunamadi;
                        break;
                    case EnvConsts.TrainingItemType.VC:
                        imageName = "vc_error.png";
                        labelNoRecord.Text = MobileResource.SanalSinifIcerigiBulunamadi;
                        break;
                }
                // The file name string becomes an image source through the implicit string
                // conversion of Xamarin.Forms ImageSource.
                imageNotFound.Source = imageName;
            }
            if (propertyName == NotFountMessageProperty.PropertyName)
            {
                string sNotFountMessage =(string)GetValue(NotFountMessageProperty);
                // A null or empty message is ignored, keeping the type-specific text set earlier.
                if (!string.IsNullOrEmpty(sNotFountMessage))
                {
                    labelNoRecord.Text = sNotFountMessage;
                }
            }
        }
    }
}
