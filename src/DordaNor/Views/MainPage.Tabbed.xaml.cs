/*
 * Hosts the bottom-tab shell. The constructor moves the Android tab bar to the bottom, blocks
 * swiping, hides the outer navigation bar and pushes a MainMenu into the Main navigation page kept
 * in _main. Each appearance selects tab 2, and a later switch to that tab resets Main to a fresh
 * menu.
 */
using DordaNor.libs;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    /*
    This page created for support Menu Page/Android
    this solution created for support default tabbed page ui.
    this solution works with default effects style
    */

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : Xamarin.Forms.TabbedPage
    {
        public NavigationPage _main;
        /// <summary>
        /// Ensures that only the first CurrentPageChanged event skips the home reset.
        /// </summary>
        bool isFirstLoad = false;
        EnvConsts.AppPage AppPageType;
        bool ForceNewToken;
        /// <summary>
        /// Millisecond time of the last exit hint; starting at 0 makes the first back press always
        /// show the hint.
        /// </summary>
        long lastPress = 0; //exit control

        public MainPage(EnvConsts.AppPage _appPageType = EnvConsts.AppPage.None, bool _forceNewToken = false)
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
            int pageIndex = Children.IndexOf(CurrentPage);

            if (isFirstLoad)
            {
                isFirstLoad = false;
                return;
            }

            // After the first event, selecting index 2 empties Main down to its root and pushes a
            // new MainMenu with default arguments, so the home tab always starts fresh.
            if (pageIndex == 2) //Home index on Controls/Bottom Controls/Tabbed Page/Page index
            {
                //download and refresh to navigation stack
                ReturnHome();
                _main.PushAsync(new MainMenu(), true);
            }

            Logger.AddDeviceLog(this, "Page No:" + pageIndex);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Needs at least three tabs, or this index throws.
            CurrentPage = Children[2];
        }
        public void ReturnHome()
        {

            // Goes top-down to index 1, so the root at index 0 stays and a removal never shifts an
            // index still to be visited; a stack of 4 loses indices 3, 2 and 1.
            for (int counter = _main.Navigation.NavigationStack.Count - 1; counter > 0; counter--)
            {
                _main.Navigation.RemovePage(_main.Navigation.NavigationStack[counter]);
                Logger.AddDeviceLog(this, "Pressed middle");
            }
        }
        protected override bool OnBackButtonPressed() // Block back-button
        {
            long currentPress = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            // A press more than 2500 ms after the last hint shows the hint and returns true to
            // stay open; a hint at 10000 ms followed by a press at 11500 ms gives 1500, so that
            // press falls to the default back handling.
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
