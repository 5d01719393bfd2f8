/*
 * Shows one scanned document in three modes: a form for entering its fields, a read-only list of
 * stored values, and a PDF preview, with DocViewModel flags choosing which panel is visible.
 * Picking a document type rebuilds FieldsPanel from the matching form in DordaNorApp.FieldsConfig,
 * giving each input a StyleId of "ent" or "sel" plus the field name. Saving and editing use that
 * StyleId as their only way to find a field's control again. On save, SetFieldsToSave checks
 * required inputs, copies values into the view model's DocFields and builds an XML string of the
 * form before the view model saves or sends. OnAppearing picks the mode from IsNew and CanEdit and
 * fills the panels to match.
 */
using L = dordaNor.Helpers.ResourceHelper;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;

using Xamarin.Forms;

using dordaNor.ViewModels;
using dordaNor.Helpers;


namespace dordaNor.Views
{
	public partial class DocView : ContentPage
	{
        /// <summary>
        /// Reads the view model back from BindingContext with an "as" cast, so it is null if the
        /// page's BindingContext is ever replaced by another type.
        /// </summary>
        DocViewModel _vm { get { return BindingContext as DocViewModel; } }
        public DocView (ScannedDoc scannedDoc, bool isNew)
        {
            // The view model is set before InitializeComponent, so bindings declared in the XAML
            // resolve against it when the page is built.
            BindingContext = new DocViewModel(scannedDoc, isNew);
            InitializeComponent();

            DocTypes.ItemSelected += (sender, e) =>
            {
                // A cleared selection arrives as null; it is ignored, and the fields already built
                // stay in the panel.
                if (e.SelectedItem == null)
                    return;

                var id = ((Items.DocTypeItem)e.SelectedItem).Id;
                ReloadDocumentFields(id);
            };

            DocTypes.TextColor = Color.Black;
            DocTypes.Title = dordaNor.Helpers.ResourceHelper.GetResource("FORM_TYPE", "Document type");
        }

        /// <summary>
        /// Each call rebuilds the input panel for form id. It removes every child except the
        /// DocTypes picker, then adds a bold upper-case label and an input per field, in the form's
        /// field order. For a Sum field named Total, that is a label "TOTAL" and an Entry with
        /// StyleId "entTotal" and a numeric keyboard. Fields of a type other than Text, Sum or
        /// Select add nothing. It always returns true.
        /// </summary>
        [Obsolete]
        bool ReloadDocumentFields(int id)
        {
            // Children are collected first and removed in a second loop, because removing from
            // Children inside its own foreach would throw for changing the collection during
            // enumeration.
            IList<View> viewsToRemove = new List<View>();
            foreach (View fieldPanelElement in FieldsPanel.Children)
            {
                if (fieldPanelElement != DocTypes)
                {
                    viewsToRemove.Add(fieldPanelElement);
                }
            }

            foreach (var view in viewsToRemove)
            {
                FieldsPanel.Children.Remove(view);
            }

            // On iOS a one-pixel black BoxView is drawn as a separator, here under the picker and
            // below after each input.
            if (Device.RuntimePlatform == Device.iOS)
            {
                FieldsPanel.Children.Add(new BoxView { Color = Color.Black, HeightRequest = 1 });
            }

            var selectedForm = DordaNorApp.FieldsConfig.Forms.FirstOrDefault(w => w.Id == id);
            foreach (var field in selectedForm.Fields)
            {
                switch (field.Type)
                {
                    case Helpers.TypeEnum.Text:

                        FieldsPanel.Children.Add(new Label
                        {
                            Text = field.Desc.ToUpper(),
                            FontAttributes = FontAttributes.Bold,
                            Margin = new Thickness(10, 0)
                        });

                        FieldsPanel.Children.Add(new Entry
                        {
                            StyleId = "ent" + field.Name,
                            BackgroundColor = Color.White,
                            Placeholder = dordaNor.Helpers.ResourceHelper.GetResource("NO_DATA", "no data"),
                            TextColor = Color.Black,
                            Margin = new Thickness(10, 0)
                        });

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            FieldsPanel.Children.Add(new BoxView { Color = Color.Black, HeightRequest = 1 });
                        }

                        break;

                    case Helpers.TypeEnum.Sum:

                        FieldsPanel.Children.Add(new Label
                        {
                            Text = field.Desc.ToUpper(),
                            FontAttributes = FontAttributes.Bold,
                            Margin = new Thickness(10, 0)
                        });

                        FieldsPanel.Children.Add(new Entry
                        {
                            Keyboard = Keyboard.Numeric,
                            StyleId = "ent" + field.Name,
                            BackgroundColor = Color.White,
                            Placeholder = dordaNor.Helpers.ResourceHelper.GetResource("NO_DATA", "no data"),
                            TextColor = Color.Black,
                            Margin = new Thickness(10, 0)
                        });

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            FieldsPanel.Children.Add(new BoxView { Color = Color.Black, HeightRequest = 1 });
                        }

                        break;

                    case Helpers.TypeEnum.Select:

                        FieldsPanel.Children.Add(new Label
                        {
                            Text = field.Desc.ToUpper(),
                            FontAttributes = FontAttributes.Bold,
                            Margin = new Thickness(10, 0)
                        });

                        // The picker lists only each option's Desc, so the value saved later is
                        // that Desc text, not any other property of the option.
                        List<string> items = SetFieldItems(field.Selectoptions);
                        FieldsPanel.Children.Add(new Controls.BindablePicker
                        {
                            StyleId = "sel" + field.Name,
                            ItemsSource = items,
                            Title = dordaNor.Helpers.ResourceHelper.GetResource("NO_DATA", "no data"),
                            BackgroundColor = Color.White,
                            TextColor = Color.Black,
                            Margin = new Thickness(10, 0)
                        });

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            FieldsPanel.Children.Add(new BoxView { Color = Color.Black, HeightRequest = 1 });
                        }

                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies each option's Desc into a new list in the same order; an empty option list gives
        /// a picker with no items.
        /// </summary>
        private List<string> SetFieldItems(List<Helpers.Selectoption> selectOptions)
        {
            List<string> items = new List<string>();

            foreach (Helpers.Selectoption o in selectOptions)
            {
                items.Add(o.Desc);
            }

            return items;
        }

        public void BackToHomePage_Clicked (object sender, EventArgs e)
        {
            // Replaces the whole main page with a new MainPage, so this page and any unsaved input
            // are dropped without a prompt.
            Application.Current.MainPage = new MainPage();
        }

        /// <summary>
        /// Leaves the PDF preview and returns to whichever panel was in use: the read-only list in
        /// view mode, or else the edit form.
        /// </summary>
        void PrevDocBack_Clicked (object sender, EventArgs e)
        {
            _vm.ShowDocumentPreview = false;

            if (_vm.IsViewMode)
            {
                _vm.ShowViewFields = true;
            }
            else
            {
                _vm.ShowDocFields = true;
            }
        }

        async void ShowDocument_Clicked (object sender, EventArgs e)
        {
            // Both field panels are hidden so only the preview shows while the document loads.
            _vm.ShowDocumentPreview = true;
            _vm.ShowDocFields = false;
            _vm.ShowViewFields = false;

            _vm.DocumentPreviewCommand.Execute(null);
            // The pause lets the PDF load before the fit-to-width call below.
            await DordaNorApp.Sleep(500);
            PdfViewerToolbar.PdfViewer.FitToWidthCommand.Execute(null);
        }

        async void SaveItem_Clicked (object sender, EventArgs e)
        {
            // The button turns dark green and stays so for half a second before and after the save
            // attempt, as visual feedback. The colour is restored even when validation fails.
            btnSave.BackgroundColor = Color.DarkGreen;
            await DordaNorApp.Sleep(500);

            // SaveDocument runs only when every required field is filled and the XML has been
            // built.
            if (await SetFieldsToSave())
            {
                _vm.SaveDocument();
            }

            await DordaNorApp.Sleep(500);
            
            btnSave.BackgroundColor = Color.FromHex("#57b452");
		}

        /// <summary>
        /// Same flow as SaveItem_Clicked, but a successful check runs SaveAndSendCommand instead of
        /// SaveDocument.
        /// </summary>
        [Obsolete]
        async void SaveAndSend_Clicked (object sender, EventArgs e)
        {
            btnSaveAndSend.BackgroundColor = Color.DarkGreen;
            await DordaNorApp.Sleep(500);

            if (await SetFieldsToSave())
            {
                _vm.SaveAndSendCommand.Execute(null);
            }

            await DordaNorApp.Sleep(500);

            btnSaveAndSend.BackgroundColor = Color.FromHex("#57b452");
        }

        async void CancelItem_Clicked (object sender, EventArgs e)
        {
            // Same as BackToHomePage_Clicked: the main page is replaced and unsaved input is
            // dropped.
            Application.Current.MainPage = new MainPage();
        }

        /// <summary>
        /// Builds the save data in two passes and returns false, after an alert, on the first
        /// missing required value. DocFields is replaced by a new list on every call, so repeated
        /// saves do not pile up entries. After a failed check, it holds only the entries gathered
        /// before the failure.
        /// </summary>
        async Task<bool> SetFieldsToSave()
        {
            _vm.ShowDocFields = true;

            _vm.DocFields = new List<Field>();

            // A new Guid is made on each call and written to the document before any field is
            // checked, so even a failed attempt gives the document a new DocGuid.
            var guid = Guid.NewGuid();
            if (DocTypes.SelectedItem == null)
            {
                await DisplayAlert(L.GetResource("ERROR", "Error"), L.GetResource("SELECT_DOC_TYPE", "Select a document type."), "OK");
                return false;
            }

            var docType = ((Items.DocTypeItem)DocTypes.SelectedItem).Name;
            var typeId = ((Items.DocTypeItem)DocTypes.SelectedItem).Id;
            // Attribute values are escaped with SecurityElement.Escape, which turns characters
            // such as ' and & into entities, so a type name like "Bill & Co" stays valid inside
            // the single-quoted attribute. The Date uses DateTime.Now in the current culture's
            // format.
            var docXml = $"<form FormType='{SecurityElement.Escape(docType)}' UserName='{SecurityElement.Escape(Settings.UserN)}' Date='{SecurityElement.Escape(DateTime.Now.ToString())}' DocGuid='{guid}'>";
            _vm.CurrentScanedDoc.TypeId = typeId;
            _vm.CurrentScanedDoc.DocGuid = guid;

            var selectedForm = DordaNorApp.FieldsConfig.Forms.FirstOrDefault(w => w.Id == typeId);
            var fields = selectedForm.Fields;

            // The first DocFields entry always holds the document type name, with empty Desc and
            // Name to mark it as the type rather than a form field.
            var docTypeField = new Field
            {
                Desc = "",
                Name = "",
                Type = Helpers.TypeEnum.Select,
                Value = ((Items.DocTypeItem)DocTypes.SelectedItem).Name
            };
            _vm.DocFields.Add(docTypeField);

            // First pass: each field gets an element whose text is its control's StyleId, as a
            // placeholder. A Text field named Ref gives "<Ref>entRef</Ref>". If no control carries
            // that StyleId, the placeholder text stays in the element.
            foreach (var field in fields)
            {
                switch (field.Type)
                {
                    case Helpers.TypeEnum.Text:

                        docXml += $"<{field.Name}>ent{field.Name}</{field.Name}>";

                        break;
                    case Helpers.TypeEnum.Sum:

                        docXml += $"<{field.Name}>ent{field.Name}</{field.Name}>";

                        break;
                    case Helpers.TypeEnum.Select:

                        docXml += $"<{field.Name}>sel{field.Name}</{field.Name}>";

                        break;
                }
            }

            // Second pass: each control's value replaces its placeholder. The placeholder is matched
            // with the brackets around it (">entAmount<"), so only the whole element content is
            // replaced, and a field whose name begins with another's (Num, Number) keeps its own.
            foreach (var child in FieldsPanel.Children)
            {
                // The outer loop walks the panel's children in display order, so DocFields after
                // the type entry follows the order in which ReloadDocumentFields added the inputs.
                // Labels and separators match no StyleId and are skipped.
                string styleId = "";

                foreach (var field in fields)
                {
                    switch (field.Type)
                    {
                        case Helpers.TypeEnum.Text:

                            styleId = "ent" + field.Name;

                            if (child.StyleId == styleId)
                            {
                                var entry = (Entry)child;

                                // A required Entry counts as empty when its text is null or "", so
                                // a value of only spaces still passes.
                                if (field.FieldRequired)
                                {
                                    if (string.IsNullOrEmpty(entry.Text))
                                    {
                                        await DisplayAlert(L.GetResource("ERROR", "Error"), $"{L.GetResource("SELECT_DOC_FIELD", "Select a")} {field.Desc}.", "OK");
                                        return false;
                                    }
                                }

                                var docField = new Field
                                {
                                    Desc = field.Desc,
                                    Name = field.Name,
                                    Type = field.Type,
                                    Value = entry.Text
                                };

                                _vm.DocFields.Add(docField);

                                // With Ref filled as "A<B", the element becomes
                                // "<Ref>A&lt;B</Ref>", because the value is escaped before it
                                // replaces the placeholder.
                                docXml = docXml.Replace($">{styleId}<", $">{SecurityElement.Escape(entry.Text)}<");
                            }
                            break;

                        case Helpers.TypeEnum.Sum:

                            styleId = "ent" + field.Name;

                            if (child.StyleId == styleId)
                            {
                                var entry = (Entry)child;

                                if (field.FieldRequired)
                                {
                                    if (string.IsNullOrEmpty(entry.Text))
                                    {
                                        await DisplayAlert(L.GetResource("ERROR", "Error"), $"{L.GetResource("SELECT_DOC_FIELD", "Select a")} {field.Desc}.", "OK");
                                        return false;
                                    }
                                }

                                var docField = new Field
                                {
                                    Desc = field.Desc,
                                    Name = field.Name,
                                    Type = field.Type,
                                    Value = entry.Text
                                };

                                _vm.DocFields.Add(docField);

                                docXml = docXml.Replace($">{styleId}<", $">{SecurityElement.Escape(entry.Text)}<");
                            }
                            break;

                        case Helpers.TypeEnum.Select:

                            styleId = "sel" + field.Name;

                            if (child.StyleId == styleId)
                            {
                                var select = (Controls.BindablePicker)child;

                                if (field.FieldRequired)
                                {
                                    if (select.SelectedItem == null)
                                    {
                                        await DisplayAlert(L.GetResource("ERROR", "Error"), $"{L.GetResource("SELECT_DOC_FIELD", "Select a")} {field.Desc}.", "OK");
                                        return false;
                                    }
                                }

                                // An optional picker with nothing chosen is saved as an empty
                                // string rather than null.
                                string selectedValue = select.SelectedItem != null ? select.SelectedItem.ToString() : "";

                                var docField = new Field
                                {
                                    Desc = field.Desc,
                                    Name = field.Name,
                                    Type = field.Type,
                                    Value = selectedValue
                                };

                                _vm.DocFields.Add(docField);

                                docXml = docXml.Replace($">{styleId}<", $">{SecurityElement.Escape(selectedValue)}<");
                            }

                            break;
                    }
                }
            }

            // The barcode element is added only when the scanned document has a non-empty barcode,
            // and always after all form fields.
            if (!string.IsNullOrEmpty(_vm.CurrentScanedDoc.BarCode))
            {
                docXml += $"<Barcode>{SecurityElement.Escape(_vm.CurrentScanedDoc.BarCode)}</Barcode>";
            }

            docXml += "</form>";
            // The XML and the Guid are stored on the view model only at the end, so a failed check
            // leaves the previous docXml in place.
            _vm.docXml = docXml;
            _vm.docGuid = guid;

            return true;
        }

        /// <summary>
        /// Fills existing inputs with the stored values for editing. Only controls already in
        /// FieldsPanel are filled, and a stored field with no matching StyleId is skipped.
        /// </summary>
        void SetFieldValeToEdit()
        {
            foreach (var child in FieldsPanel.Children)
            {
                string styleId = "";
                foreach (var field in _vm.CurrentScanedDoc.Fields)
                {
                    // The "ent" key is set before the switch for Text and Sum; the Select case
                    // overwrites it with the "sel" key.
                    styleId = "ent" + field.Name;

                    switch (field.Type)
                    {
                        case Helpers.TypeEnum.Text:

                            if (child.StyleId == styleId)
                            {
                                ((Entry)child).Text = field.Value;
                            }
                            break;

                        case Helpers.TypeEnum.Sum:

                            if (child.StyleId == styleId)
                            {
                                ((Entry)child).Text = field.Value;
                            }
                            break;

                        case Helpers.TypeEnum.Select:

                            styleId = "sel" + field.Name;

                            if (child.StyleId == styleId)
                            {
                                var select = (Controls.BindablePicker)child;
                                // Both SelectedValue and SelectedItem are set to the stored text,
                                // which is the option Desc saved by SetFieldsToSave.
                                select.SelectedValue = field.Value;
                                select.SelectedItem = field.Value;
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the read-only panel from scratch on each call, using the same copy-then-remove
        /// step as ReloadDocumentFields.
        /// </summary>
        void SetFieldToView()
        {
            IList<View> viewsToRemove = new List<View>();
            foreach (var child in FieldsViewPanel.Children)
            {
                viewsToRemove.Add(child);
            }

            foreach (var view in viewsToRemove)
            {
                FieldsViewPanel.Children.Remove(view);
            }

            foreach (var field in _vm.CurrentScanedDoc.Fields)
            {
                // A field with an empty Desc, such as the document-type entry made in
                // SetFieldsToSave, gets no heading and shows only its value.
                if (!string.IsNullOrEmpty(field.Desc))
                {
                    FieldsViewPanel.Children.Add(new Label
                    {
                        Text = field.Desc.ToUpper(),
                        FontAttributes = FontAttributes.Bold,
                        BackgroundColor = Color.White,
                        Margin = new Thickness(10, 0)
                    }); 
                }

                FieldsViewPanel.Children.Add(new Label
                {
                    Text = field.Value,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(10, 0)
                });

                // Unlike the edit form, the separator here is added on every platform, once per
                // field.
                FieldsViewPanel.Children.Add(new BoxView
                {
                    BackgroundColor = Color.Black,
                    HeightRequest = 1
                });
            }

            _vm.ShowViewFields = true;
        }

        protected override void OnAppearing()
        {
            // A new document opens straight into the empty edit form, with the preview hidden.
            if (_vm.IsNew)
            {
                _vm.ShowDocumentPreview = false;
                _vm.ShowDocFields = true;
            }
            else if (_vm.CanEdit)
            {
                _vm.ShowDocumentPreview = false;
                _vm.ShowDocFields = true;

                // When stored fields exist, the matching document type is selected on both the
                // view model and the picker before SetFieldValeToEdit copies the values into the
                // inputs.
                if (_vm.CurrentScanedDoc.Fields != null)
                {
                    _vm.SelectedDocTypeItem = DordaNorApp.FieldsConfig.Forms
                       .Where(f => f.Id == _vm.CurrentScanedDoc.TypeId)
                       .Select(s => new Items.DocTypeItem { Id = s.Id, Name = s.Name })
                       .FirstOrDefault();
                    DocTypes.SelectedValue = _vm.CurrentScanedDoc.TypeId;
                    SetFieldValeToEdit();
                }
            }
            else if (!_vm.CanEdit)
            {
                // A document that cannot be edited opens in view mode, which PrevDocBack_Clicked
                // also uses to return to the read-only list.
                _vm.IsViewMode = true;
                SetFieldToView();
            }
                
            base.OnAppearing();
		}
	}
}
