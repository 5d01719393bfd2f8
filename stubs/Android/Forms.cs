// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the activity, renderers and effects, run on the stand-in phone.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomNavigation;
using StandIn;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
                return;
            Device.PlatformServices = new PhonePlatformServices();
            Device.Info = new PhoneDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Phone.Install();
            IsInitialized = true;
        }
    }

    class PhonePlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Phone.IsMainThread;
        /// <summary>
        /// The theme is always Light in this stub, whatever the device is set to; on Android it
        /// follows the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        public string GetMD5Hash(string input) => GetHash(input);

        /// <summary>Android's sizes in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// GetStreamAsync throws in this stub, whereas Android's platform downloads the uri, so a
        /// UriImageSource cannot load here.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        /// <summary>
        /// Isolated storage is not available in this stub, while Android's platform provides a
        /// store for the application.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Phone.Open(uri.ToString());

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Phone.Activity?.Finish();
        /// <summary>
        /// Every native view measures 0 by 0 in this stub; Android's platform measures the real
        /// view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>Animations are off on the stand-in phone: they end at once.</summary>
    class PhoneTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        readonly Android.Util.DisplayMetrics metrics;
        public PhoneDeviceInfo(Android.Util.DisplayMetrics metrics) { this.metrics = metrics; }
        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        public override double ScalingFactor => metrics.Density;
    }

    class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// The system resources are an empty dictionary here, whereas Android supplies the built-in
        /// Device.Styles, such as TitleStyle and BodyStyle.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Xamarin.Forms.Application.Current = application;
            // as Android's platform does, a new main page starts with no modal pages above it
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(application.MainPage))
                    while (application.MainPage?.Navigation.ModalStack.Count > 0)
                        application.MainPage.Navigation.PopModalAsync(false);
            };
            application.SendStart();
            Phone.Load(this);
        }

        /// <summary>The pages get the back press first, as Forms does; unhandled, the activity ends.</summary>
        public override void OnBackPressed()
        {
            var page = Xamarin.Forms.Application.Current?.MainPage;
            var modals = page?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                    page.Navigation.PopModalAsync();
                return;
            }
            if (page != null && page.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    interface IPageRenderer
    {
        void SetElement(VisualElement element);
        void Layout();
    }

    public class VisualElementRenderer<TElement> : ViewGroup, IPageRenderer, IEffectControlProvider where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        public ViewGroup ViewGroup => this;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        void IPageRenderer.SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
            ((IElementController)element).EffectControlProvider = this;
        }

        void IPageRenderer.Layout() => Layout(0, 0, Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels);

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(this);
            }
        }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, global::Android.Views.View>
    {
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>Bottom tabs: a pager and a BottomNavigationView with one item per page (icon and title).</summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context) { }

        internal BottomNavigationView BottomNavigationView { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            AddView(new AndroidX.ViewPager.Widget.ViewPager(Context));
            BottomNavigationView = new BottomNavigationView(Context);
            var menu = new BottomNavigationMenuView(Context);
            foreach (var page in e.NewElement.Children)
            {
                var item = new BottomNavigationItemView(Context);
                var icon = new ImageView(Context);
                if (page.IconImageSource is FileImageSource file)
                    icon.SetImageDrawable(GetIconDrawable(file));
                item.AddView(icon);
                item.AddView(new TextView(Context));
                menu.AddView(item);
            }
            BottomNavigationView.AddView(menu);
            AddView(BottomNavigationView);
        }

        protected virtual Drawable GetIconDrawable(FileImageSource icon) => new Drawable(Path.GetFileNameWithoutExtension(icon.File));
    }
}
