/*
 * Provides a XAML markup extension that treats its Text value as a resource key and returns the
 * matching MobileResource string from this assembly for the current culture.
 */
using System;
using System.Reflection;
using System.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Localization
{
    using System.Globalization;

    /// <summary>
    /// Lets XAML give the key as the element's content instead of naming Text.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo ci;
        private const string ResourceId = "DordaNor.Localization.MobileResource";
        private static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(
            () => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key yields null without any lookup.
            if (Text == null)
                return null;

            ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            return resmgr.GetString(Text, CultureInfo.CurrentCulture);

        }
    }
}
