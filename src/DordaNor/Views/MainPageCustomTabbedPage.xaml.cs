/*
 * Builds the same bottom-tab shell as MainPage on a CustomTabbedPage: the Android tab bar sits at
 * the bottom, swiping is off, the outer navigation bar is hidden and a MainMenu is pushed into the
 * Main navigation page kept in _main. Here a tab change only clears isFirstLoad, so selecting tab
 * 2 does not reset Main; ReturnHome does that when called. The back button needs two presses
 * within 2.5 seconds to exit.
 */
using DordaNor.libs;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using static DordaNor.libs.EnvController.EnvConsts;
using DordaNor.libs.CustomControls;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageCustomTabbedPage : CustomTabbedPage
    {
        public NavigationPage _main;
        bool isFirstLoad = false;
        EnvConsts.AppPage AppPageType;
        bool ForceNewToken;
        long lastPress = 0; //exit control

     
        public MainPageCustomTabbedPage(EnvConsts.AppPage _appPageType = EnvConsts.AppPage.None, bool _forceNewToken = false)
        {
            //define XAML file
            InitializeComponent();
            this.ForceNewToken = _forceNewToken;
            this.isFirstLoad = true;
            this.AppPageType = _appPageType;
            // set tool bar to bottom
            this.On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            this.On<Xamarin.Forms.PlatformConfiguration.Android>().SetIsSwipePagingEnabled(false);
            NavigationPage.SetHasNavigationBar(this, false);
            _main = this.Main;
            _main.PushAsync(new MainMenu(_appPageType, this.ForceNewToken), true);


            CurrentPageChanged += MainPage_CurrentPageChanged;
        }
        

    
        
        private void MainPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // The first event clears the flag; every later event returns without doing anything.
            if (isFirstLoad)
            {
                isFirstLoad = false;
                return;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on each appearance, so the page returns to the tab at index 2; fewer than three
            // tabs makes this throw.
            CurrentPage = Children[2];
        }
        public void ReturnHome()
        {

            // Removes pages from the top down to index 1, keeping the root, and logs once per
            // removed page.
            for (int counter = _main.Navigation.NavigationStack.Count - 1; counter > 0; counter--)
            {
                _main.Navigation.RemovePage(_main.Navigation.NavigationStack[counter]);
                Logger.AddDeviceLog(this, "Pressed middle");
            }
        }
        protected override bool OnBackButtonPressed() // Block back-button
        {
            long currentPress = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            // The first press, or one more than 2500 ms after the last hint, shows the hint and is
            // consumed; a second press inside that window gets the default handling.
            if (currentPress - lastPress > 2500)
            {

                DependencyService.Get<IMessage>().LongAlert(MobileResource.CikmakIcinTekrarBasin);

                lastPress = currentPress;
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }

        }

    }
}
