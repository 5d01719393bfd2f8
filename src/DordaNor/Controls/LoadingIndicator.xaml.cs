/*
 * Shows a full-size overlay with a running activity indicator while the bindable ShowIndicator
 * property is true, and hides it otherwise. Setting the property raises OnPropertyChanged, which
 * copies the new value to the view's visibility, the indicator's running state and the inner
 * stack's visibility.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingIndicator : ContentView
    {
        public static readonly BindableProperty ShowIndicatorProperty = BindableProperty.Create("ShowIndicator", typeof(Boolean), typeof(LoadingIndicator));
        public Boolean ShowIndicator
        {
            get { return (Boolean)GetValue(ShowIndicatorProperty); }
            set { SetValue(ShowIndicatorProperty, value); }
        }

        public LoadingIndicator()
        {
            InitializeComponent();

            this.IsVisible = false;
            // Alpha 0x33 gives a faint, translucent black tint over the content beneath.
            this.BackgroundColor = Color.FromHex("#33000000");

            ShowIndicator = false;

            // With all flags proportional, bounds 0,0,1,1 make the overlay cover the whole parent
            // when that parent is an AbsoluteLayout.
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ShowIndicatorProperty.PropertyName)
            {
                this.IsVisible = (Boolean)GetValue(ShowIndicatorProperty);
                actIndicator1.IsRunning = (Boolean)GetValue(ShowIndicatorProperty);
                stackindicator.IsVisible = (Boolean)GetValue(ShowIndicatorProperty);
            }
        }
    }
}
