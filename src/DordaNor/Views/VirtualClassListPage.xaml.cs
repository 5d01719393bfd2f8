/*
 * Shows the user's virtual classes in three collapsible sections: active, completed and upcoming.
 * Appearing, pull-to-refresh and expanding a section all go through LoadListItemsAsync. That
 * method collapses every section, opens the requested one, fetches the list for that status off
 * the UI thread through VirtualClassController, and fills either the section's list view or its
 * no-record panel. _EventListStatus remembers the last requested status so the error dialog's
 * retry button reloads the same section. Selecting an item replaces the app's main page with that
 * class's detail page.
 */
using System;
using System.Threading.Tasks;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models;
using DordaNor.Models.Dto;

using DordaNor.Models.Dto.VirtualClassDto;
using DordaNor.Views;
using DordaNor.Views.ItemPlayer;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualClassListPage : ContentPage
    {
        /// <summary>
        /// Status last passed to LoadListItemsAsync, which
        /// DialogVirtualClassDataConfirmButton_Click reloads on retry.
        /// </summary>
        private EnvConsts.EventListStatus _EventListStatus;
        /// <summary>
        /// Toggle images show the plus icon when their section is collapsed and the minus icon when
        /// it is expanded.
        /// </summary>
        private string plusicon = "plus_icon.png";
        private string minusicon = "minus_icon.png";
        /// <summary>
        /// UpdatePage copies these flags into the three sections' visibility.
        /// </summary>
        private bool activeClassesShowing;
        private bool completedClassesShowing;
        private bool upcomingClassesShowing;
        /// <summary>
        /// Passed to ShowCustomDialog along with dialog1 when a load fails.
        /// </summary>
        private EventHandler ehandler1;

        public VirtualClassListPage()
        {
            InitializeComponent();

            loadingIndicator1.ShowIndicator = true;

            Title = MobileResource.SanalSiniflarim;

            // show  and hide class lists
            activeClassesShowing = true;
            completedClassesShowing = false;
            upcomingClassesShowing = false;
            // Sized to the full device height so the indicator covers the page while loading.
            loadingIndicator1.HeightRequest= AppSettings.DEVICEHEIGHT;


        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            loadingIndicator1.ShowIndicator=true;
            // Each appearance reloads the active list, which also collapses the completed and
            // upcoming sections.
            LoadListItemsAsync(EnvConsts.EventListStatus.ActiveEvents);
        }
        
        /// <summary>
        /// Acts as an accordion: after the switch below, at most one section is open. Its toggle
        /// icon becomes minus and every other icon becomes plus. The fetched list is written only
        /// into the controls of the requested status.
        /// </summary>
        async Task LoadListItemsAsync(EnvConsts.EventListStatus eventListStatus)
        {
            this._EventListStatus = eventListStatus;

            // Collapse everything first; a status not matched by the switch leaves all sections
            // collapsed with plus icons.
            ActiveItemsStack.IsVisible = false;
            UpcomingItemsStack.IsVisible = false;
            CompletedItemsStack.IsVisible = false;

            hideshowimage1.Source = plusicon;
            hideshowimage2.Source = plusicon;
            hideshowimage3.Source = plusicon;

            switch ( _EventListStatus)
            {
                case EnvConsts.EventListStatus.ActiveEvents:
                    ActiveItemsStack.IsVisible = true;
                    hideshowimage1.Source = minusicon;
                    break;

                case EnvConsts.EventListStatus.ComletedEvents:
                    CompletedItemsStack.IsVisible = true;
                    hideshowimage2.Source = minusicon;
                    break;

                case EnvConsts.EventListStatus.UpcomingEvents:
                    UpcomingItemsStack.IsVisible = true;
                    hideshowimage3.Source = minusicon;
                    break;
            }

            loadingIndicator1.ShowIndicator = true;

            // Task.Run keeps the synchronous controller call off the UI thread. The await resumes
            // on the UI context, so the control updates below run there.
            var myResult = await System.Threading.Tasks.Task.Run(() =>
            {
                return VirtualClassController.GetUserVirtualClassList(eventListStatus);
            });

            // Check  error
            if (!myResult.success)
            {
                // The dialog does not stop this method. A failed load still falls through and
                // shows the no-record panel behind it, and retry reloads the same section.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari,
                    MobileResource.VerilerYuklenirkenHataOlustu + myResult.error.message, 
                    MobileResource.TekrarDene, "", MobileResource.Kapat,
                    DialogVirtualClassDataConfirmButton_Click, DialogVirtualClassDataCancelButton_Click);
            }


            bool noRecord = false;

            // Failure, a null list and an empty list are all treated alike. The || order keeps
            // Count from being read when result is null.
            if (!myResult.success || myResult.result == null || myResult.result.Count == 0)
            {
                noRecord = true;
            }

            // KAYITLAR YUKLENDI
            switch (eventListStatus)
            {

                case EnvConsts.EventListStatus.ActiveEvents:

                    if (noRecord)
                    {
                        ActiveItemsListView.IsVisible = false;
                        activeStackNoRecord.IsVisible = true;
                    }
                    else
                    {
                        ActiveItemsListView.IsVisible = true;
                        activeStackNoRecord.IsVisible = false;

                        ActiveItemsListView.ItemsSource = myResult.result;
                        // Each row is given 100 units plus 40 of padding, so 3 classes give a
                        // height of 340.
                        ActiveItemsListView.HeightRequest = (myResult.result.Count * 100) + 40;
                    }
                    break;

                case EnvConsts.EventListStatus.UpcomingEvents:

                    if (noRecord)
                    {
                        UpcomingItemsListView.IsVisible = false;
                        upcomingStackNoRecord.IsVisible = true;
                    }
                    else
                    {
                        // With InputTransparent set, taps and gestures pass through this list, so
                        // its items cannot be selected or pulled to refresh.
                        UpcomingItemsListView.InputTransparent = true;
                        UpcomingItemsListView.IsVisible = true;
                        upcomingStackNoRecord.IsVisible = false;

                        UpcomingItemsListView.ItemsSource = myResult.result;
                        UpcomingItemsListView.HeightRequest = (myResult.result.Count * 100) + 40;
                    }
                    break;

                case EnvConsts.EventListStatus.ComletedEvents:

                    if (noRecord)
                    {
                        CompletedItemsListView.IsVisible = false;
                        completedStackNoRecord.IsVisible = true;
                    }
                    else
                    {
                        CompletedItemsListView.InputTransparent = true;
                        CompletedItemsListView.IsVisible = true;
                        completedStackNoRecord.IsVisible = false;

                        CompletedItemsListView.ItemsSource = myResult.result;
                        CompletedItemsListView.HeightRequest = (myResult.result.Count * 100) + 40;
                    }
                    break;
            }


            // Runs on both the success and the failure path, so the indicator is cleared even
            // while the error dialog is showing.
            loadingIndicator1.ShowIndicator = false;
        }

        // OnRefreshing of ActiveItemlistview
        private void ActiveItemsListView_Refreshing(object sender, EventArgs e)
        {
            // The pull-to-refresh spinner is stopped at once, and loadingIndicator1 is shown by
            // the reload instead.
            ActiveItemsListView.IsRefreshing = false;
            LoadListItemsAsync(EnvConsts.EventListStatus.ActiveEvents);
        }

        // OnRefreshing of CompletedItemlistview
        private void CompletedItemsListView_Refreshing(object sender, EventArgs e)
        {
            CompletedItemsListView.IsRefreshing = false;
            LoadListItemsAsync(EnvConsts.EventListStatus.ComletedEvents);
        }

        private void UpcomingItemsListView_Refreshing(object sender, EventArgs e)
        {
            UpcomingItemsListView.IsRefreshing = false;
            LoadListItemsAsync(EnvConsts.EventListStatus.UpcomingEvents);
        }

        /// <summary>
        /// Retry from the error dialog reloads whichever section failed last.
        /// </summary>
        public async void DialogVirtualClassDataConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;
            await LoadListItemsAsync(_EventListStatus);
        }

        public void DialogVirtualClassDataCancelButton_Click()
        {
            // Close just hides the indicator and leaves the no-record panel in place.
            loadingIndicator1.ShowIndicator = false;
        }

        //Open virtual class
        private async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Any item that is not a MyVirtualClassDto becomes null and is ignored below.
            var selectedItem = (e.SelectedItem as MyVirtualClassDto);

            // Clearing the selection lets the same class be picked again. Clearing it raises
            // ItemSelected again with a null item, which the check below absorbs.
            ActiveItemsListView.SelectedItem = null;

            if (selectedItem == null)
                return;

            // Replaces the whole main page rather than pushing onto a navigation stack.
            Application.Current.MainPage = new VirtualClassDetailPage(selectedItem.Id, selectedItem.MeetingName, EnvConsts.AppPage.VirtualClass);
        }

        public void UpdatePage()
        {
            ActiveItemsStack.IsVisible = activeClassesShowing;
            CompletedItemsStack.IsVisible = completedClassesShowing;
            UpcomingItemsStack.IsVisible = upcomingClassesShowing;
        }

        private void activeListButton_Clicked(object sender, EventArgs e)
        {
            // Collapsing only hides the section. Expanding goes through LoadListItemsAsync, which
            // refetches the data and closes the other two sections.
            if (ActiveItemsStack.IsVisible)
            {
                ActiveItemsStack.IsVisible = false;
                hideshowimage1.Source = plusicon;
            }
            else
            {
                hideshowimage1.Source = minusicon;
                LoadListItemsAsync(EnvConsts.EventListStatus.ActiveEvents);
            }
        }

        private void completedListButton_Clicked(object sender, EventArgs e)
        {
            // Same toggle as the active section, using the completed stack and the second icon.
            if (CompletedItemsStack.IsVisible)
            {
                CompletedItemsStack.IsVisible = false;
                hideshowimage2.Source = plusicon;
            }
            else
            {
                hideshowimage2.Source = minusicon;
                LoadListItemsAsync(EnvConsts.EventListStatus.ComletedEvents);
            }
        }

        private void upcomingListButton_Clicked(object sender, EventArgs e)
        {
            // Same toggle as the active section, using the upcoming stack and the third icon.
            if (UpcomingItemsStack.IsVisible)
            {
                UpcomingItemsStack.IsVisible = false;
                hideshowimage3.Source = plusicon;
            }
            else
            {
                hideshowimage3.Source = minusicon;
                LoadListItemsAsync(EnvConsts.EventListStatus.UpcomingEvents);
            }
        }


    }
}
