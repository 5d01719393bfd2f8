// Stand-in for Telerik's RadBusyIndicator: a Forms activity indicator that runs while IsBusy, in the animation's size.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadBusyIndicator : ContentView
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), false,
            propertyChanged: (indicator, oldValue, newValue) => ((RadBusyIndicator)indicator).animation.IsRunning = (bool)newValue);

        readonly ActivityIndicator animation = new ActivityIndicator();

        public RadBusyIndicator()
        {
            // Here the animation is the whole content; Telerik's control shows its own content,
            // with the animation over it while busy.
            Content = animation;
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public double AnimationContentHeightRequest
        {
            get { return animation.HeightRequest; }
            set { animation.HeightRequest = value; }
        }

        public double AnimationContentWidthRequest
        {
            get { return animation.WidthRequest; }
            set { animation.WidthRequest = value; }
        }
    }
}
