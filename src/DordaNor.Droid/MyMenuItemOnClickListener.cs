/*
 * Click handler for the enlarged home icon. It takes the MainPageCustomTabbedPage at the bottom of
 * the navigation stack, selects its third child if another tab is current, and calls ReturnHome
 * either way.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using DordaNor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using View = Android.Views.View;


public class MyMenuItemOnClickListener : Java.Lang.Object, View.IOnClickListener
{
    public void OnClick(Android.Views.View v)
    {
        MainPageCustomTabbedPage tabbedPage = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[0] as MainPageCustomTabbedPage;
           
        if (tabbedPage.CurrentPage == tabbedPage.Children[2])
        {
            tabbedPage.ReturnHome();
        }
        else
        {
            tabbedPage.CurrentPage = tabbedPage.Children[2];
            tabbedPage.ReturnHome();
        }
                
                
    }
}
