/*
 * Plays a training item's content in a web view and manages a collapsible title bar above it. The
 * constructor builds a SCORM 2004 player URL from an encrypted, URL-encoded token, the tenant API
 * base URL, a unique query value and the screen size, with width and height swapped for landscape.
 * After the web view finishes navigating, the 56-high title bar collapses after five seconds; the
 * open button toggles it, and each reopening schedules another collapse. The back button records a
 * change set for the item, then replaces the app's main page with the training list. Leaving a
 * landscape page requests portrait orientation again.
 */
using System;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Models.Dto.TrainingDto;
using DordaNor.Models.MobileAppService;
using DordaNor.libs.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views.ItemPlayer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentPlayPage : BaseContentPage
    {
        private MobileTrainingItemDto trainingItem;
        private long TrainingId;
        private string contenturl;
        private AppConstants.Oritentation oritentation;

        /// <summary>
        /// On iOS the real-pixel settings supply the dimensions. In landscape they are swapped, so
        /// a 375 by 812 device gives an 812 wide by 375 high web view.
        /// </summary>
        public ContentPlayPage(MobileTrainingItemDto _trainingItem,long _trainingId,AppConstants.Oritentation _oritentation)
        {
            InitializeComponent();

            oritentation = _oritentation;
            int devicewidth = AppSettings.DEVICEWIDTH;
            if (AppSettings.DEVICETYPE == "ios")
            {
                devicewidth = AppSettings.DEVICEWIDTHREALPIXEL;
            }

            int deviceheight = AppSettings.DEVICEHEIGHT;
            if (AppSettings.DEVICETYPE == "ios")
            {
                deviceheight = AppSettings.DEVICEHEIGHTREALPIXEL;
            }
                        
            if (oritentation == AppConstants.Oritentation.Portrait)
            {
                webViewPlayer.WidthRequest = devicewidth;
                webViewPlayer.HeightRequest = deviceheight;
            }
            else
            {
                webViewPlayer.WidthRequest = deviceheight;
                webViewPlayer.HeightRequest = devicewidth;                
            }

            // Only the two SCORM 2004 content types set a URL; any other type leaves this empty
            // string as the web view's source.
            contenturl = "";
            TrainingId = _trainingId;
            trainingItem = _trainingItem;
            labelContentTitle.Text = trainingItem.Title;
            switch (trainingItem.TrainingItemContentDetail.ContentType)
            {
                case EnvConsts.ContentType.Scorm2004_4:
                case EnvConsts.ContentType.Scorm2004_3:
                    {
                        // The ScormODM data is encrypted with the pass phrase and URL-encoded so
                        // the token can sit in the query string.
                        string encripToken = XamExtensions.UrlEncode(SecurityHelper.GenerateEncryptedToken<ScormODMDetailedDto>(trainingItem.ScormODM, AppConstants.PassPhrase));
                        
                        if (oritentation == AppConstants.Oritentation.Portrait)
                        {
                            encripToken = XamExtensions.UrlEncode(SecurityHelper.GenerateEncryptedToken<ScormODMDetailedDto>(trainingItem.ScormODM, AppConstants.PassPhrase));
                            // The q value joins a new GUID with the UTC tick count, so every page
                            // load requests a distinct URL. The width and height sent match the
                            // sizes requested for the web view.
                            contenturl = AppConstants.EnvSettings.ScormRootPath + "ScormPlayer/ScormPlayer2004.html?token=" +
                                encripToken + "&url=" + AppSettings.TENANTAPIBASEURL + "&q=" + Guid.NewGuid() + DateTime.UtcNow.Ticks  + "&width=" + devicewidth.ToString() + "&height=" + deviceheight.ToString();
                        }
                        else
                        {
                            contenturl = AppConstants.EnvSettings.ScormRootPath + "ScormPlayer/ScormPlayer2004.html?token=" +
                               encripToken + "&url=" + AppSettings.TENANTAPIBASEURL + "&q=" + Guid.NewGuid() + DateTime.UtcNow.Ticks + "&width=" + deviceheight.ToString() + "&height=" + devicewidth.ToString();                            
                        }
                        break;
                    }
                
            }
            
            // The indicator stays visible until the Navigated handler hides it.
            loadingIndicator1.ShowIndicator = true;
            webViewPlayer.Source = contenturl;
        }

        private void WebViewPlayer_Navigating(object sender, WebNavigatingEventArgs e)
        {

        }

        /// <summary>
        /// Runs once the page has loaded, so the title bar's five-second countdown starts only
        /// after the content is shown.
        /// </summary>
        private void WebViewPlayer_Navigated(object sender, WebNavigatedEventArgs e)
        {
            loadingIndicator1.ShowIndicator = false;
            CloseContentTitleBar();                        
        }

        private void CloseContentTitleBar()
        {
            // Returning false from the callback makes the timer fire once instead of repeating.
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(5), () => {                                
                // Only a bar that is still open is collapsed; one closed meanwhile stays closed.
                if (stackContentTitle.HeightRequest > 0)
                    AnimateContentTitleBar();
                return false;
            });                        
        }

        /// <summary>
        /// Toggles on the current height: a bar taller than zero animates from 56 to -1 with its
        /// back image and label hidden at once; otherwise it grows from -1 to 56 and shows them
        /// after 1100 ms, just after the 1000 ms animation ends. At 16 ms per frame the animation
        /// takes about 62 frames.
        /// </summary>
        private void AnimateContentTitleBar()
        {
            double fromheight = 56;
            double toheight = 0;
            if (stackContentTitle.HeightRequest > 0)
            {
                fromheight = 56;
                toheight = -1;
                imgBack.IsVisible = false;
                labelContentTitle.IsVisible = false;
            }
            else
            {
                fromheight = -1;
                toheight = 56;

                
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(1100), () => {                                                            
                    imgBack.IsVisible = true;
                    labelContentTitle.IsVisible = true;
                    return false;
                });
            }

            uint rate = 16;
            uint length = 1000;

            Action<double> callback = input => stackContentTitle.HeightRequest = input;
            stackContentTitle.Animate("stackToggle", callback, fromheight, toheight, rate, length);

            // An opened bar schedules its own collapse five seconds later.
            if(toheight > 0)
            {
                CloseContentTitleBar();
            }
        }

        /// <summary>
        /// The change set is awaited before navigating, and the indicator covers the wait. A new
        /// NavigationPage becomes the root, dropping this page from the stack.
        /// </summary>
        private async void ImgBack_Clicked(object sender, EventArgs e)
        {
            loadingIndicator1.ShowIndicator = true;
            await TrainingController.TrainingParticipantItemChangeSet(TrainingId, trainingItem.TrainingItemId);            
            loadingIndicator1.ShowIndicator = false;
            Application.Current.MainPage = new NavigationPage(new MainPageCustomTabbedPage(EnvConsts.AppPage.TrainingList, false));
        }

        /// <summary>
        /// Each appearance resets the bar to its full 56 height. In landscape its width comes from
        /// the device height, because the screen is rotated.
        /// </summary>
        protected override void OnAppearing()
        {
            int deviceheight = AppSettings.DEVICEHEIGHT;
                        
            if (AppSettings.DEVICETYPE == "ios")
            {
                deviceheight = AppSettings.DEVICEHEIGHTREALPIXEL;
            }

            stackContentTitle.HeightRequest = 56;
            if (oritentation == AppConstants.Oritentation.Lanscape)
            {                
                stackContentTitle.WidthRequest = deviceheight;
            }
            else
            {                
                int devicewidth = AppSettings.DEVICEWIDTH;
                if (AppSettings.DEVICETYPE == "ios")
                {
                    devicewidth = AppSettings.DEVICEWIDTHREALPIXEL;
                }

                stackContentTitle.WidthRequest = devicewidth;
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Any failure getting or calling the orientation service is swallowed so that
        /// base.OnDisappearing still runs.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                if (oritentation == AppConstants.Oritentation.Lanscape)
                {
                    DependencyService.Get<DordaNor.libs.AppInterface.IOrientationService>().Portrait();
                }
            }
            catch (Exception)
            {
            }
            base.OnDisappearing();            
        }

        /// <summary>
        /// Opens a collapsed bar or closes an open one, depending on its current height.
        /// </summary>
        private void ButtonOpenContentTitleBar_Clicked(object sender, EventArgs e)
        {
            AnimateContentTitleBar();            
        }
    }
}
