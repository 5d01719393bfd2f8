// Stand-in for Acr.UserDialogs' UserDialogs: an alert is a Forms alert on the app's main page, shown on the main thread.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>Completes when the user dismisses the alert.</summary>
        public Task AlertAsync(string message, string title, string okText)
        {
            return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, okText));
        }
    }
}
