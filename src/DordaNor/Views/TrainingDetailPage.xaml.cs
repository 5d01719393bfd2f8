/*
 * Shows one training's details and lets the user start its items. The training is fetched off the
 * UI thread, stored in trainingBasic, and used to fill the header, description, and either a
 * completion gauge or a certificate button. The list shows the items of the first topic. Selecting
 * an item routes on its type: simple media content is recorded, opened with the system launcher
 * and the list reloaded; SCORM content opens an orientation popup; exams, surveys and tasks open a
 * confirmation popup. Both popup handlers read ItemsListView.SelectedItem, so the selection must
 * stay set until one of them runs.
 */
using DordaNor.Controls;
using DordaNor.libs;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.MobileAppService;
using DordaNor.Views.ItemPlayer;
using Microcharts;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingDetailPage : ContentPage
    {
        /// <summary>
        /// Last training loaded successfully; null until the first load succeeds, and
        /// LoadTrainingInfo and every item handler dereference it.
        /// </summary>
        private MobileTrainingDto trainingBasic;
        /// <summary>
        /// Id from the constructor, used for fetching the detail and generating the certificate,
        /// while progress calls use trainingBasic.TrainingId.
        /// </summary>
        private long TrainingId;
        /// <summary>
        /// Handler passed to each ShowCustomDialog call in this class.
        /// </summary>
        EventHandler ehandler1;
        /// <summary>
        /// Y position of the description toggle, captured on the first toggle click; 0 means not
        /// captured yet.
        /// </summary>
        private double firstToggleButtonY;

        public TrainingDetailPage(long _trainingId, string _trainingTitle)
        {
            InitializeComponent();

            TrainingId = _trainingId;
            Title = _trainingTitle;
            // Cleared on entry; OpenTrainingContent sets it again just before replacing the main
            // page with the content player.
            AppSettings.SelectedTrainingId = 0;

            // Not awaited, so the constructor returns while loading runs; load failures surface
            // through the retry dialog rather than an exception here.
            LoadListItemsAsync();
        }

        private void LoadTrainingInfo()
        {
            this.Title = trainingBasic.Title;
            // For a fractional value Convert.ToInt32 rounds to the nearest integer with ties to
            // even, so 62.5 shows as 62 and 63.5 as 64.
            labelCompletionPercentage.Text = Convert.ToInt32(trainingBasic.CompletionPercentage).ToString();

            if (!string.IsNullOrEmpty(trainingBasic.Description))
            {
                webviewDescriptionHTML.Source = trainingBasic.Description.ToHtmlWebViewSource();
                webviewDescriptionHTML.IsVisible = true;
            }
            else
            {
                webviewDescriptionHTML.IsVisible = false;
            }

            labelTitle.Text = trainingBasic.Title;
            // Only hides the label and dot; the Text below is assigned either way.
            if (string.IsNullOrEmpty(trainingBasic.CategoryName))
            {
                labelCategoryName.IsVisible = false;
                imageCategoryDot.IsVisible = false;
            }

            labelCategoryName.Text = trainingBasic.CategoryName;
            labelLastEnterDate.Text = trainingBasic.StartDateLocalizedDateAndTime;

            // A single entry makes the radial gauge draw one arc filled to the percentage on the
            // 0–100 scale set below.
            var entries = new[]
            {
                new ChartEntry(Convert.ToSingle(trainingBasic.CompletionPercentage))
                {
                    Color = SKColor.Parse("#2A1E5E")
                }
            };

            // The certificate button replaces the gauge only when both hold; a training at 100
            // percent without participant documents still shows the gauge at 100.
            if (trainingBasic.CompletionPercentage >= 100 && trainingBasic.HasParticipantDocuments)
            {
                imgBtnShowCertificate.IsVisible = true;
                Completion.IsVisible = false;
                labelCompletionPercentage.IsVisible = false;
            }
            else
            {
                imgBtnShowCertificate.IsVisible = false;
                Completion.IsVisible = true;
                labelCompletionPercentage.IsVisible = true;
                Completion.Chart = new RadialGaugeChart { Entries = entries, LineSize = 25, MinValue = 0, MaxValue = 100 };
            }
        }

        #region List Settings
        private async Task LoadListItemsAsync()
        {
            loadingIndicator1.ShowIndicator = true;

            // Clearing the source first removes the previous list while the new request is in
            // flight.
            ItemsListView.ItemsSource = null;

            // GetTrainingDetail runs on the thread pool; after the await, the code continues on
            // the UI context, so setting controls below is allowed.
            var response = await Task.Run(() => TrainingController.GetTrainingDetail(TrainingId));
            if (response.success && response.result != null)
            {
                // Only the items of the first topic are listed, sorted by Order; a training without
                // topics lists none. Later lookups search all topics in trainingBasic, so an item's
                // topic can be found even if it is not shown.
                ItemsListView.ItemsSource = response.result.Topics.FirstOrDefault()?.TrainingItems.OrderBy(a => a.Order);
                trainingBasic = response.result;

                LoadTrainingInfo();
            }
            else
            {
                // The retry button calls DialogTrainingDetailDataConfirmButton_Click, which starts
                // this method again; closing only hides the indicator.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.VerilerYuklenirkenHataOlustu + response.error?.message, MobileResource.TekrarDene, "", MobileResource.Kapat, DialogTrainingDetailDataConfirmButton_Click, DialogTrainingDetailDataCancelButton_Click);
            }

            // TotalItemCount comes from the server response, so the list can be visible even when
            // the first topic shown has no items.
            if (!response.success || response.result == null || response.result.TotalItemCount == 0)
            {
                ItemsListView.IsVisible = false;
            }
            else
            {
                ItemsListView.IsVisible = true;
            }

            loadingIndicator1.ShowIndicator = false;
            // Ends the pull-to-refresh spinner started by ItemsListView_Refreshing.
            ItemsListView.IsRefreshing = false;
        }

        private void DialogTrainingDetailDataConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;
            // Not awaited; the reload reports its own outcome through the dialog.
            LoadListItemsAsync();
        }

        private void DialogTrainingDetailDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_Refreshing(object sender, EventArgs e)
        {
            LoadListItemsAsync();
        }

        private async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem elsewhere raises this event again with null, and this return
            // ignores that call.
            if (ItemsListView.SelectedItem == null)
            {
                return;
            }

            MobileTrainingItemDto selectedTrainingItem = ItemsListView.SelectedItem as MobileTrainingItemDto;

            // An item with no content detail is not blocked here.
            if (selectedTrainingItem.TrainingItemContentDetail != null && !selectedTrainingItem.TrainingItemContentDetail.IsCompatibleWithMobile)
            {
                ItemsListView.SelectedItem = null;
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.IcerikMobilCihazIcinUyumluDegil, MobileResource.Kapat, "");
            }
            else
            {
                if (selectedTrainingItem.IsPlayable)
                {
                    switch (selectedTrainingItem.TrainingItemType)
                    {
                        case EnvConsts.TrainingItemType.Content:
                            switch (selectedTrainingItem.TrainingItemContentDetail.ContentType)
                            {
                                // SCORM items wait for the orientation choice; the selection stays
                                // set so OpenTrainingContent can read it.
                                case EnvConsts.ContentType.Scorm2004_3:
                                case EnvConsts.ContentType.Scorm2004_4:
                                    stackDeviceRotationPopup.IsVisible = true;
                                    break;
                                case EnvConsts.ContentType.FreeText:
                                case EnvConsts.ContentType.Picture:
                                case EnvConsts.ContentType.Video:
                                case EnvConsts.ContentType.File:
                                case EnvConsts.ContentType.Link:
                                case EnvConsts.ContentType.Audio:
                                    // Searches every topic, not only the listed first one, and
                                    // takes the first topic containing the item id.
                                    long selectedTopicId = trainingBasic.Topics.FirstOrDefault(a => a.TrainingItems.Where(b => b.TrainingItemId == selectedTrainingItem.TrainingItemId).Count() > 0).TopicId;

                                    // Order matters: the participant item is created before the
                                    // content opens, and the change set is sent after the launcher
                                    // returns.
                                    await TrainingController.CreateOrUpdateTrainingParticipantItem(trainingBasic.TrainingId, selectedTopicId, selectedTrainingItem.TrainingItemId);
                                    await Xamarin.Essentials.Launcher.OpenAsync(selectedTrainingItem.TrainingItemContentDetail.OtherMediaContentUrl);
                                    await TrainingController.TrainingParticipantItemChangeSet(trainingBasic.TrainingId, selectedTrainingItem.TrainingItemId);

                                    // Reloading resets ItemsSource, which also clears the
                                    // selection and refreshes progress and the gauge; any other
                                    // content type takes no action in this switch.
                                    await LoadListItemsAsync();
                                    break;
                            }
                            break;


                        case EnvConsts.TrainingItemType.Exam:
                            stackConfirmPopup.IsVisible = true;
                            // The localized text holds a {0} placeholder that is replaced with the
                            // item title; the selection stays set for ButtonConfirmOK_Clicked.
                            labelConfirmText.Text = MobileResource._isimliSinaviGoruntulemekIstediginizeEminmisiniz_.Replace("{0}", selectedTrainingItem.Title);
                            break;
                        case EnvConsts.TrainingItemType.Survey:

                            stackConfirmPopup.IsVisible = true;
                            labelConfirmText.Text = MobileResource._isimliAnketiGoruntulemekIstediginizeEminmisiniz_.Replace("{0}", selectedTrainingItem.Title);
                            break;

                        case EnvConsts.TrainingItemType.Task:
                            stackConfirmPopup.IsVisible = true;
                            labelConfirmText.Text = MobileResource._isimliGoreviGoruntulemekIstediginizeEminmisiniz_.Replace("{0}", selectedTrainingItem.Title);
                            break;
                    }
                }
                else
                {
                    // Items that are not playable are deselected at once so the same row can be
                    // tapped again after the warning.
                    ItemsListView.SelectedItem = null;
                    XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.OncekiEgitimOgesiniTamamlamanizGerekiyor, MobileResource.Tamam);
                }
            }
        }

        private void ButtonConfirmCancel_Clicked(object sender, EventArgs e)
        {
            // Clearing the selection re-enters ItemsListView_ItemSelected, which returns at its
            // null check.
            ItemsListView.SelectedItem = null;
            stackConfirmPopup.IsVisible = false;
        }

        private async void ButtonConfirmOK_Clicked(object sender, EventArgs e)
        {
            if (ItemsListView.SelectedItem == null)
            {
                return;
            }

            MobileTrainingItemDto selectedTrainingItem = ItemsListView.SelectedItem as MobileTrainingItemDto;
            stackConfirmPopup.IsVisible = false;

            loadingIndicator1.ShowIndicator = true;

            // Same topic search as in the selection handler, across all topics.
            long topicId = trainingBasic.Topics.FirstOrDefault(a => a.TrainingItems.Where(b => b.TrainingItemId == selectedTrainingItem.TrainingItemId).Count() > 0).TopicId;

            // The participation record must succeed before navigation; on failure or a false
            // result the method returns silently with the popup already closed.
            var response = await TrainingController.CreateOrUpdateTrainingParticipantItem(trainingBasic.TrainingId, topicId, selectedTrainingItem.TrainingItemId);

            loadingIndicator1.ShowIndicator = false;

            if (!response.success || !response.result)
            {
                return;
            }

            if (selectedTrainingItem.IsPlayable)
            {
                switch (selectedTrainingItem.TrainingItemType)
                {

                    case EnvConsts.TrainingItemType.Exam:
                        // Replaces the whole main page instead of pushing onto a navigation stack,
                        // passing the training and item ids to the exam page.
                        Application.Current.MainPage = new ExamPage(selectedTrainingItem.TrainingItemObjectAssignmentId, selectedTrainingItem.TrainingItemObjectId, selectedTrainingItem.Title, EnvConsts.AppPage.TrainingList, trainingBasic.TrainingId, selectedTrainingItem.TrainingItemId);
                        break;

                    case EnvConsts.TrainingItemType.Survey:
                        Application.Current.MainPage = new SurveyPage(selectedTrainingItem.TrainingItemObjectAssignmentId, selectedTrainingItem.TrainingItemObjectId, selectedTrainingItem.Title, EnvConsts.AppPage.TrainingList, trainingBasic.TrainingId, selectedTrainingItem.TrainingItemId);
                        break;

                    case EnvConsts.TrainingItemType.Task:
                        // Unlike exam and survey, the task page receives 0 as its first argument
                        // instead of TrainingItemObjectAssignmentId.
                        Application.Current.MainPage = new TaskPage(0, selectedTrainingItem.TrainingItemObjectId, selectedTrainingItem.Title, EnvConsts.AppPage.TrainingList, trainingBasic.TrainingId, selectedTrainingItem.TrainingItemId);
                        break;
                }
            }
            else
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.OncekiEgitimOgesiniTamamlamanizGerekiyor, MobileResource.Tamam);
            }
        }

        private void ImgDescriptionToggle_Clicked(object sender, EventArgs e)
        {
            // Captured once so later clicks measure from the original position, not from where the
            // expanded description moved the button.
            if (firstToggleButtonY == 0)
            {
                firstToggleButtonY = imgDescriptionToggle.Y;
            }

            // Exactly 60 counts as collapsed; any other HeightRequest counts as expanded and
            // collapses back to 60.
            if (webviewDescriptionHTML.HeightRequest == 60)
            {
                imgDescriptionToggle.Source = "shut_icon.png";

                // Uses 66 percent of the space below the toggle: with DEVICEHEIGHT 800 and Y 200
                // the height is (800 − 200) × 0.66 = 396.
                double webviewHeightToSet = ((AppSettings.DEVICEHEIGHT-firstToggleButtonY) * (0.66));
                if (webviewHeightToSet < 60)
                {
                   // Fallback when the first result is under 60: with DEVICEHEIGHT 300, Y 250 and
                   // DEVICEDENSITY 3, the first try gives 33, and this gives (900 − 250) × 0.66 =
                   // 429.
                   webviewHeightToSet = ((AppSettings.DEVICEHEIGHT * AppSettings.DEVICEDENSITY - firstToggleButtonY) * (0.66));
                }
                webviewDescriptionHTML.HeightRequest = webviewHeightToSet;
            }
            else
            {
                imgDescriptionToggle.Source = "open_icon.png";
                webviewDescriptionHTML.HeightRequest = 60;
            }
        }

        private async void buttonDeviceRotationHorizontal_Clicked(object sender, EventArgs e)
        {
            // Both orientation buttons call OpenTrainingContent without awaiting it.
            OpenTrainingContent(AppConstants.Oritentation.Lanscape);
        }

        private async void buttonDeviceRotationPortrait_Clicked(object sender, EventArgs e)
        {
            OpenTrainingContent(AppConstants.Oritentation.Portrait);
        }

        private async void OpenTrainingContent(AppConstants.Oritentation oritentation)
        {
            if (ItemsListView.SelectedItem == null)
            {
                return;
            }

            MobileTrainingItemDto selectedTrainingItem = ItemsListView.SelectedItem as MobileTrainingItemDto;
            // The popup is hidden before the request so it cannot be tapped twice while the
            // participant item is being recorded.
            stackDeviceRotationPopup.IsVisible = false;

            loadingIndicator1.ShowIndicator = true;

            long topicId = trainingBasic.Topics.FirstOrDefault(a => a.TrainingItems.Where(b => b.TrainingItemId == selectedTrainingItem.TrainingItemId).Count() > 0).TopicId;

            // Content is opened only after the participant item is created or updated; failure
            // leaves the page as it is.
            var response = await TrainingController.CreateOrUpdateTrainingParticipantItem(trainingBasic.TrainingId, topicId, selectedTrainingItem.TrainingItemId);

            loadingIndicator1.ShowIndicator = false;

            if (!response.success || !response.result)
            {
                return;
            }

            if (selectedTrainingItem.IsPlayable)
            {
                // Only content items continue here; the orientation popup is shown only for SCORM
                // content.
                if (selectedTrainingItem.TrainingItemType == EnvConsts.TrainingItemType.Content)
                {
                    // Set Orientation To Landscape
                    try
                    {
                        // Only landscape asks the platform service to rotate; portrait leaves the
                        // current orientation and passes the choice on to ContentPlayPage.
                        if (oritentation == AppConstants.Oritentation.Lanscape)
                        {
                            DependencyService.Get<IOrientationService>().Landscape();
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    // Set before the page switch so the selected training id is available once
                    // this page is replaced.
                    AppSettings.SelectedTrainingId = trainingBasic.TrainingId;
                    Application.Current.MainPage = new ContentPlayPage(selectedTrainingItem, trainingBasic.TrainingId, oritentation);
                }
            }
            else
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.OncekiEgitimOgesiniTamamlamanizGerekiyor, MobileResource.Tamam);
            }
        }
        #endregion

        private async void imgBtnShowCertificate_Clicked(object sender, EventArgs e)
        {
            loadingIndicator1.ShowIndicator = true;

            // GenerateCertification runs on the thread pool; its result is used as the barcode
            // value in the verification URL.
            var response = await Task.Run(() => TrainingController.GenerateCertification(TrainingId));
            if (response.success)
            {
                loadingIndicator1.ShowIndicator = false;
                // Opens the certificate verification page of the tenant API in the system browser,
                // with the social and search options turned off by query parameters.
                await Xamarin.Essentials.Launcher.OpenAsync(AppSettings.TENANTAPIBASEURL + "Documents/CertificateVerification?barcode=" + response.result + "&showSocialAccoutns=false&showSearchArea=false");
            }
            else
            {
                loadingIndicator1.ShowIndicator = false;
                // On failure only a short platform alert is shown, and the loading indicator is
                // hidden in both branches.
                DependencyService.Get<IMessage>().ShortAlert(MobileResource.VerilerYuklenirkenHataOlustu);
            }
        }
    }
}
