/*
 * Loads the user's active exams from ExamController on a worker thread when the page appears or
 * the list is pulled, and shows either the list or a no-record panel. If the load fails, a dialog
 * offers retry, which reloads, or close, which only hides the busy indicator. A tapped exam
 * replaces the application's main page with an ExamPage for that exam.
 */
using System;
using System.Threading.Tasks;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.Dto.ExamDto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    /// <summary>
    /// The user's exams; a tap opens the exam.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Exams : ContentPage
    {
        private EventHandler ehandler1;

        public Exams()
        {
            InitializeComponent();

            Title = MobileResource.Sinavlarim;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadListItemsAsync();
        }

        async Task LoadListItemsAsync()
        {
            loadingIndicator1.ShowIndicator = true;

            // The controller call runs off the UI thread, and the await resumes on it, so the
            // controls below can be set safely afterwards.
            var myResult = await Task.Run(() => ExamController.GetActiveExams());

            if (!myResult.success)
            {
                // The dialog is shown and the method carries on, so a failed result also falls
                // into the no-record branch below and the empty panel sits behind the dialog.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari,
                    MobileResource.VerilerYuklenirkenHataOlustu + myResult.error.message,
                    MobileResource.TekrarDene, "", MobileResource.Kapat,
                    DialogExamDataConfirmButton_Click, DialogExamDataCancelButton_Click);
            }

            if (!myResult.success || myResult.result == null || myResult.result.Count == 0)
            {
                ItemsListView.IsVisible = false;
                stackNoRecord.IsVisible = true;
            }
            else
            {
                ItemsListView.IsVisible = true;
                stackNoRecord.IsVisible = false;

                ItemsListView.ItemsSource = myResult.result;
            }

            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_Refreshing(object sender, EventArgs e)
        {
            ItemsListView.IsRefreshing = false;
            LoadListItemsAsync();
        }

        public async void DialogExamDataConfirmButton_Click()
        {
            await LoadListItemsAsync();
        }

        public void DialogExamDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = (e.SelectedItem as ExamDtoForListView);

            // Clearing the selection lets the same exam be tapped again; this raises the handler
            // once more with a null item, which returns at the check below.
            ItemsListView.SelectedItem = null;

            if (selectedItem == null)
                return;

            // ExamList is passed as the source page, along with the row's Id, ExamId and ExamName.
            Application.Current.MainPage = new ExamPage(selectedItem.Id, selectedItem.ExamId, selectedItem.ExamName, EnvConsts.AppPage.ExamList);
        }
    }
}
