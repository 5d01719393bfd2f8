using System;
using System.Globalization;

namespace DordaNor.libs.EnvController
{
    /// <summary>
    /// Texts for the screens, in the current culture.
    /// </summary>
    public static class EnvExtensions
    {
        /// <summary>
        /// Date only, e.g. "13.12.2026" in tr-TR.
        /// </summary>
        public static string ToLocalShortDateString(this DateTime date)
        {
            return date.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Date and time, e.g. "13.12.2026 14:30" in tr-TR.
        /// </summary>
        public static string ToLocalLongDateString(this DateTime date)
        {
            return date.ToString("g", CultureInfo.CurrentCulture);
        }
    }
}
