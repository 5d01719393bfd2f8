/*
 * A document list page: each time it appears it copies its stored flag into the view model and
 * then reloads the items. Picking an item looks up the document by name and pushes a DocView for
 * it.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dordaNor.ViewModels;

namespace dordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocsListView : ContentPage
    {
        public bool DocsState { get; set; }

        /// <summary>
        /// Returns null if BindingContext is ever set to something other than a DocsListViewModel.
        /// </summary>
        DocsListViewModel _vm
        {
            get { return BindingContext as DocsListViewModel; }
        }
        public DocsListView(bool State)
        {
            BindingContext = new DocsListViewModel();
            DocsState = State;
            InitializeComponent();
        }
        public void BackToHomePage_Clicked(object sender, EventArgs e)
        {
            // Replacing MainPage discards the whole current navigation stack.
            Application.Current.MainPage = new MainPage();
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as ScannedItems;
            // The selection becomes null when it is cleared, so this guard skips those events.
            if (item == null)
                return;
            var scannedDoc = await SettingHelper.GetProperties(item.DocName);
            await Navigation.PushAsync(new DocView(scannedDoc,false));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag must be set before the load command runs so that the reload uses it.
            _vm.State = DocsState;
            _vm.LoadItemsCommand.Execute(null);
        }
    }
}
