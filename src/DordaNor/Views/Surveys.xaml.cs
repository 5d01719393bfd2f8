/*
 * Shows the user's surveys in three collapsible sections, and at most one of them is open at a
 * time. Loading a section closes all three, opens the requested one, fetches its surveys from
 * SurveyController on a worker thread, and fills that section's list or its no-record view.
 * _EventListStatus remembers the section, so the error dialog's retry reloads the same one.
 * Section headers toggle through ToggleSection, and each time the page appears it opens on the
 * active section.
 */
using System;
using System.Threading.Tasks;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.Dto.SurveyDto;
using DordaNor.Views.ItemPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    /// <summary>
    /// The user's surveys in three sections: active, completed and upcoming. Only an active survey
    /// opens on tap.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Surveys : ContentPage
    {
        /// <summary>
        /// The section loaded last; the retry button of the error dialog reads it so it reloads
        /// that same section.
        /// </summary>
        private EnvConsts.EventListStatus _EventListStatus;
        /// <summary>
        /// The plus icon marks a closed section header, and the minus icon marks an open one.
        /// </summary>
        private string plusicon = "plus_icon.png";
        private string minusicon = "minus_icon.png";
        private EventHandler ehandler1;

        public Surveys()
        {
            InitializeComponent();

            Title = MobileResource.Anketlerim;

            loadingIndicator1.HeightRequest = AppSettings.DEVICEHEIGHT;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadListItemsAsync(EnvConsts.EventListStatus.ActiveEvents);
        }

        /// <summary>
        /// Expands only the requested section and loads it from the server.
        /// </summary>
        async Task LoadListItemsAsync(EnvConsts.EventListStatus eventListStatus)
        {
            this._EventListStatus = eventListStatus;

            // All three sections are closed and given the plus icon first, so only the one chosen
            // by the switch below ends up open.
            ActiveItemsStack.IsVisible = false;
            UpcomingItemsStack.IsVisible = false;
            CompletedItemsStack.IsVisible = false;

            hideshowimage1.Source = plusicon;
            hideshowimage2.Source = plusicon;
            hideshowimage3.Source = plusicon;

            // These start as the active section's controls; the completed and upcoming cases swap
            // in their own list and no-record view.
            ListView listView = ActiveItemsListView;
            View noRecordView = activeStackNoRecord;
            switch (_EventListStatus)
            {
                case EnvConsts.EventListStatus.ActiveEvents:
                    ActiveItemsStack.IsVisible = true;
                    hideshowimage1.Source = minusicon;
                    break;

                case EnvConsts.EventListStatus.ComletedEvents:
                    CompletedItemsStack.IsVisible = true;
                    hideshowimage2.Source = minusicon;
                    listView = CompletedItemsListView;
                    noRecordView = completedStackNoRecord;
                    break;

                case EnvConsts.EventListStatus.UpcomingEvents:
                    UpcomingItemsStack.IsVisible = true;
                    hideshowimage3.Source = minusicon;
                    listView = UpcomingItemsListView;
                    noRecordView = upcomingStackNoRecord;
                    break;
            }

            loadingIndicator1.ShowIndicator = true;

            // The argument is used here; it equals _EventListStatus, which was set at the top of
            // the method.
            var myResult = await Task.Run(() => SurveyController.GetSurveys(eventListStatus));

            if (!myResult.success)
            {
                // The dialog does not stop the method: a failed result also hides the list and
                // shows the section's no-record view below it.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari,
                    MobileResource.VerilerYuklenirkenHataOlustu + myResult.error.message,
                    MobileResource.TekrarDene, "", MobileResource.Kapat,
                    DialogSurveyDataConfirmButton_Click, DialogSurveyDataCancelButton_Click);
            }

            if (!myResult.success || myResult.result == null || myResult.result.Count == 0)
            {
                listView.IsVisible = false;
                noRecordView.IsVisible = true;
            }
            else
            {
                // Completed and upcoming surveys cannot be taken, so their rows ignore touches.
                listView.InputTransparent = eventListStatus != EnvConsts.EventListStatus.ActiveEvents;
                listView.IsVisible = true;
                noRecordView.IsVisible = false;

                // For 3 surveys, the height set below comes to 3 × 100 + 40 = 340.
                listView.ItemsSource = myResult.result;
                // The list sits inside a ScrollView, so it is sized to its rows.
                listView.HeightRequest = (myResult.result.Count * 100) + 40;
            }

            loadingIndicator1.ShowIndicator = false;
        }

        // Only the active list can be pulled: the other two ignore touches once filled.
        private void ActiveItemsListView_Refreshing(object sender, EventArgs e)
        {
            ActiveItemsListView.IsRefreshing = false;
            LoadListItemsAsync(EnvConsts.EventListStatus.ActiveEvents);
        }

        public async void DialogSurveyDataConfirmButton_Click()
        {
            // Reloads the section whose load failed, which is not necessarily the active one.
            await LoadListItemsAsync(_EventListStatus);
        }

        public void DialogSurveyDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = (e.SelectedItem as SurveyDto);

            // Clearing the selection lets the same survey be tapped again; the handler then runs
            // once more with a null item and returns.
            ActiveItemsListView.SelectedItem = null;

            if (selectedItem == null)
                return;

            // SurveyList is passed as the source page, together with the row's Id, SurveyId and
            // SurveyName.
            Application.Current.MainPage = new SurveyPage(selectedItem.Id, selectedItem.SurveyId, selectedItem.SurveyName, EnvConsts.AppPage.SurveyList);
        }

        /// <summary>
        /// A section's header collapses it when it is open, and loads and opens it otherwise.
        /// </summary>
        void ToggleSection(View itemsStack, Image hideshowimage, EnvConsts.EventListStatus eventListStatus)
        {
            // Tapping an open section's header just closes it, without reloading; tapping a closed
            // one runs LoadListItemsAsync, which also closes whichever other section was open.
            if (itemsStack.IsVisible)
            {
                itemsStack.IsVisible = false;
                hideshowimage.Source = plusicon;
            }
            else
            {
                // This call is not awaited, so the header click returns while the load is still
                // running.
                LoadListItemsAsync(eventListStatus);
            }
        }

        private void activeListButton_Clicked(object sender, EventArgs e)
        {
            ToggleSection(ActiveItemsStack, hideshowimage1, EnvConsts.EventListStatus.ActiveEvents);
        }

        private void completedListButton_Clicked(object sender, EventArgs e)
        {
            ToggleSection(CompletedItemsStack, hideshowimage2, EnvConsts.EventListStatus.ComletedEvents);
        }

        private void upcomingListButton_Clicked(object sender, EventArgs e)
        {
            ToggleSection(UpcomingItemsStack, hideshowimage3, EnvConsts.EventListStatus.UpcomingEvents);
        }
    }
}
