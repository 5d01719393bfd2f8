/*
 * Android side of the effect Forms resolves as "DordaNor.NoShiftEffect". On attach it finds the
 * container's first child as a ViewGroup and that view's second child as a BottomNavigationView;
 * detaching does nothing.
 */
using Android.Views;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("DordaNor")]
[assembly: ExportEffect(typeof(DordaNor.Droid.NoShiftEffect), "NoShiftEffect")]

namespace DordaNor.Droid
{
	public class NoShiftEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
			var barLayout = Container.GetChildAt(0) as ViewGroup;

			// The effect returns early when the container's first child is not a ViewGroup.
			if (barLayout == null)
			{
				return;
			}

			var navigationView = barLayout.GetChildAt(1) as BottomNavigationView;
		}

		protected override void OnDetached()
		{
		}
	}
}
