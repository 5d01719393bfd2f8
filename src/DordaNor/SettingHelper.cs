using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Settings;

namespace dordaNor
{
    /// <summary>
    /// The scanned documents stored on the device, by name, as JSON in the settings store, so
    /// they survive a restart.
    /// </summary>
    public static class SettingHelper
    {
        const string ScannedDocsKey = "ScannedDocs";

        static Dictionary<string, ScannedDoc> Load()
        {
            var json = CrossSettings.Current.GetValueOrDefault(ScannedDocsKey, "");
            return string.IsNullOrEmpty(json) ? new Dictionary<string, ScannedDoc>() : JsonConvert.DeserializeObject<Dictionary<string, ScannedDoc>>(json);
        }

        /// <summary>
        /// Adds the document, or replaces the one stored under the same DocName.
        /// </summary>
        public static void SetProperties(ScannedDoc doc)
        {
            var docs = Load();
            docs[doc.DocName] = doc;
            CrossSettings.Current.AddOrUpdateValue(ScannedDocsKey, JsonConvert.SerializeObject(docs));
        }

        /// <summary>
        /// The names of the sent documents when sent is true, of the unsent ones otherwise.
        /// </summary>
        public static IEnumerable<string> GetPropertyList(bool sent)
        {
            return Load().Values.Where(d => d.State == sent).Select(d => d.DocName).ToList();
        }

        public static Task<ScannedDoc> GetProperties(string docName)
        {
            Load().TryGetValue(docName, out var doc);
            return Task.FromResult(doc);
        }
    }
}
