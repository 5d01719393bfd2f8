/*
 * Xamarin.Forms application object that keeps app-wide state in static properties (file name and
 * path, image streams, barcode, field configuration, flags and the logged-in user) so that pages
 * can share it. Its constructor builds the main page and registers a single environment service
 * agent in the MvvmLight container. The lifecycle hooks are empty.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using dordaNor.Services.Interfaces;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;

namespace dordaNor
{
    public partial class DordaNorApp : Application
    {
        public static string FileName { get; set; }
        public static string FilePath { get; set; }
        public static List<Stream> ImgStream { get; set; }
        public static string MyBarCode { get; set; }

        public static Helpers.FieldsConfiguration FieldsConfig { get; set; }
        public static bool FirsLoad { get; set; }
        public static bool IsMulitPage { get; set; }
        public static User LoginUser = new User();
        /// <summary>
        /// InitializeComponent loads the XAML resources before MainPage is built, and the service
        /// registration runs only after MainPage has been constructed.
        /// </summary>
        public DordaNorApp()
        {
            InitializeComponent();
            MainPage = new dordaNor.Views.MainPage();
            RegisterContainers();
        }

        protected override void OnStart()
        {
            // Handle when your app starts

        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps

        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        private void RegisterContainers()
        {
            EnvServiceAgent envServiceAgent = new EnvServiceAgent();
            // Unregistering first means that if the app is constructed again, the new agent
            // replaces the earlier registration.
            SimpleIoc.Default.Unregister<IEnvServiceAgent>();
            // The factory captures one instance, so every resolve of IEnvServiceAgent returns that
            // same agent.
            SimpleIoc.Default.Register<IEnvServiceAgent>(() => envServiceAgent);
        }

        /// <summary>
        /// Waits without blocking the calling thread, because it awaits Task.Delay.
        /// </summary>
        public static async Task Sleep(int ms)
        {
            await Task.Delay(ms);
        }
    }
}
