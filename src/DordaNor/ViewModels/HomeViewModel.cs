/*
 * Supplies the home screen's localized labels and two navigation commands. Each command replaces
 * Application.Current.MainPage with a new MainPage, which drops the previous navigation stack. The
 * new page's Detail is a NavigationPage around either the document list for State or a DocView for
 * a new empty ScannedDoc flagged as new.
 */
using System.Windows.Input;
using dordaNor.Helpers;
using dordaNor.Views;
using Xamarin.Forms;

namespace dordaNor.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {

        /// <summary>
        /// Passed to DocsListView when ShowItemsCommand runs, so it must be set beforehand to pick
        /// the sent or temporary list.
        /// </summary>
        public bool State { get; set; }
        public HomeViewModel()
        {
            Title = "Zallaria mobile SCAN";
            TakePicture =  ResourceHelper.GetResource("TAKE_SCAN", "TAKE PICTURE OF DOCUMENT") ;
            MultiPageScan = ResourceHelper.GetResource("TAKE_MULTIPAGE_SCAN", "TAKE MULTIPAGE SCAN") ;
            TempList = ResourceHelper.GetResource("TEMP_DOCS", "Documents saved in application") ?? "";
            SentList = ResourceHelper.GetResource("SENT_DOCS", "Documents sent to systems") ?? "";
            Temp = ResourceHelper.GetResource("TEMP_DOCS_TITLE", "TEMPORARY") ?? "";
            Sent = ResourceHelper.GetResource("SENT_DOCS_TITLE", "SENT") ?? "";
        }

        public string TakePicture { get; set; }
        public string MultiPageScan { get; set; }
        public string TempList { get; set; }
        public string SentList { get; set; }
        public string Temp { get; set; }
        public string Sent { get; set; }
        public ICommand ShowItemsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    NavigationPage detailPage = new NavigationPage(new DocsListView(State));
                    Application.Current.MainPage = new MainPage();
                    ((MasterDetailPage)Application.Current.MainPage).Detail = detailPage;
                });
            }
        }

        public ICommand ShowDocScanCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The empty ScannedDoc gives DocViewModel a document whose State is false, so
                    // it opens editable.
                    NavigationPage detailPage = new NavigationPage(new DocView(new ScannedDoc(),true));
                    Application.Current.MainPage = new MainPage();
                    ((MasterDetailPage)Application.Current.MainPage).Detail = detailPage;
                });
            }
        }
    }
   
}
