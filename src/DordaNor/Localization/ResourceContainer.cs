/*
 * Serves localized strings from an injected ResourceManager, always looking them up in the tr-TR
 * culture whatever the device's current culture is.
 */
using DordaNor.libs.AppInterface;
using System;
using System.Text;

namespace DordaNor.Localization
{
    public class ResourceContainer : IResourceContainer
    {
        private System.Globalization.CultureInfo _cultureInfo;
        private System.Resources.ResourceManager _resourceManager;
        public static string ResourceId = "DordaNor.Localization.MobileResource";
        public ResourceContainer(System.Resources.ResourceManager manager, IDevice localize)
        {
            // Fixed at construction, so every lookup on this instance uses Turkish resources.
            _cultureInfo = new System.Globalization.CultureInfo("tr-TR");
            _resourceManager = manager;
        }
        public String GetString(string key) {
            return _resourceManager.GetString(key, _cultureInfo);
        }
       
    }
}
