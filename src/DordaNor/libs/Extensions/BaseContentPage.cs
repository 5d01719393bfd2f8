/*
 * A page base class that needs a second back press to leave: a press more than 2500 ms after the
 * previous one shows a long alert and is consumed, and because lastPress starts at 0, the first
 * press always shows the alert.
 */
using System;
using DordaNor.libs.AppInterface;
using DordaNor.Localization;
using Xamarin.Forms;

namespace DordaNor.libs.Extensions
{
    public class BaseContentPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            long currentMilliseconds = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

            if (currentMilliseconds - lastPress > 2500)
            {

                DependencyService.Get<IMessage>().LongAlert(MobileResource.CikmakIcinTekrarBasin);

                lastPress = currentMilliseconds;

                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private long lastPress;
    }
}
