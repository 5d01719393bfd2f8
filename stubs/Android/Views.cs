// Stand-in for Android.Views, Android.Widget, Android.Graphics, AndroidX.ViewPager and Google.Android.Material of the Android SDK: views hold their state, nothing is drawn.
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using StandIn;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        IOnClickListener clickListener;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int ScrollBarSize { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        internal bool HasClickListener => clickListener != null;

        /// <summary>
        /// Ignored: on Android this sets whether the view skips onDraw; here nothing is drawn.
        /// </summary>
        public void SetWillNotDraw(bool willNotDraw) { }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public void SetOnClickListener(IOnClickListener listener) => clickListener = listener;

        /// <summary>Gives the click to the listener; false when there is none.</summary>
        public bool PerformClick()
        {
            if (clickListener == null)
                return false;
            clickListener.OnClick(this);
            return true;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        /// <summary>Null outside the children, as on Android.</summary>
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// No parent is set, and a child that already has one is not refused, unlike Android, which
        /// throws in that case.
        /// </summary>
        public void AddView(View child) => children.Add(child);

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }

        /// <summary>
        /// Always passes changed as true and stores no bounds, unlike Android's layout.
        /// </summary>
        internal void Layout(int l, int t, int r, int b) => OnLayout(true, l, t, r, b);
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        /// <summary>
        /// Both overloads ignore the color, so no tint is kept, unlike Android.
        /// </summary>
        public void SetColorFilter(Color color) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public void SetTextColor(Color color) { }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }

        /// <summary>
        /// The context and the duration are ignored.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Phone.ShowToast(text);
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public static Color Transparent => default;
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Darken = 16 }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A picture resource; the device has no pixels, so it keeps the resource name.</summary>
    public class Drawable : Java.Lang.Object
    {
        public Drawable(string name) { Name = name; }
        public string Name { get; }
    }

    public class StateListDrawable : Drawable
    {
        public StateListDrawable() : base(null) { }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : Android.Views.ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : global::Android.Views.ViewGroup
    {
        public BottomNavigationView(Context context) : base(context) { }
    }

    public class BottomNavigationMenuView : global::Android.Views.ViewGroup
    {
        public BottomNavigationMenuView(Context context) : base(context) { }
    }

    public class BottomNavigationItemView : global::Android.Views.ViewGroup
    {
        public BottomNavigationItemView(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>
    /// Not a view here, unlike Material's TabLayout, which is a HorizontalScrollView.
    /// </summary>
    public class TabLayout : Java.Lang.Object
    {
        public class Tab : Java.Lang.Object
        {
            public int Position { get; set; }
        }
    }
}
