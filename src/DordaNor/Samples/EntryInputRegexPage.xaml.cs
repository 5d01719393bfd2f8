/*
 * Removes listed punctuation and symbol characters from an Entry's text each time it changes; the
 * page otherwise only loads its XAML.
 */
using DordaNor.libs.CustomControls;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Samples
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryInputRegexPage : ContentPage
    {
        public EntryInputRegexPage()
        {
            InitializeComponent();
        }

        private void EntryUserAnswer_TextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            string text = entry.Text;

            if (string.IsNullOrEmpty(text))
                return;

            var senstivedText = new List<string>()
            {
                "~" , "`" , "!" , "@" , "#" , "$" , "%" , "\\" , "^" , "&" , "*" , "(" , ")" , "+" , "=",
                "-" , "[" , "]" , @"'" , @";" , @"," , @"/" , @"{" , @"}" , @"|" , @"""" , ":" , "<" , ">" , "?"
            };

            foreach (var item in senstivedText)
            {
                if (text.Contains(item))
                {
                    text = text.Replace(item, string.Empty);
                }
            }

            // Assigning back raises TextChanged again, but that pass finds nothing left to strip.
            entry.Text = text;

        }
    }
}
