// Stand-in for Xamarin.Essentials.Launcher: hands the address to the device's browser (Forms' platform OpenUri).
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Device.OpenUri(uri);
            return Task.CompletedTask;
        }
    }
}
