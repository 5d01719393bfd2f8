namespace DordaNor.Models
{
    /// <summary>
    /// Where the server keeps files and SCORM packages; cached under EnvSettingsCacheKey.
    /// </summary>
    public class EnvSettings
    {
        public string FileRootPath { get; set; }

        public string ScormRootPath { get; set; }
    }
}
