/*
 * Returns the translation for a key in the current language, or the default when no configuration
 * is loaded or the text is missing or empty; Settings.LangId must be a valid index into Langs.
 */
using System.Linq;
using System.Net.Http;
using System.Resources;

namespace dordaNor.Helpers
{
    public class ResourceHelper
    {
        public static string GetResource(string resKey, string defaultValue)
        {
            if (DordaNorApp.FieldsConfig == null) return defaultValue;
            var translation = DordaNorApp.FieldsConfig.Langs[Settings.LangId].Translations.FirstOrDefault(x => x.Key == resKey).Value;
            if (!string.IsNullOrEmpty(translation)) return translation;
            return defaultValue;
        }
    }
}
