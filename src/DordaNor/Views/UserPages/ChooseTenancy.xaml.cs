/*
 * Asks for the tenancy name, prefilled from AppSettings.TENANTNAME, and checks it with
 * EnvAccountController on a worker thread. If the tenant is available, its settings are stored and
 * the main page is replaced with the login page; otherwise a dialog names the tenancy that was not
 * found.
 */
using System;
using System.Threading.Tasks;
using DordaNor.libs;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views.UserPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseTenancy : BaseContentPage
    {
        EventHandler ehandler1;

        public ChooseTenancy()
        {
            InitializeComponent();
            entryTenancyName.Text = AppSettings.TENANTNAME;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            var _tenancyName = entryTenancyName.Text;

            if (string.IsNullOrWhiteSpace(_tenancyName))
            {
                DependencyService.Get<IMessage>().ShortAlert(MobileResource.AlanlarBosGecilemez);
                return;
            }
            // Whitespace-only input was already rejected above; the name is trimmed here, before
            // both the lookup and storing it.
            _tenancyName = _tenancyName.Trim();

            loadingIndicator1.ShowIndicator = true;
            var _response = await Task.Run(() => EnvAccountController.IsTenantAvailable(_tenancyName));
            loadingIndicator1.ShowIndicator = false;

            // A tenant that is not found or not active has no TenantId.
            if (_response.success && _response.result.State == EnvConsts.TenantAvailabilityState.Available)
            {
                // The tenant settings are stored before the login page is built and shown.
                _tenancyName.SetTenantAppSettings(_response.result);
                Application.Current.MainPage = XamExtensions.GetLoginPage();
            }
            else
            {
                // The "__" in the resource text is replaced with the trimmed name the user typed.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.__IsmiyleTanimlanmisKurumBulunamadi.Replace("__", _tenancyName), MobileResource.Tamam);
            }
        }
    }
}
