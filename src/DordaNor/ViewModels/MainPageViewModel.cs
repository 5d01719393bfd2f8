/*
 * Downloads the logged-in user's field configuration from the service, then returns to the home
 * page. SynchronizeSettings pings the service, downloads and parses the settings JSON, and adopts
 * it in DordaNorApp.FieldsConfig and in stored Settings only when its version is not older than
 * the current one. SynchronizeCommand simply awaits that method. The constructor does not use its
 * navigation argument.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using dordaNor.Helpers;
using dordaNor.Services.Interfaces;
using dordaNor.Views;
using GalaSoft.MvvmLight.Ioc;
using Xamarin.Forms;
namespace dordaNor.ViewModels
{
    public class MainPageViewModel : BaseViewModel
    {
        public MainPageViewModel(INavigation navigation)
        {

        }

        public async Task<bool> SynchronizeSettings()
        {
            try
            {
                IEnvServiceAgent agent = SimpleIoc.Default.GetInstance<IEnvServiceAgent>();
                bool isOk = await agent.Ping();

                if (isOk)
                 {
                        // The login of DordaNorApp.LoginUser is appended to the request path, so a
                        // user must be logged in.
                        Stream file = await agent.GetData<Stream>($"DownloadSettingsFileForUser/settings.json&" + DordaNorApp.LoginUser.Login);
                        string jsonString = "";
                        // Disposing the reader also closes the downloaded stream.
                        using (StreamReader reader = new StreamReader(file))
                        {
                            jsonString = reader.ReadToEnd();
                        }
                        // Malformed JSON or a version string that Version cannot parse throws into
                        // the catch below, and the current configuration is kept.
                        FieldsConfiguration fieldsConfig = FieldsConfiguration.FromJson(jsonString);

                        // Versions are compared part by part, so 1.10 beats 1.9 and 1.2.0 does
                        // not beat 1.10; an equal version is accepted too.
                        if (new Version(fieldsConfig.Version) >= new Version(DordaNorApp.FieldsConfig.Version))
                        {
                            DordaNorApp.FieldsConfig = fieldsConfig;
                            Settings.FieldsConfiguration = jsonString;
                        }

                        

                         // This alert appears even when the downloaded version was older and was
                         // not adopted.
                         Create(async (token) =>
                         {
                             await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("SYNC_COMPLETE", "Synchronization complete."), "", "OK");
                             return;
                         });
                }
                else
                {
                     Create(async (token) =>
                     {
                         await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_PORTAL", "Your portal is not available."), "", "OK");
                         return;
                     });
                }

                // Both an adopted download and an unreachable portal end here and return true.
                // Only an exception returns false and skips the navigation.
                NavigationPage detailPage = new NavigationPage(new HomePage());
                Application.Current.MainPage = new MainPage();
                ((MasterDetailPage)Application.Current.MainPage).Detail = detailPage;
                   return true;
            }
            catch (Exception ex)
            {
                // Catches every failure in the block, including errors from Ping, the download or
                // parsing, and always shows the same message.
                Create(async (token) =>
                {
                    await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_LOGIN_DATA", "Your portal is during update.\nPlease, try again later."), "", "OK");
                    return;
                });
                return false;
            }
        }

        public ICommand SynchronizeCommand
        {
            get { 
                return new Command(async () =>
                {
                  await  SynchronizeSettings();
                });
            }
        }


    }
}
