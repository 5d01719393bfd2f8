/*
 * Shows either an HTML text (contact or about, from tenant settings with resource fallbacks) or a
 * web address in a web view sized to the device. The constructors set the fields that
 * LoadHtmlContent reads to pick the title and source. While browsing, links whose scheme is in a
 * configured prefix list are handed to the device to launch instead of being loaded. The back
 * button clears the view and replaces the app's main page, choosing it by login state.
 */
using System;
using System.Linq;
using DordaNor.libs;
using DordaNor.libs.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DordaNor.libs.EnvController.EnvConsts;
using Plugin.DeviceInfo;
using Microsoft.AspNetCore.Http.Features;
using Xamarin.Essentials;
using DordaNor.libs.AppInterface;
using static DordaNor.libs.AppConstants;
using DordaNor.Localization;
using DordaNor.Controls;
using Flurl;
using System.Net.Http;
using Flurl.Http;

namespace DordaNor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShowHtmlContentPage : BaseContentPage
	{
        HtmlContentType htmlContentType;
        bool showTopNavBar;
        string openThisUrl;
        string pageTitle;

        /// <summary>
        /// Parameterless form defaults to the contact content without the top bar; openThisUrl and
        /// pageTitle stay null.
        /// </summary>
        public ShowHtmlContentPage()
		{
            htmlContentType = HtmlContentType.Iletisim;
            showTopNavBar = false;
            InitializeComponent();
			LoadHtmlContent();
        }

        public ShowHtmlContentPage(HtmlContentType _htmlContentType, bool _showTopNavBar = false, string _openThisUrl = "", string _pageTitle="")
        {
			// Controls must exist and all fields must be set before LoadHtmlContent runs, because
			// it writes to labelContentTitle, stackNavBar and webViewPlayer and reads every field.
			InitializeComponent();
            htmlContentType = _htmlContentType;
            showTopNavBar = _showTopNavBar;
            openThisUrl = _openThisUrl;
            pageTitle = _pageTitle;

            LoadHtmlContent();
        }

        void LoadHtmlContent()
        {
            int displayHeight = AppSettings.DEVICEHEIGHT;

            // On iOS the real-pixel height replaces the default device height.
            if (AppSettings.DEVICETYPE == "ios")
            {
                displayHeight = AppSettings.DEVICEHEIGHTREALPIXEL;
            }

            string HtmlContent = "";
            switch (htmlContentType)
            {
                case HtmlContentType.Iletisim:
                    labelContentTitle.Text = MobileResource.IletisimBilgileri;
                    // An empty or null tenant value falls back to the bundled resource HTML.
                    HtmlContent = string.IsNullOrEmpty(AppSettings.TENANTCONTACT) ? MobileResource.Iletisim_HtmlContent : AppSettings.TENANTCONTACT;
                    break;
                case HtmlContentType.Hakkimizda:
                    labelContentTitle.Text = MobileResource.Hakkimizda;
                    HtmlContent = (string.IsNullOrEmpty(AppSettings.TENANTABOUT)) ? MobileResource.Hakkimizda_HtmlContent : AppSettings.TENANTABOUT;
                    // The placeholder becomes the device width minus 60, so a width of 400 inserts
                    // "340".
                    HtmlContent = HtmlContent.Replace("{{device_width}}", (AppSettings.DEVICEWIDTH - 60).ToString());
                    break;
                case HtmlContentType.EdevletBasvuru:
                    labelContentTitle.Text = "e-Devlet" ;
                    HtmlContent = "https://turkiye.gov.tr/afad-gonulluluk-basvurusu-ve-takibi";
                    break;
                // Any other type only sets a title and source when a URL was passed; otherwise
                // HtmlContent stays empty and the title is left as it was.
                default:
                    if(!string.IsNullOrEmpty(openThisUrl))
                    {
                        labelContentTitle.Text = pageTitle;
                        HtmlContent = openThisUrl;
                    }
                    break;
            }

            stackNavBar.IsVisible = true;
                                                             
            webViewPlayer.WidthRequest = AppSettings.DEVICEWIDTH;
            if (AppSettings.DEVICETYPE == "ios")
            {
                webViewPlayer.WidthRequest = AppSettings.DEVICEWIDTHREALPIXEL;
            }
            // The top bar takes 70 units, so a display height of 800 gives 730.
            webViewPlayer.HeightRequest = showTopNavBar ? displayHeight - 70 : displayHeight;
            // Only the e-Devlet case, or None with a non-empty address, is loaded as a URL; every
            // other case, including an empty string, is rendered as HTML.
            if (htmlContentType == HtmlContentType.EdevletBasvuru || (htmlContentType == HtmlContentType.None && !string.IsNullOrEmpty(HtmlContent)))
            {
                webViewPlayer.Source = HtmlContent;
            }
            else
            {
                webViewPlayer.Source = HtmlContent.ToHtmlWebViewSource(); 
            }
        }

        async void WebViewPlayer_Navigating(System.Object sender, WebNavigatingEventArgs e)
        {
            // The URL is lower-cased and matched against each prefix followed by a colon, so
            // prefix "tel" matches "TEL:123".
            if (SettingConstants.HTML_HREF_PREFIXes.Where(a => 
                                                          e.Url.ToLower().StartsWith(a + ":")).Count() > 0)
            {
                // if url is any HREF protocol prefix
                await DependencyService.Get<IDevice>().LaunchApp(e.Url);
                // Cancelling stops the web view from trying to load the scheme itself.
                e.Cancel = true;
                webViewPlayer.Reload(); //restore state
            }

        }

        void WebViewPlayer_Navigated(System.Object sender, WebNavigatedEventArgs e)
        {
            
        }

        private void ButtonBack_Clicked(object sender, EventArgs e)
        {
            // Loading empty HTML clears the page before the main page is replaced.
            webViewPlayer.Source = "".ToHtmlWebViewSource();
            if (AppSettings.isLoggedIn())
            {
                Application.Current.MainPage = new NavigationPage(new MainPageCustomTabbedPage(AppPage.None, false));
            }
            else
            {
                Application.Current.MainPage = new Login();
            }
        }
    }
}
