/*
 * Loads the user's active tasks from TaskController on a worker thread whenever the page appears
 * or the list is pulled, and shows either the list or a no-record panel. If the load fails, a
 * dialog offers retry, which reloads, or close, which only hides the busy indicator. A tapped task
 * replaces the main page with a TaskPage.
 */
using System;
using System.Threading.Tasks;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.Dto.TaskDto;
using DordaNor.Views.ItemPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskListPage : ContentPage
    {
        private EventHandler ehandler1;

        public TaskListPage()
        {
            InitializeComponent();

            Title = MobileResource.Gorevlerim;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadListItemsAsync();
        }

        async Task LoadListItemsAsync()
        {
            loadingIndicator1.ShowIndicator = true;

            var myResult = await Task.Run(() => TaskController.GetActiveTasks());

            if (!myResult.success)
            {
                // The dialog does not end the method; the failed result then takes the no-record
                // path below.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari,
                    MobileResource.VerilerYuklenirkenHataOlustu + myResult.error.message,
                    MobileResource.TekrarDene, "", MobileResource.Kapat,
                    DialogTaskDataConfirmButton_Click, DialogTaskDataCancelButton_Click);
            }

            // One flag drives all three controls: a failure, a null result or zero tasks each
            // clear the list's source and show the no-record panel, so rows from an earlier load
            // do not remain.
            bool noRecord = !myResult.success || myResult.result == null || myResult.result.Count == 0;

            ItemsListView.ItemsSource = noRecord ? null : myResult.result;
            ItemsListView.IsVisible = !noRecord;
            stackNoRecord.IsVisible = noRecord;

            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_Refreshing(object sender, EventArgs e)
        {
            // The list's own pull spinner is stopped at once; loadingIndicator1 shows the reload's
            // progress instead.
            ItemsListView.IsRefreshing = false;
            LoadListItemsAsync();
        }

        public async void DialogTaskDataConfirmButton_Click()
        {
            await LoadListItemsAsync();
        }

        public void DialogTaskDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = (e.SelectedItem as TaskDtoForListView);

            // Clearing the selection lets the same task be tapped again; it raises this handler
            // once more with a null item.
            ItemsListView.SelectedItem = null;

            if (selectedItem == null)
                return;

            // Like the other item pages, the task page replaces the main page and returns to this
            // list through the tabbed page.
            Application.Current.MainPage = new TaskPage(selectedItem.TaskAssignmentId, selectedItem.TaskID, selectedItem.Title, EnvConsts.AppPage.TaskList);
        }
    }
}
