/*
 * Backs the detail screen for one ScannedDoc, where its fields are shown and edited, form types
 * are listed, and its PDF is previewed and sent. The constructor takes the document's Fields list
 * as DocFields. Editing is allowed only while the document's State is false, and
 * SaveAndSendCommand sets State to true after a successful upload. The PDF is found by DocName in
 * the documents folder, the same path CropImageViewModel.SavePdf writes. Sending runs as a fixed
 * chain: save locally, ping the service, send the form XML, then upload the PDF under docGuid.
 * Only a fully successful chain navigates back to the home page.
 */
using System;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using Telerik.Windows.Documents.Fixed.Model;
using Xamarin.Forms;
using dordaNor.Services.Interfaces;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Acr.UserDialogs;
using dordaNor.Helpers;
using dordaNor.Views;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace dordaNor.ViewModels
{
    public class DocViewModel : BaseViewModel
    {
        private bool showDocFields;
        public ScannedDoc CurrentScanedDoc { get; set; }
        /// <summary>
        /// SaveAndSendCommand sends this as the form payload, so it must be assigned before that
        /// command runs.
        /// </summary>
        public string docXml { get; set; }
        public List<Field> DocFields { get; set; }
        /// <summary>
        /// Its string form identifies the PDF in the upload that follows the form.
        /// </summary>
        public Guid docGuid { get; set; }
        public string bgCode { get; set; }
        public bool ShowDocFields
        {
            get
            {
                return showDocFields;
            }
            set
            {
                showDocFields = value;
                OnPropertyChanged("ShowDocFields");
                SetProperty(ref showDocFields, value, nameof(ShowDocFields));
            }
        }

        

        private bool showDocumentPreview;
        public bool ShowDocumentPreview
        {
            get
            {
                return showDocumentPreview;
            }
            set
            {
                showDocumentPreview = value;
                OnPropertyChanged("ShowDocumentPreview");
                SetProperty(ref showDocumentPreview, value, nameof(ShowDocumentPreview));
            }
        }
        public string SaveDoc { get; set; }
        public string SaveAndSend { get; set; }
        public string CancelTxt { get; set; }
        public string BackTxt { get; set; }
        public string ShowDocTxt { get; set; }

      

        public bool IsNew { get; set; }
        
        public bool CanEdit { get; set; }

        public bool IsViewMode { get; set; }
        
        private bool showViewFields;
        public bool ShowViewFields
        {
            get
            {
                return showViewFields;
            }
            set
            {
                showViewFields = value;
                OnPropertyChanged("ShowViewFields");

            }
        }

        private RadFixedDocument docPreview;
        public RadFixedDocument DocPreview
        {
            get
            {
                return docPreview;
            }
            set
            {
                docPreview = value;
                OnPropertyChanged("DocPreview");
                SetProperty(ref docPreview, value, nameof(DocPreview));

            }
        }

        public DocViewModel(ScannedDoc scanedDoc,bool isNew)
        {
            
            IsNew = isNew;

            CurrentScanedDoc = scanedDoc;
            IsBusy = false;
            ShowDocFields = false;
            ShowDocumentPreview = false;
            ShowViewFields = false;
            IsViewMode = false;
            DocPreview = new RadFixedDocument();
            DocFields = scanedDoc.Fields;
            // A document whose State is true, i.e. one already sent, opens read-only.
            CanEdit = !scanedDoc.State;
            
            Title = "";
            SaveDoc = ResourceHelper.GetResource("SAVE_FORM", "SAVE");
            SaveAndSend = ResourceHelper.GetResource("SAVE_AND_SEND_FORM", "SAVE AND SEND");
            CancelTxt = ResourceHelper.GetResource("CANCEL", "Cancel");
            BackTxt =  ResourceHelper.GetResource("HOME", "HOME");
            ShowDocTxt =  ResourceHelper.GetResource("SHOW_DOC", "Show document");

            DordaNorApp.FileName = "";
            ShowDocFields = false;

            LoadDocTypes();


           



        }
        public IEnumerable<Items.DocTypeItem> DocTypeItems{get;set;}
        /// <summary>
        /// Builds one DocTypeItem per configured form, copying its Id and Name.
        /// DordaNorApp.FieldsConfig and its Forms must already be loaded, or the loop throws.
        /// </summary>
        public void LoadDocTypes()
        {
            List<Items.DocTypeItem> items = new List<Items.DocTypeItem>();
            foreach (dordaNor.Helpers.Form form in DordaNorApp.FieldsConfig.Forms)
            {
                items.Add(new Items.DocTypeItem { Id = form.Id, Name = form.Name });
            }
            DocTypeItems = items;
           
            OnPropertyChanged("SelectedDocType");
        }
        Items.DocTypeItem _selectedDocTypeItem;

        public Items.DocTypeItem SelectedDocTypeItem
        {
            get { return _selectedDocTypeItem; }
            set { _selectedDocTypeItem = value;                  
                OnPropertyChanged("SelectedDocTypeItem"); }
        }
        public ICommand DocumentPreviewCommand
        {
            get
            {
                // Imports the PDF into a new document and publishes it as DocPreview. Any
                // exception, such as a missing file or an unreadable PDF, is caught. DocPreview
                // then keeps its previous value, which at first is the empty document from the
                // constructor.
                return new Command(() =>
                {
                    try
                    {
                        RadFixedDocument myFixedDocument = new RadFixedDocument();
                        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), $"{CurrentScanedDoc.DocName}.pdf");

                        PdfFormatProvider provider = new PdfFormatProvider();
                        // load document from PDF file
                        using (Stream input = System.IO.File.OpenRead(path))
                        {
                            myFixedDocument = provider.Import(input);
                        }
                        DocPreview = myFixedDocument;
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Copies the edited fields back into the document before persisting it, so the stored copy
        /// includes the user's edits.
        /// </summary>
        public void SaveDocument()
        {
            CurrentScanedDoc.Fields = DocFields;
            SettingHelper.SetProperties(CurrentScanedDoc);
        }

        public ICommand SaveAndSendCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // The local save happens before the ping, so edits are kept even when the
                    // portal cannot be reached.
                    SaveDocument();
                    IEnvServiceAgent agent = SimpleIoc.Default.GetInstance<IEnvServiceAgent>();
                    bool isok = await agent.Ping();
                    if (!isok)
                    {
                        IsBusy = false;
                        Create(async (token) =>
                        {
                            await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("ERROR_PORTAL", "Your portal is not available."), "", "OK");
                            return;
                        });
                        return;
                    }

                    bool sendOK = false;

                    // The PDF must exist at this path, or OpenRead throws.
                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), $"{CurrentScanedDoc.DocName}.pdf");

                    // The stream is disposed when the command ends, whether or not it was sent.
                    using Stream stream = System.IO.File.OpenRead(path);
                    // The same user name (or "" when none is stored) labels both the form call and
                    // the document call.
                    string fileName = Settings.UserN ?? "";

                    SendFormResponse formResponse = await agent.SendForm(fileName, docXml);
                    // A null response or one with errors stops the chain, and the PDF is not
                    // uploaded.
                    if (formResponse != null && !formResponse.HasErrors)
                    {
                        bool docSent = await agent.SendDoc(fileName, docGuid.ToString(), stream);
                        IsBusy = false;
                        if (docSent)
                        {
                            // Marking State true and storing the document again moves it into the
                            // sent list read by SettingHelper.GetPropertyList(true), and makes it
                            // read-only next time.
                            CurrentScanedDoc.State = true;
                            SettingHelper.SetProperties(CurrentScanedDoc);
                            Create(async (token) =>
                            {
                                await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("SEND_DOC_OK", "Scanned doc was send."), "", "OK");
                                return;
                            });
                            sendOK = true;
                        }
                        else
                        {
                            Create(async (token) =>
                            {
                                await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("SEND_DOC_ERROR", "Scanned doc wasn't send."), "", "OK");
                                return;
                            });
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        Create(async (token) =>
                        {
                            await UserDialogs.Instance.AlertAsync(ResourceHelper.GetResource("SEND_FORM_ERROR", "Send form error!"), "", "OK");
                            return;
                        });
                    }

                    // On any failure the user stays on this page and can retry.
                    if (sendOK)
                    {
                        NavigationPage detailPage = new NavigationPage(new HomePage());
                        Application.Current.MainPage = new MainPage();
                        ((MasterDetailPage)Application.Current.MainPage).Detail = detailPage;
                    }
                });
            }

            
        }
    }
}
