/*
 * Backs a Xamarin.Forms page by building its compiled XAML layout, then setting a fixed title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DordaNor.Controls;
using System.Net.Http;
using System.Runtime.CompilerServices;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamDetails : ContentPage
    {
        public ExamDetails()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this overrides any title given in the XAML.
            this.Title = "Sınavlar";
        }
    }
}
