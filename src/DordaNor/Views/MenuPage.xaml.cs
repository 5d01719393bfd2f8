using System.Collections.Generic;
using System.ComponentModel;
using dordaNor.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dordaNor.Views
{
    /// <summary>
    /// The master page of MainPage: each entry is handed to MainPage.NavigateFromMenu.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class MenuPage : ContentPage
    {
        MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        public MenuPage()
        {
            InitializeComponent();

            ListViewMenu.ItemsSource = new List<HomeMenuItem>
            {
                new HomeMenuItem { Id = MenuItemType.Home, Title = "Home" },
                new HomeMenuItem { Id = MenuItemType.MyAccount, Title = "My account" },
                new HomeMenuItem { Id = MenuItemType.Synchro, Title = "Synchronize" },
                new HomeMenuItem { Id = MenuItemType.Disconnect, Title = "Disconnect" },
                new HomeMenuItem { Id = MenuItemType.Help, Title = "Help" }
            };

            // every tap counts, also on the entry chosen last (Help twice, Synchronize again)
            ListViewMenu.ItemTapped += async (sender, e) =>
            {
                await RootPage.NavigateFromMenu((int)((HomeMenuItem)e.Item).Id);
            };
        }
    }
}
