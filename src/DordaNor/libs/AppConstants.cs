/*
 * Groups application-wide constants by area in nested classes: service paths, the base address, an
 * error marker, passphrases, link prefixes, cache keys and option separators.
 */
using System.Collections.Generic;
using DordaNor.Models;
namespace DordaNor.libs
{
    public class AppConstants
    {
        public static readonly string APP_SERVICE_URL = "api/services/app";
        public class ApplicationConstants
        {
			public static readonly string BASE_URL = "https://###.learning-portal.example/"; 
			public static readonly bool TENANCY_AVAILABLE = false;
        }
        public static readonly string SERVICE_ERROR = "SERVICE_ERROR";
        public static readonly string PassPhrase = "PASSPHRASE_PLACEHOLDER";
        public static readonly string MobilePassPhrase = "MOBILE_PASSPHRASE_PLACEHOLDER";
        public static readonly string PassPhraseLocal = "LOCAL_PASSPHRASE_PLACEHOLDER";
        public class SettingConstants
        {
            public static readonly string EnvSettingsCacheKey = "EnvSettings";
            /// <summary>
            /// Scheme names such as tel and mailto, written without a trailing colon.
            /// </summary>
            public static readonly List<string> HTML_HREF_PREFIXes = new List<string>
            {
                "tel",
                "sms",
                "smsto",
                "mms",
                "mmsto",
                "mailto"
            };
        }
        /// <summary>
        /// Nothing is stored here: each read calls AppSettings.GET_DATA with the EnvSettings cache
        /// key.
        /// </summary>
        public static EnvSettings EnvSettings { get { return AppSettings.GET_DATA<EnvSettings>(AppConstants.SettingConstants.EnvSettingsCacheKey); } }
        public class MesConstants { 
            public static readonly string ExamQuestionsCacheKey = "QuestionsCacheTableExamId_";
		}
        public class ExamConstants {
            /// <summary>
            /// Unlike most values here, this separator is not readonly and can be reassigned at run
            /// time, which changes it for every user of the class.
            /// </summary>
            public static string QuestionOptionSeperator = ";";
        }
        public class SurveyConstants
        {
            public static string QuestionOptionSeperator = ";";
        }
        public enum Oritentation
        {
            /// <summary>
            /// Values are explicit, so keep 0 and 1 if orientations are compared or stored as
            /// numbers.
            /// </summary>
            Portrait = 0,
            Lanscape = 1
        }
    }
}
