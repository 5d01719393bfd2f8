/*
 * Lists the names of stored scanned documents, either the sent ones or the temporary ones, chosen
 * by State. State must be set before LoadItemsCommand runs. Each load clears Items, refills it
 * with one ScannedItems per name from SettingHelper.GetPropertyList(State), and sets Title to
 * match.
 */
using System;
using System.Collections.ObjectModel;
using dordaNor.Helpers;
using Xamarin.Forms;

namespace dordaNor.ViewModels
{
    public class DocsListViewModel : BaseViewModel
    {
        public ObservableCollection<ScannedItems> Items { get; set; }
      
        public bool State { get; set; }
        public string BackTxt { get; set; }
        public Command LoadItemsCommand { get; set; }
        public DocsListViewModel()
        {
            BackTxt =  ResourceHelper.GetResource("HOME", "HOME");
            
            Items = new ObservableCollection<ScannedItems>();

            LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());  

        }

        void ExecuteLoadItemsCommand()
        {
            // A load that is still running makes a second call return at once instead of clearing
            // Items during the loop.
            if (IsBusy)
                return;

            IsBusy = true;


            try
            {
                if (State)
                {


                    Title = ResourceHelper.GetResource("SENT_DOCS_TITLE", "SENT");

                    
                }
                else
                {
                    Title = ResourceHelper.GetResource("TEMP_DOCS_TITLE", "TEMPORARY") ?? "";
                }

                Items.Clear();


                foreach (string item in SettingHelper.GetPropertyList(State))
                {
                    Items.Add(new ScannedItems
                    {
                        DocName = item
                    });
                }



            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs after success or failure, so an exception never leaves the busy guard set.
                // Any names added before the error stay in Items.
                IsBusy = false;
            }

        }

    }
}
