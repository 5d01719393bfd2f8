/*
 * Shows one virtual class's details. The constructor starts a background fetch by id, which fills
 * a web view with the room information HTML and sets the page title, or shows a retry/close dialog
 * on failure. Retrying runs the same load again. The approve button opens the room invite link in
 * the system launcher, and cancel rebuilds the app's main page at the list page chosen at
 * construction.
 */
using DordaNor.libs.EnvController;
using DordaNor.libs;
using DordaNor.libs.Extensions;

using DordaNor.Localization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views.ItemPlayer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualClassDetailPage : ContentPage
    {
        private long Id;
        private Models.Dto.VirtualClassDto.MyVirtualClassDto virtualClassDto;
        private EventHandler ehandler1;
        /// <summary>
        /// Selects which page the cancel button returns to.
        /// </summary>
        private EnvConsts.AppPage listPageType;

        public VirtualClassDetailPage(long _Id, string vcName, EnvConsts.AppPage _listPageType)
        {
            InitializeComponent();
            Id = _Id;
            titleText.Text = vcName;
            listPageType = _listPageType;

            LoadVcData();

        }

        /// <summary>
        /// This is async void so the constructor can start it without awaiting, and it keeps the
        /// loading indicator on until the fetch finishes.
        /// </summary>
        private async void LoadVcData()
        {
            loadingIndicator1.ShowIndicator = true;

            webviewInformationText.Source = null;

            var response = await Task.Run(() => VirtualClassController.GetVirtualClassDetails(Id));

            if (response.success)
            {
                // Only the first entry of the result list is used.
                virtualClassDto = response.result[0];

                webviewInformationText.Source = virtualClassDto.RoomInformationText.ToHtmlWebViewSource();

                // The meeting name is preferred, and the room assignment name is used when the
                // meeting name is null or empty.
                Title = String.IsNullOrEmpty(virtualClassDto.MeetingName) ? virtualClassDto.RoomAssignmentName : virtualClassDto.MeetingName;

            }
            else
            {
                dialog1.ShowCustomDialog(ehandler1, MobileResource.Uyari,
                    MobileResource.VerilerYuklenirkenHataOlustu + response.error.message,
                    MobileResource.TekrarDene, "", MobileResource.Kapat,
                        DialogVcDataConfirmButton_Click,
                        DialogVcDataCancelButton_Click);
            }

            loadingIndicator1.ShowIndicator = false;
        }

        public void DialogVcDataConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;

            LoadVcData();

        }

        public void DialogVcDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        private void GoToListPage()
        {
            // This replaces the whole main page and its navigation stack instead of popping back.
            Application.Current.MainPage = new NavigationPage(
                new MainPageCustomTabbedPage(listPageType, false));
        }

        private void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            GoToListPage();
        }

        private async void ButtonApprove_Clicked(object sender, EventArgs e)
        {
            // This does nothing until the details have loaded or when there is no invite path.
            if (virtualClassDto == null || String.IsNullOrEmpty(virtualClassDto.RoomInviteUrl))
                return;

            // Leading slashes are stripped before the path is appended to the tenant base URL, so
            // "/room/5" becomes "room/5".
            await Xamarin.Essentials.Launcher.OpenAsync(AppSettings.TENANTAPIBASEURL + virtualClassDto.RoomInviteUrl.TrimStart('/'));
        }
    }
}
