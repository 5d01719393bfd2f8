/*
 * Backs the account screen: it shows localized labels, lets the user pick a language and portal
 * address, and logs in to the portal through an IEnvServiceAgent taken from SimpleIoc. The
 * language and portal setters write straight to Settings, so edits persist as soon as they are
 * made. On the app's first load, the constructor pings a stored portal and opens HomePage if it
 * answers. LoginCommand runs LoginToPortal, which normalizes the URL, pings and logs in. On
 * success it stores the credentials and user id and replaces the main page; on failure it clears
 * the stored login data and shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;

using Acr.UserDialogs;

using GalaSoft.MvvmLight.Ioc;
using dordaNor.Items;
using dordaNor.Views;
using dordaNor.Services.Interfaces;
using Xamarin.Forms.Xaml;
using System.Resources;
using dordaNor.Helpers;

namespace dordaNor.ViewModels
{
    public class MyAccountViewModel : BaseViewModel
    {
        private            INavigation          _navigation;
        private            string               _portalUrl;
        private            bool                 _isAlive;
        private            Languages            _selectedLuanguage;

        /// <summary>
        /// Labels are resolved once here, so a later language change does not relabel this
        /// instance. Load runs only while FirsLoad is set, which is cleared right after, and it is
        /// started without being awaited, so the constructor returns before the ping ends.
        /// </summary>
        public MyAccountViewModel(INavigation navigation)
        {
            _navigation         = navigation;
            LogginUser          = new User();
            RemeberMe           = Settings.RememberMe;
            LoginTitle          = ResourceHelper.GetResource("LOGIN_TITLE","User name");
            PassTitle           = ResourceHelper.GetResource("PASSWORD","Password");
            PortalTitle         = ResourceHelper.GetResource("PORTAL_URL","Your portal eg. https://intranet.portal.com");
            Title               = ResourceHelper.GetResource("MY_ACCOUNT", "My account");
            Language            = ResourceHelper.GetResource("CHOOSE_LANG", "Choose application language");
            Login               = ResourceHelper.GetResource("SAVE_AND_LOGIN", "LOGIN");
            Back                = ResourceHelper.GetResource("HOME", "HOME");
            // Sets the backing field directly, so the stored language is shown without the setter
            // writing it back to Settings.
            LoadLanguages();

            if (RemeberMe)
            {
                LogginUser.Login = Settings.UserN;
                LogginUser.Pass = Settings.UserP;
            }
            _portalUrl = Settings.PortalUrl;
            if (DordaNorApp.FirsLoad)
            {
                Load();
                DordaNorApp.FirsLoad = false;
            }
        }

        public Languages SelectedLanguage {
            get {
                return _selectedLuanguage;
            }
            // The value must not be null, since its Id is read to update Settings.LangId, which
            // ResourceHelper uses as a list index.
            set {
                _selectedLuanguage = value;
                Settings.LangId = _selectedLuanguage.Id;
                OnPropertyChanged("SelectedLanguage");
            }
        }

        public  string PortalUrl {
            get {
                return _portalUrl;
            }
            // Persists each edit at once, untrimmed; LoginToPortal trims it later and removes one
            // trailing slash.
            set
            {
                _portalUrl = value;
                Settings.PortalUrl = _portalUrl;
                OnPropertyChanged("PortalUrl");
            }
        }

        public bool IsAlive{
            get {
                return _isAlive;
            }
            // Raises no change notification, so bindings to IsAlive are not refreshed.
            set
            {
                _isAlive = value;
            }
        }

        public IEnumerable<Languages> Languages { get; set; }

        public User LogginUser { get; set; }
      
        public string LoginTitle         { get; set; }
        public string PassTitle          { get; set; }
        public string PortalTitle        { get; set; }
        public string Language           { get; set; }
        public string Login              { get; set; }
        public string Back               { get; set; }
        public bool RemeberMe            { get; set; }

        public ValidateUserResponse userLogged { get; set; }

        /// <summary>
        /// Pings only when a portal address is stored; otherwise _isAlive keeps its previous value
        /// (false on a new instance). Returns true whether or not the portal answered.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Load()
        {
            if (!string.IsNullOrEmpty(_portalUrl))
            {
                var agent = SimpleIoc.Default.GetInstance<IEnvServiceAgent>();
                IsBusy = true;
                _isAlive                = await agent.Ping();
                IsBusy                  = false;
            }
            if (_isAlive) {
                await _navigation.PushAsync(new HomePage());
            }
            return true;
        }


        /// <summary>
        /// Builds a fixed list with ids 0 and 1; if Settings.LangId matches neither,
        /// SelectedLanguage stays null.
        /// </summary>
        public void LoadLanguages()
        {
            List<Languages> list = new List<Languages>();
           
            list.Add(new Languages()
            {
                Id = 0,
                Language = "Polski"
            });
            list.Add(new Languages()
            {
                Id = 1,
                Language = "English"
            });

            Languages = list;
            OnPropertyChanged("Languages");
            _selectedLuanguage = Languages.FirstOrDefault(s => s.Id == Settings.LangId);
            OnPropertyChanged("SelectedLanguage");
        }
        

        /// <summary>
        /// Returns false for empty input or a thrown exception. It returns true once the ping and
        /// login were attempted, even if the portal was down or the login was refused, so true does
        /// not mean the user is logged in.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> LoginToPortal()
        {
            try
            {
                // Stops here before IsBusy is set, so no busy state is left on.
                if (string.IsNullOrEmpty(LogginUser.Login) || string.IsNullOrEmpty(LogginUser.Pass) || string.IsNullOrEmpty(_portalUrl))
                {
                    Create(async (CancellationToken? token) =>
                    {
                        await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_LOGIN_DATA", "Error login data."), ResourceHelper.GetResource("ERROR", "Error"), "OK");
                    });
                    return false;
                }
                else
                {
                    IsBusy = true;

                    // Example: " portal/ " becomes "portal"; only one trailing slash is removed,
                    // so "portal//" keeps one.
                    _portalUrl = _portalUrl.Trim();

                    if (!string.IsNullOrEmpty(_portalUrl) && _portalUrl[_portalUrl.Length - 1] == '/')
                    {
                        _portalUrl = _portalUrl.Remove(_portalUrl.Length - 1, 1);
                    }

                    // Saved before Ping and LoginUser run, and cleared again if the login is
                    // rejected.
                    Settings.PortalUrl = _portalUrl;
                    var agent   = SimpleIoc.Default.GetInstance<IEnvServiceAgent>();
                    _isAlive    = await agent.Ping();

                    if (_isAlive) {
                        var logged  = await agent.LoginUser(LogginUser);

                        if (logged != null)
                        {
                            // A user id of -1 marks rejected credentials; the stored portal, user
                            // id and credentials are all reset.
                            if (logged.UserId == -1)
                            {
                                Settings.PortalUrl = "";
                                Settings.UserID = -1;
                                Settings.UserN = "";
                                Settings.UserP = "";
                                IsBusy = false;

                                Create(async (CancellationToken? token) =>
                                {
                                    await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_LOGIN_DATA", "User name or password you entered are not valid."), "", "OK");
                                });
                            }
                            else
                            {                              
                                // Forced to true, so the check below always passes and each
                                // successful login stores the credentials.
                                RemeberMe = true;
                                DordaNorApp.LoginUser = LogginUser;
                                if (RemeberMe)
                                {
                                    Settings.UserN = LogginUser.Login;
                                    Settings.UserP = LogginUser.Pass;
                                }

                                Settings.RememberMe = RemeberMe;
                                Settings.UserID = logged.UserId;
                                IsBusy = false;
                                IsLogged = true;
                                // Display name is last name, a space, then first name.
                                LoggedUserData = logged.UserLastName + " " + logged.UserFirstName;
                                NavigationPage navPage = new NavigationPage(new HomePage());
                                // Replaces the whole navigation stack; the cast below requires the
                                // new MainPage to be a MasterDetailPage.
                                Application.Current.MainPage = new MainPage();
                                ((MasterDetailPage)Application.Current.MainPage).Detail = navPage;
                            }
                        }
                        else
                        {
                            // A null response is handled like rejected credentials, but with the
                            // generic error title.
                            Settings.PortalUrl = "";
                            Settings.UserID = -1;
                            Settings.UserN = "";
                            Settings.UserP = "";
                            IsBusy = false;

                            Create(async (CancellationToken? token) =>
                            {
                                await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_LOGIN_DATA", "Error login data."), ResourceHelper.GetResource("ERROR", "Error"), "OK");
                            });
                        }
                    }
                    else {
                        // Reached only when the ping failed, so the alert about an unavailable
                        // portal is shown every time.
                        IsBusy = false;
                        if (!_isAlive)
                        {
                            Create(async (CancellationToken? token) =>
                            {
                                await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_PORTAL", "Your portal is not available."), "", "OK");
                            });
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception from the ping or the login ends here: busy state is cleared and
                // the typed password is blanked, while values already written to Settings are
                // kept.
                IsBusy = false;
                LogginUser.Pass = "";


                Create(async (CancellationToken? token) =>
                {
                    await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_LOGIN_DATA", "Error login data."), ResourceHelper.GetResource("ERROR", "Error"), "OK");
                });
                return false;
            }

        }
     
        public ICommand LoginCommand
        {
            // Each read creates a new Command, and the bool result of LoginToPortal is discarded.
            get { return new Command(async () => await LoginToPortal()); }
        }

    }
}
