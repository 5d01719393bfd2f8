/*
 * Shows a completion screen for a training item. Setting ItemType picks the completion icon and a
 * localized success message. Setting ReturnToListPageType picks the return-to-list prompt and
 * button text, and remembers the target page. Both updates run in the OnPropertyChanged override,
 * so they happen whenever either bindable property changes, whether set from code or through a
 * binding. The button's click handler then rebuilds the app's root page around the remembered
 * target, so ReturnToListPageType should be set before the user can tap the button.
 */
using DordaNor.libs.EnvController;
using DordaNor.Localization;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemFinishedView : ContentView
    {
        /// <summary>
        /// Target page for the return button. It is written only when ReturnToListPageType changes,
        /// so until then it holds the enum's default value.
        /// </summary>
        EnvConsts.AppPage _ReturnPage;

        /// <summary>
        /// Two-way bindable property; each change reaches OnPropertyChanged, which refreshes the
        /// icon and the message label.
        /// </summary>
        public static readonly BindableProperty ItemTypeProperty = BindableProperty.Create(nameof(ItemType), typeof(EnvConsts.TrainingItemType), typeof(ItemFinishedView), null, BindingMode.TwoWay);
        public EnvConsts.TrainingItemType ItemType
        {
            get { return (EnvConsts.TrainingItemType)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }


        /// <summary>
        /// Two-way bindable property; each change sets _ReturnPage and refreshes the prompt label
        /// and the button text.
        /// </summary>
        public static readonly BindableProperty ReturnToListPageTypeProperty = BindableProperty.Create(nameof(ReturnToListPageType), typeof(EnvConsts.AppPage), typeof(ItemFinishedView), null, BindingMode.TwoWay);
        public EnvConsts.AppPage ReturnToListPageType
        {
            get { return (EnvConsts.AppPage)GetValue(ReturnToListPageTypeProperty); }
            set { SetValue(ReturnToListPageTypeProperty, value); }
        }


        public ItemFinishedView()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The base call comes first so the standard property-change notification is still
            // raised before this view updates its child controls.
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemTypeProperty.PropertyName)
            {
                // Fallback used if reading the property throws; in that case the content icon
                // shows with an empty message.
                EnvConsts.TrainingItemType itemType = EnvConsts.TrainingItemType.Content;
                try { itemType = (EnvConsts.TrainingItemType)GetValue(ItemTypeProperty); } catch { }
                
                string text = "";
                string icon = "";

                // Content sets only an icon and leaves the message empty. A value that matches no
                // case leaves both the icon and the text empty.
                switch (itemType)
                {
                    case EnvConsts.TrainingItemType.Content:
                        icon = "training_completed_icon.png";
                        break;
                    case EnvConsts.TrainingItemType.Exam:
                        icon = "exam_completed_icon.png";
                        text = MobileResource.SinaviBasariylaTamamladiniz;
                        break;
                    case EnvConsts.TrainingItemType.Survey:
                        icon = "survey_completed_icon.png";
                        text = MobileResource.AnketiBasariylaTamamladiniz;
                        break;
                    case EnvConsts.TrainingItemType.Task:
                        icon = "task_completed_icon.png";
                        text = MobileResource.GoreviBasariylaTamamladiniz;
                        break;
                }

                labelItemFinishMessage.Text = text;
                imageItemFinished.Source = icon;
            }

            if (propertyName == ReturnToListPageTypeProperty.PropertyName)
            {
                // Same fallback pattern: if the read throws, the button returns to the training
                // list.
                _ReturnPage = EnvConsts.AppPage.TrainingList;
                try { _ReturnPage = (EnvConsts.AppPage)GetValue(ReturnToListPageTypeProperty); } catch { }

                string text = "";
                string buttonText = "";

                switch (_ReturnPage)
                {
                    case EnvConsts.AppPage.TrainingList:
                        text = MobileResource.SimdiEgitimListesineGeriDonebilirsiniz;
                        buttonText = MobileResource.EgitimListesineGeriDon;
                        break;
                    case EnvConsts.AppPage.ExamList:
                        text = MobileResource.SimdiSinavListesineGeriDonebilirsiniz;
                        buttonText = MobileResource.SinavListesineGeriDon;
                        break;
                    case EnvConsts.AppPage.SurveyList:
                        text = MobileResource.SimdiAnketListesineGeriDonebilirsiniz;
                        buttonText = MobileResource.AnketListesineGeriDon;
                        break;
                    case EnvConsts.AppPage.TaskList:
                        text = MobileResource.SimdiGorevListesineGeriDonebilirsiniz;
                        buttonText = MobileResource.GorevListesineGeriDon;
                        break;
                    // VirtualClass and None both end with an empty label and button text. None
                    // skips the assignment because both strings already start empty.
                    case EnvConsts.AppPage.VirtualClass:
                        text = "";
                        buttonText = "";
                        break;
                    case EnvConsts.AppPage.None:
                        break;
                }


                labelItemReturnToList.Text = text;
                buttonReturnToListPage.Text = buttonText;
            }
        }

        private void ButtonReturnToListPage_Clicked(object sender, EventArgs e)
        {
            // Replaces the whole root page with a new navigation page around the tabbed main page,
            // so the current navigation stack is discarded rather than popped.
            Application.Current.MainPage = new NavigationPage(new Views.MainPageCustomTabbedPage(_ReturnPage, false));
        }
    }
}
