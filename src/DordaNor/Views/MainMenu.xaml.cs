/*
 * Main menu page that shows the signed-in user's name, email and profile picture, shows or hides
 * module buttons by tenant flags, and opens the module list pages. The constructor checks
 * connectivity first: when offline it shows dialog1 with a self-removing button handler, and when
 * online it calls LoadData, which fills the profile fields and then calls UpdateUserToken.
 * OnAppearing sets button visibility and, only on the first appearance after construction, opens
 * the page named by the constructor's page argument. Every click handler pushes its page onto the
 * navigation of the _main member of the MainPageCustomTabbedPage found first in the application
 * main page's navigation stack.
 */
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Models;
using DordaNor.Models.Dto;
using Plugin.Settings;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenu : ContentPage
    {
        /// <summary>
        /// Kept in a field so the lambda can unsubscribe itself from dialog1.ButtonClick when the
        /// dialog closes.
        /// </summary>
        private EventHandler ehandler1;
        /// <summary>
        /// Page to open automatically on appearing; OnAppearing resets it to None, so the jump
        /// happens only once.
        /// </summary>
        private EnvConsts.AppPage AppPageType;
        /// <summary>
        /// Read by UpdateUserToken; when false no token request is made.
        /// </summary>
        private bool ForceNewToken;
        public MainMenu(EnvConsts.AppPage _appPageType = EnvConsts.AppPage.None, bool _forceNewToken = false)
        {
            InitializeComponent();

            // Placeholders shown while offline or until LoadData replaces them for a logged-in
            // user.
            labelFullname.Text = "";
            labelEmailAddress.Text = "";
            imageProfile.Source = "user_profile_2.png";
            ForceNewToken = _forceNewToken;
            AppPageType = _appPageType;

            NavigationPage.SetHasNavigationBar(this, false);

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                dialog1.ParamConfirmCancelButtonText = Localization.MobileResource.Kapat;
                dialog1.ParamConfirmOKButtonText = Localization.MobileResource.KontrolEt;
                dialog1.ParamPopupMessage = Localization.MobileResource.InterneteBagliDegilsiniz_BaglantiAyarlarniziKontrolEtmelisiniz;
                dialog1.IsVisible = true;

                // The clicked button's CommandParameter is converted to an int and matched against
                // DialogAndConfirmButtonType. ConfirmOK closes the dialog only if a connection now
                // exists, so the user can press it again after fixing the connection;
                // ConfirmCancel always closes it; DialogOK and any other value leave it open.
                ehandler1 = (sender, e) =>
                {
                    switch (Convert.ToInt32((sender as Button).CommandParameter))
                    {
                        case (int)EnvConsts.DialogAndConfirmButtonType.ConfirmOK:
                            {
                                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                                {
                                    dialog1.ButtonClick -= ehandler1;
                                    dialog1.IsVisible = false;
                                }
                                break;

                            }
                        case (int)EnvConsts.DialogAndConfirmButtonType.ConfirmCancel:
                            {
                                dialog1.ButtonClick -= ehandler1;
                                dialog1.IsVisible = false;
                                break;
                            }
                        case (int)EnvConsts.DialogAndConfirmButtonType.DialogOK:
                        default:
                            break;
                    }

                };

                dialog1.ButtonClick += ehandler1;
            }
            else
            {
                LoadData();
            }
        }

        private void LoadData()
        {
            // When no user is logged in, the blank labels and default image set in the constructor
            // remain.
            if (AppSettings.isLoggedIn())
            {
                labelFullname.Text = AppSettings.FULLNAME;
                labelEmailAddress.Text = AppSettings.USEREMAILADDRESS;
                // The stored base64 text is turned into an image source; a null result falls back
                // to the bundled default image.
                imageProfile.Source = AppSettings.USERPROFILEIMAGEBASE64STRING.GetImageSourceFromBase64String();
                if (imageProfile.Source == null)
                {
                    imageProfile.Source = "user_profile_2.png";
                }

                UpdateUserToken();
            }
        }

        /// <summary>
        /// Both calls run on the thread pool and the page resumes after each await. A refresh that
        /// fails or returns false clears the stored user information and replaces the main page
        /// with Login; after a successful refresh the environment settings are fetched, and the
        /// loading indicator is hidden whatever that fetch returns.
        /// </summary>
        private async void UpdateUserToken()
        {
            if (ForceNewToken)
            {
                this.loadingIndicator1.ShowIndicator = true;
                var tokenResponse = await System.Threading.Tasks.Task.Run(() => UserController.UpdateUserToken());
                if (tokenResponse.success == true && tokenResponse.result == true)
                {
                    var settingsResponse = await System.Threading.Tasks.Task.Run(() => SettingsController.GetEnvSettings());
                    if (settingsResponse.success == true)
                    {
                        this.loadingIndicator1.ShowIndicator = false;
                    }
                    else
                    {
                        this.loadingIndicator1.ShowIndicator = false;
                    }
                }
                else
                {
                    this.loadingIndicator1.ShowIndicator = false;
                    XamExtensions.ClearUserInformationsForLogout();
                    Xamarin.Forms.Application.Current.MainPage = new Login();
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Flags are read on each appearance, so changed tenant settings take effect when the
            // page is shown again.
            gridExamsButton.IsVisible = AppSettings.TENANTHASMES;
            gridSurveysButton.IsVisible = AppSettings.TENANTHASSURVEY;
            gridTaskButton.IsVisible = AppSettings.TENANTHASTASK;
            gridTrainingsButton.IsVisible = AppSettings.TENANTHASLMS;
            gridVirtualClassButton.IsVisible = AppSettings.TENANTHASVIRTUALCLASS;


            // The click handlers are called with null sender and arguments; none of them reads
            // either.
            switch (AppPageType)
            {
                case EnvConsts.AppPage.None:
                    break;

                case EnvConsts.AppPage.TrainingList:
                    Lessons_Clicked(null, null);
                    break;

                case EnvConsts.AppPage.ExamList:
                    Exams_Clicked(null, null);
                    break;

                case EnvConsts.AppPage.SurveyList:
                    Surveys_Clicked(null, null);
                    break;

                case EnvConsts.AppPage.TaskList:
                    Tasks_Clicked(null, null);
                    break;

                case EnvConsts.AppPage.VirtualClass:
                    btnVc_Clicked(null, null);
                    break;
            }

            // Cleared so returning to this page later does not reopen the same list.
            AppPageType = EnvConsts.AppPage.None;
        }

        private async void Lessons_Clicked(object sender, EventArgs e)
        {
            // The cast throws if the first page in the navigation stack is not a
            // MainPageCustomTabbedPage, and First throws if the stack is empty.
            await ((MainPageCustomTabbedPage)(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.First()))._main.Navigation.PushAsync(new TrainingListPage(), true);
        }

        private async void Exams_Clicked(object sender, EventArgs e)
        {
            await ((MainPageCustomTabbedPage)(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.First()))._main.Navigation.PushAsync(new Exams(), true);
        }

        private async void Surveys_Clicked(object sender, EventArgs e)
        {
            await ((MainPageCustomTabbedPage)(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.First()))._main.Navigation.PushAsync(new Surveys(), true);
        }

        private async void Tasks_Clicked(object sender, EventArgs e)
        {
            await ((MainPageCustomTabbedPage)(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.First()))._main.Navigation.PushAsync(new TaskListPage(), true);
        }

        private async void btnVc_Clicked(object sender, EventArgs e)
        {
            await ((MainPageCustomTabbedPage)(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.First()))._main.Navigation.PushAsync(new VirtualClassListPage(), true);
        }
        
    }
}
