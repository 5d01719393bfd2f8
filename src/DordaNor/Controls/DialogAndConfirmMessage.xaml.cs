/*
 * Shows a popup overlay: a full-screen backdrop holding a title, a message and up to three
 * buttons, each shown only while its bindable text property is non-empty. The bindable properties
 * hold all the state, and OnPropertyChanged reacts to each change by copying the text into the
 * matching label or button and toggling its visibility. Button clicks wired from the XAML are
 * re-raised through the single ButtonClick event. One handler passes this view as sender and the
 * other passes the clicked control. The view starts hidden, so the caller sets the texts and then
 * makes it visible.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogAndConfirmMessage : ContentView
    {
        /// <summary>
        /// Implementasi Published Event jika Pop Up OK/Cancel/Dialog Ditekan.
        /// </summary>
        public event EventHandler ButtonClick;

        #region Exposure Property ============================================

        /// <summary>
        /// Isi Title Pop Up.
        /// </summary>
        public static readonly BindableProperty ParamPopupTitleProperty =
            BindableProperty.Create("ParamPopupTitle", typeof(string), typeof(DialogAndConfirmMessage),
                null, BindingMode.TwoWay);

        /// <summary>
        /// Setting this raises OnPropertyChanged with the registered name, which shows
        /// labelPopupTitle with the text, or hides it when the value is null or empty.
        /// </summary>
        public string ParamPopupTitle
        {
            get { return (string)GetValue(ParamPopupTitleProperty); }
            set { SetValue(ParamPopupTitleProperty, value); }
        }

        /// <summary>
        /// Isi Message Pop Up.
        /// </summary>
        public static readonly BindableProperty ParamPopupMessageProperty =
            BindableProperty.Create("ParamPopupMessage", typeof(string), typeof(DialogAndConfirmMessage),
                null, BindingMode.TwoWay);

        public string ParamPopupMessage
        {
            get { return (string)GetValue(ParamPopupMessageProperty); }
            set { SetValue(ParamPopupMessageProperty, value); }
        }

        /// <summary>
        /// Label Button OK.
        /// </summary>
        public static readonly BindableProperty ParamConfirmOKButtonTextProperty =
            BindableProperty.Create("ParamConfirmOKButtonText", typeof(string), typeof(DialogAndConfirmMessage),
                null, BindingMode.TwoWay);

        public string ParamConfirmOKButtonText
        {
            get { return (string)GetValue(ParamConfirmOKButtonTextProperty); }
            set { SetValue(ParamConfirmOKButtonTextProperty, value); }
        }

        /// <summary>
        /// Label Button Cancel.
        /// </summary>
        public static readonly BindableProperty ParamConfirmCancelButtonTextProperty =
            BindableProperty.Create("ParamConfirmCancelButtonText", typeof(string), typeof(DialogAndConfirmMessage),
                null, BindingMode.TwoWay);

        public string ParamConfirmCancelButtonText
        {
            get { return (string)GetValue(ParamConfirmCancelButtonTextProperty); }
            set { SetValue(ParamConfirmCancelButtonTextProperty, value); }
        }

        /// <summary>
        /// Label Button OK Dialog.
        /// </summary>
        public static readonly BindableProperty ParamDialogOKButtonTextProperty =
            BindableProperty.Create("ParamDialogOKButtonText", typeof(string), typeof(DialogAndConfirmMessage),
                null, BindingMode.TwoWay);

        public string ParamDialogOKButtonText
        {
            get { return (string)GetValue(ParamDialogOKButtonTextProperty); }
            set { SetValue(ParamDialogOKButtonTextProperty, value); }
        }

        /// <summary>
        /// HEX Color Button Green.
        /// </summary>
        public static readonly BindableProperty ParamConfirmOKButtonBGColorHexProperty =
            BindableProperty.Create("ParamConfirmOKButtonBGColorHexProperty", typeof(string), typeof(DialogAndConfirmMessage),
                null, BindingMode.TwoWay);

        /// <summary>
        /// Setting a non-empty hex string recolors buttonConfirmOK; setting it back to null or
        /// empty keeps whatever color was last applied rather than restoring green.
        /// </summary>
        public string ParamConfirmOKButtonBGColorHex
        {
            get { return (string)GetValue(ParamConfirmOKButtonBGColorHexProperty); }
            set { SetValue(ParamConfirmOKButtonBGColorHexProperty, value); }
        }
        #endregion

        #region Exposure Method ===============================================

        public DialogAndConfirmMessage()
        {
            // InitializeComponent creates the named label and button fields used below, so every
            // line that touches them must come after it.
            InitializeComponent();

            #region Visual Awal Komponent ==========================================

            // Stays hidden until the caller sets IsVisible; the property setters only control the
            // inner parts, never the view itself.
            this.IsVisible = false;
            // Backdrop color for the whole overlay area behind the dialog content.
            this.BackgroundColor = Color.FromHex("#33000000");

            // With all flags proportional, bounds (0, 0, 1, 1) mean top-left origin and 100% of
            // the parent's width and height; this only takes effect when the parent is an
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));

            // Every part begins hidden so a dialog shows only the parts whose texts are later set;
            // a property never assigned leaves its part invisible.
            this.buttonConfirmCancel.IsVisible =
            this.buttonConfirmOK.IsVisible =
            this.buttonDialogOK.IsVisible =
            this.labelPopupText.IsVisible =
            this.labelPopupTitle.IsVisible = false;

            // Default color for the OK button, replaced only when ParamConfirmOKButtonBGColorHex
            // gets a non-empty value.
            this.buttonConfirmOK.BackgroundColor = Color.Green;
            #endregion
        }

        /// <summary>
        /// Each part is shown only when its text is non-empty; setting a value back to null or empty
        /// hides the part, so nothing of an earlier dialog stays on screen.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The base call comes first so the normal change notification still goes out before
            // the inner controls are updated.
            base.OnPropertyChanged(propertyName);

            // Each block compares against the name registered in BindableProperty.Create, which is
            // the string PropertyName returns, so the blocks are independent ifs and at most one
            // matches a given change.
            if (propertyName == ParamPopupTitleProperty.PropertyName)
            {
                string tempString = (string)GetValue(ParamPopupTitleProperty);

                if (!string.IsNullOrEmpty(tempString))
                {
                    this.labelPopupTitle.IsVisible = true;
                    this.labelPopupTitle.Text = tempString;
                }
                else
                    this.labelPopupTitle.IsVisible = false;
            }

            // Unlike the text blocks there is no else branch, so an empty value leaves the
            // button's current color in place.
            if (propertyName == ParamConfirmOKButtonBGColorHexProperty.PropertyName)
            {
                string tempString = (string)GetValue(ParamConfirmOKButtonBGColorHexProperty);

                if (!string.IsNullOrEmpty(tempString))
                {
                    this.buttonConfirmOK.BackgroundColor = Color.FromHex(tempString);
                }
            }

            if (propertyName == ParamPopupMessageProperty.PropertyName)
            {
                string tempString = (string)GetValue(ParamPopupMessageProperty);

                if (!string.IsNullOrEmpty(tempString))
                {
                    this.labelPopupText.IsVisible = true;
                    this.labelPopupText.Text = tempString;
                }
                else
                    this.labelPopupText.IsVisible = false;
            }

            // For example, setting "Yes" shows buttonConfirmOK labelled "Yes"; setting null
            // afterwards hides it, though its Text still holds "Yes" until a new non-empty value
            // replaces it.
            if (propertyName == ParamConfirmOKButtonTextProperty.PropertyName)
            {
                string tempString = (string)GetValue(ParamConfirmOKButtonTextProperty);

                if (!string.IsNullOrEmpty(tempString))
                {
                    this.buttonConfirmOK.IsVisible = true;
                    this.buttonConfirmOK.Text = tempString;
                }
                else
                    this.buttonConfirmOK.IsVisible = false;
            }

            if (propertyName == ParamConfirmCancelButtonTextProperty.PropertyName)
            {
                string tempString = (string)GetValue(ParamConfirmCancelButtonTextProperty);

                if (!string.IsNullOrEmpty(tempString))
                {
                    this.buttonConfirmCancel.IsVisible = true;
                    this.buttonConfirmCancel.Text = tempString;
                }
                else
                    this.buttonConfirmCancel.IsVisible = false;
            }

            // Same show-or-hide rule for the single dialog button, which is independent of the two
            // confirm buttons, so a caller can show any mix of the three.
            if (propertyName == ParamDialogOKButtonTextProperty.PropertyName)
            {
                string tempString = (string)GetValue(ParamDialogOKButtonTextProperty);

                if (!string.IsNullOrEmpty(tempString))
                {
                    this.buttonDialogOK.IsVisible = true;
                    this.buttonDialogOK.Text = tempString;
                }
                else
                    this.buttonDialogOK.IsVisible = false;
            }
        }

        /// <summary>
        /// Re-raises the click with this view as sender and the original event args; when nothing
        /// is subscribed the click is simply dropped.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(this, e);
            }
        }

        /// <summary>
        /// Unlike Button1_Click, forwards the clicked control itself as sender, so a ButtonClick
        /// subscriber can tell the two paths apart by comparing sender with the view.
        /// </summary>
        private void ButtonDialogOK_Clicked(object sender, EventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, e);
            }
        }
        #endregion
    }
}
