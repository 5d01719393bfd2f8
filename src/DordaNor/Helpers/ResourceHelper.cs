using System.Linq;
using System.Net.Http;
using System.Resources;

namespace dordaNor.Helpers
{
    public class ResourceHelper
    {
        public static string GetResource(string resValue, string defaultValue)
        {
            if (DordaNorApp.FieldsConfig == null) return defaultValue;
            var language = DordaNorApp.FieldsConfig.Langs[Settings.LangId].Translations.FirstOrDefault(x => x.Key == resValue).Value;
            if (!string.IsNullOrEmpty(language)) return language;
            return defaultValue;
        }
    }
}
