using System;
using System.Threading.Tasks;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.MobileAppService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingListPage : ContentPage
    {
        private EventHandler ehandler1;

        public TrainingListPage()
        {
            InitializeComponent();

            Title = MobileResource.Egitimlerim;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Back from the content player, which returns to this list: the detail of the training
            // it was opened from is opened again. The detail page resets SelectedTrainingId, so the
            // list loads when the user comes back from there.
            if (AppSettings.SelectedTrainingId != 0)
            {
                await Navigation.PushAsync(new TrainingDetailPage(AppSettings.SelectedTrainingId, ""));
                return;
            }

            LoadListItemsAsync();
        }

        async Task LoadListItemsAsync()
        {
            loadingIndicator1.ShowIndicator = true;

            var myResult = await Task.Run(() => TrainingController.GetUserTrainingList());

            if (!myResult.success)
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari,
                    MobileResource.VerilerYuklenirkenHataOlustu + myResult.error.message,
                    MobileResource.TekrarDene, "", MobileResource.Kapat,
                    DialogTrainingDataConfirmButton_Click, DialogTrainingDataCancelButton_Click);
            }

            // A failed request, a null result and an empty list all show the same placeholder.
            bool noRecord = !myResult.success || myResult.result == null || myResult.result.Count == 0;

            ItemsListView.ItemsSource = noRecord ? null : myResult.result;
            ItemsListView.IsVisible = !noRecord;
            stackNoRecord.IsVisible = noRecord;

            loadingIndicator1.ShowIndicator = false;
        }

        private void ItemsListView_Refreshing(object sender, EventArgs e)
        {
            ItemsListView.IsRefreshing = false;
            LoadListItemsAsync();
        }

        public async void DialogTrainingDataConfirmButton_Click()
        {
            await LoadListItemsAsync();
        }

        public void DialogTrainingDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        private async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = (e.SelectedItem as MobileTrainingDto);

            // Clearing the selection lets the same training be tapped again; it raises this
            // handler once more with a null item.
            ItemsListView.SelectedItem = null;

            if (selectedItem == null)
                return;

            await Navigation.PushAsync(new TrainingDetailPage(selectedItem.TrainingId, selectedItem.Title));
        }
    }
}
