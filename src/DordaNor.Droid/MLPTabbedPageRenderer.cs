/*
 * Android renderer for the custom tabbed page that swaps the bottom bar's icons for its own
 * selected and unselected drawables and hides the tab labels. The constructor loads five drawables
 * of each kind in tab order. OnElementChanged flattens the renderer's view tree, pads each tab
 * item, blanks its text, collects the image views into tabbarIcons and subscribes TabChanged to
 * page changes. TabChanged runs after every layout pass and every page change, giving each icon
 * the drawable for its index, so tabbedPage must be set and tabbarIcons must hold at least five
 * entries before it runs.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;
using DordaNor.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using static Android.Views.View;
using StateListDrawable = Android.Graphics.Drawables.StateListDrawable;
using TabLayout = Google.Android.Material.Tabs.TabLayout;
using View = Android.Views.View;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(DordaNor.libs.CustomControls.CustomTabbedPage), typeof(DordaNor.Droid.MLPTabbedPageRenderer))]

namespace DordaNor.Droid
{
    public class MLPTabbedPageRenderer : TabbedPageRenderer
    {
        MLPTabbedPageRenderer _instance;

        /// <summary>
        /// Counts image views met during the tree walk, starting at 1, so that the third and fourth
        /// icons can be sized differently.
        /// </summary>
        private int iconNumber=0;
        private int tabPositionIndex;
        private int selectedTabIndex;
        private TabLayout tabLayout;
        private ViewPager viewPager;
        private TabbedPage tabbedPage;

        /// <summary>
        /// Image views in tab order; entry j is paired with entry j of both drawable lists.
        /// </summary>
        private List<ImageView> tabbarIcons = new List<ImageView>();
        /// <summary>
        /// Both drawable lists hold five entries in the same tab order as the constructor adds
        /// them: user or profile, contact, home, settings, exit.
        /// </summary>
        private List<Drawable> unselectedTabbarIconResources = new List<Drawable>();
        private List<Drawable> selectedTabbarIconResources = new List<Drawable>();

        public MLPTabbedPageRenderer(Context context) : base(context)
        {
            // ViewGroups skip their own drawing by default; this lets the renderer's drawing run.
            SetWillNotDraw(false);

           unselectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_user_icon.png")));
           unselectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_contact_icon.png")));
           unselectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_home.png")));
           unselectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_settings_icon.png")));
           unselectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_exit_icon.png")));

           selectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_profile_icon_selected.png")));
           selectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_contact_form_icon_selected.png")));
           selectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_home_selected.png")));
           selectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_settings_icon_selected.png")));
           selectedTabbarIconResources.Add(GetIconDrawable((FileImageSource)ImageSource.FromFile("menu_exit_icon_selected.png")));

            _instance = this;

        }

        /// <summary>
        /// Re-applying the icons after every layout keeps them matched to the current page,
        /// including on first display before any page change has fired.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            TabChanged(new object(), new EventArgs());
        }

        void TabChanged(object o, EventArgs args)
        {
            // If CurrentPage is not among Children, IndexOf returns -1 and every tab gets its
            // unselected drawable.
            selectedTabIndex = tabbedPage.Children.IndexOf(tabbedPage.CurrentPage);

            // Example: the third child is current, so selectedTabIndex is 2; tab 2 shows the
            // selected home drawable and tabs 0, 1, 3 and 4 show their unselected ones.
            for (int j = 0; j < 5; j++)
            {
                if (j != selectedTabIndex)
                {
                    tabbarIcons[j].SetImageDrawable(unselectedTabbarIconResources[j]);
                }
                else
                {
                    tabbarIcons[j].SetImageDrawable(selectedTabbarIconResources[j]);
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);

            Element.BackgroundColor = Color.White;
            Element.BarBackgroundColor = Color.White;

            tabbedPage = e.NewElement;
            // Flattens everything below this renderer's ViewGroup, excluding the ViewGroup itself,
            // in depth-first order.
            var all = GetAllChildViews(ViewGroup);

            float dpi = Resources.DisplayMetrics.Density;
            int topPaddingDp = 9;
            // Converts 9 dp to pixels, rounding to nearest; at density 2.75, 9 × 2.75 + 0.5 =
            // 25.25, which gives 25 px.
            int topPaddingPx = (int)(topPaddingDp * dpi + 0.5f);

            // Unhooking the old page stops TabChanged from reacting to a page this renderer no
            // longer shows.
            if (e.OldElement != null)
                e.OldElement.CurrentPageChanged -= TabChanged;
            e.NewElement.CurrentPageChanged += TabChanged;

            // The flattened list is in depth-first order, so image views arrive in tab order and
            // the counter iconNumber numbers them from 1, again for each new page.
            iconNumber = 0;
            tabbarIcons.Clear();
            foreach (var v in all)
            {
                if (v is BottomNavigationItemView)
                {
                    var bottomTab = v as BottomNavigationItemView;
                    // Only the top padding changes; the other three sides keep their current
                    // values.
                    bottomTab.SetPadding(bottomTab.PaddingLeft, topPaddingPx, bottomTab.PaddingRight, bottomTab.PaddingBottom);
                    bottomTab.ScrollBarSize = 0;
                }
                else if (v is TextView)
                {
                    var text = v as TextView;
                    // Labels stay in the layout but are drawn invisible, so each tab shows only
                    // its icon.
                    text.SetTextColor(Android.Graphics.Color.Transparent);
                }
                else if (v is ViewPager)
                {
                    viewPager = v as ViewPager;
                }
                else if (v is ImageView)
                {
                    var icon = v as ImageView;

                    iconNumber += 1;

                    tabbarIcons.Add(icon);

                    // The third icon, the home tab, gets 0.5 added to its current scale (1.0
                    // becomes 1.5) and its own click handler.
                    if (iconNumber == 3)
                    {
                        icon.ScaleX += 0.5f;
                        icon.ScaleY += 0.5f;
                        // A transparent filter colour leaves the drawable's own colours showing
                        // while replacing any previous colour filter.
                        icon.SetColorFilter(Android.Graphics.Color.Transparent, PorterDuff.Mode.Darken);

                        // Taps on the home icon go to MyMenuItemOnClickListener, which selects and
                        // resets the home tab.
                        icon.SetOnClickListener(new MyMenuItemOnClickListener());
                    }
                    else
                    {
                        icon.SetColorFilter(Android.Graphics.Color.Transparent);
                    }

                    if (iconNumber == 4)
                    {
                        // The fourth icon, settings, grows by 0.1 of its scale.
                        icon.ScaleX += 0.1f;
                        icon.ScaleY += 0.1f;
                    }
                }
            }
        }

        public void onTabSelected(TabLayout.Tab tab)
        {
            selectedTabIndex = tab.Position;
        }

        /// <summary>
        /// Pre-order walk: each child is added before its descendants, and a view that is not a
        /// ViewGroup returns a list holding only itself.
        /// </summary>
        public List<View> GetAllChildViews(View view)
        {
            var vg = view as ViewGroup;
            if (vg == null) { return new List<View> { view }; }
            var result = new List<View>();
            for (int i = 0; i < vg.ChildCount; i++)
            {
                var child = vg.GetChildAt(i);

                var listOfChildren = new List<View>();
                listOfChildren.Add(child);
                // For a leaf child the recursive call returns the child again, so a leaf appears
                // twice here.
                listOfChildren.AddRange(GetAllChildViews(child));

                result.AddRange(listOfChildren);
            }
            // Distinct removes those repeats and keeps each view's first position, so tab order
            // survives.
            return result.Distinct().ToList();
        }
    }
}
