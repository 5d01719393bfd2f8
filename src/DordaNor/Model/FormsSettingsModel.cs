/*
 * Plain property bags: a settings document with a version, a minimum app version string and
 * document types, each holding a list of fields with a label flag; plus a menu item that pairs a
 * MenuItemType id with an icon and a title.
 */
using System.Collections.Generic;

namespace dordaNor.Model
{
    public class FormsSettingsModel
    {
        public double version { get; set; }
        public string minApkVersion { get; set; }
        public List<DocTypesModel> docTypes { get; set; }
    }

    public class DocTypesModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public List<FieldsModel> fields { get; set; }
    }

    public class FieldsModel
    {
        public string name { get; set; }
        public string desc { get; set; }
        public string type { get; set; }
        public string value { get; set; }
        public bool label { get; set; }

    }

    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Icon { get; set; }
        public string Title { get; set; }



    }
}
