/*
 * Shows a web player sized for a turned screen; going back asks a platform orientation service for
 * portrait, then replaces the app's main page with the container page.
 */
namespace DordaNor.Samples {
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OritentationChangedPage : Xamarin.Forms.ContentPage {
        
        public OritentationChangedPage() {
            this.InitializeComponent();
            // Width and height are swapped: if DEVICEWIDTH is 360 and DEVICEHEIGHT 640, the player
            // requests 640 wide by 360 high.
            webViewPlayer.WidthRequest = DordaNor.libs.AppSettings.DEVICEHEIGHT;
            webViewPlayer.HeightRequest = DordaNor.libs.AppSettings.DEVICEWIDTH;
            webViewPlayer.Source = "http://192.168.1.160/TestScormFiles/Scorm_Sco910000eff1/story.html";
        }
        
        void ImgBack_Clicked(object sender, System.EventArgs e) {
            Xamarin.Forms.DependencyService.Get<DordaNor.libs.AppInterface.IOrientationService>().Portrait();
            // This replaces the main page instead of popping a navigation stack.
            Xamarin.Forms.Application.Current.MainPage = new OritentationContainerPage();
        }
        
        void WebViewPlayer_Navigating(object sender, Xamarin.Forms.WebNavigatingEventArgs e) {
        }
        
        void WebViewPlayer_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e) {
        }
    }
}
