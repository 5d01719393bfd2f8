/*
 * Main screen with a side menu that swaps the detail area between menu pages. The constructor
 * first loads the field configuration, then caches the Home detail page and either sends an
 * unknown user to the account page or restores the stored login. NavigateFromMenu builds each page
 * on first use and caches it in MenuPages. The Help entry only shows an alert. Synchronize runs
 * its command and rebuilds Home every time it is picked. Whenever no user name is stored, every
 * menu choice leads to the account page.
 */
using dordaNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using dordaNor.Helpers;
using dordaNor.Model;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Settings;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace dordaNor.Views
{
    [DesignTimeVisible(false)]
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Maps each menu item id, cast to int, to its detail page, so returning to a page reuses
        /// it.
        /// </summary>
        Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();

        public MainPage()
        {
            // Runs before InitializeComponent, so DordaNorApp.FieldsConfig is already set while
            // the pages and view model are built.
            GetLocalSettings();

            InitializeComponent();

            BindingContext = new MainPageViewModel( Navigation);

            MasterBehavior = MasterBehavior.SplitOnLandscape;

            // The Detail page declared in XAML becomes the cached Home page.
            MenuPages.Add((int) MenuItemType.Home, (NavigationPage) Detail);
            if (string.IsNullOrEmpty(Settings.UserN))
            {
                // Not awaited, so the constructor returns before the switch to the account page
                // finishes.
                NavigateFromMenu((int)MenuItemType.MyAccount);
            }
            else
            {
                DordaNorApp.LoginUser = new User() { Login = Settings.UserN, UserId = Settings.UserID };
            }      
        }

        public void GetLocalSettings()
        {
            try
            {
                // A stored configuration takes precedence; the embedded settings.json is read only
                // when nothing is stored.
                if (string.IsNullOrEmpty(Settings.FieldsConfiguration))
                {
                    var assembly = typeof(MyAccountPage).GetTypeInfo().Assembly;
                    Stream stream = assembly.GetManifestResourceStream("dordaNor.Data.settings.json");
              
                    // If the resource is missing, FieldsConfig keeps whatever value it had before.
                    if (stream!= null)
                    {
                        string jFields;
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            jFields = reader.ReadToEnd();
                        }
                      
                        DordaNorApp.FieldsConfig = FieldsConfiguration.FromJson(jFields);
                    }
                } else
                {
                    DordaNorApp.FieldsConfig = FieldsConfiguration.FromJson(Settings.FieldsConfiguration);
                }
                     
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        void ResetUserSettings()
        {
            Settings.PortalUrl = "";
            // -1 marks "no user", alongside the empty name and password.
            Settings.UserID = -1;
            Settings.UserN = "";
            Settings.UserP = "";
        }

        public async Task NavigateFromMenu(int id)
        {
            if (string.IsNullOrEmpty(Settings.UserN))
            {
                // Without a stored user name, every request, Help included, goes to MyAccount.
                id = (int)MenuItemType.MyAccount;
            }

            // Synchronize runs each time it is picked; the other pages are built once and cached.
            if (!MenuPages.ContainsKey(id) || id == (int)MenuItemType.Synchro)
            {
                if (id == (int)MenuItemType.Help)
                {
                  await   DisplayAlert("Info", "Settings version " + DordaNorApp.FieldsConfig.Version + "\n" + ResourceHelper.GetResource("HELPDESK_CONTACT", "Zallaria") + "\n" + ResourceHelper.GetResource("HELPDESK_EMAIL", "Email: support-service@zallaria.com") , "OK");
                }
               else 
                    switch (id)
                    {
                        case (int)MenuItemType.Home:
                            MenuPages.Add(id, new NavigationPage(new HomePage()));
                            break;
                        case (int)MenuItemType.Synchro:
                            (BindingContext as MainPageViewModel).SynchronizeCommand.Execute(null);
                            // The indexer replaces any earlier entry, where Add would throw on a
                            // repeat. The fresh page never equals the current Detail, so the swap
                            // below always happens.
                            MenuPages[id] = new NavigationPage(new HomePage());
                            break;
                        case (int)MenuItemType.Disconnect:
                            ResetUserSettings();
                            MenuPages.Add(id, new NavigationPage(new MyAccountPage()));
                            break;
                        case (int)MenuItemType.MyAccount:
                            MenuPages.Add(id, new NavigationPage(new MyAccountPage()));
                            break;
                    }
                
              
            }

            // Help has no page of its own and shows the first page the dictionary enumerates.
            var newPage = id == (int)MenuItemType.Help ? MenuPages[MenuPages.First().Key] : MenuPages[id];

            if (newPage != null && Detail != newPage)
            {            
                Detail = newPage;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android, a 100 ms pause lets the new detail settle before the menu
                    // closes.
                    await Task.Delay(100);
                }
                IsPresented = false;
            }
           
        }
    }
}
