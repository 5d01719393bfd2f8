/*
 * Turns dates and the app's enum values into display texts. Dates use the standard format patterns
 * of CultureInfo.CurrentCulture at the moment of the call, so the same DateTime reads differently
 * under another culture. The statuses, task-assignment states and task types become MobileResource
 * strings. Each method is a stateless extension on its own type.
 */
using System;
using System.Globalization;
using DordaNor.Localization;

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
            // "d" is the culture's short date pattern, so the result has no time part.
            return date.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Date and time, e.g. "13.12.2026 14:30" in tr-TR.
        /// </summary>
        public static string ToLocalLongDateString(this DateTime date)
        {
            // "g" is the culture's short date followed by its short time, without seconds.
            return date.ToString("g", CultureInfo.CurrentCulture);
        }

        public static string ToStatusLocalized(this EnvConsts.CompletionStatus status)
        {
            switch (status)
            {
                case EnvConsts.CompletionStatus.Incompleted: return MobileResource.Incompleted;
                case EnvConsts.CompletionStatus.Completed: return MobileResource.Completed;
                case EnvConsts.CompletionStatus.Waited: return MobileResource.Waited;
                case EnvConsts.CompletionStatus.Success: return MobileResource.Success;
                case EnvConsts.CompletionStatus.Failed: return MobileResource.Failed;
                case EnvConsts.CompletionStatus.Exempt: return MobileResource.Exempt;
                case EnvConsts.CompletionStatus.Passed: return MobileResource.Passed;
                // Any value not among the seven named cases, including a number cast to the enum,
                // falls here.
                default: return MobileResource.Unknown;
            }
        }

        /// <summary>
        /// None (assigned, nothing sent yet) has no text.
        /// </summary>
        public static string ToTaskCompleteStatusLocalized(this EnvConsts.TaskAssignmentCompleteStatus status)
        {
            switch (status)
            {
                case EnvConsts.TaskAssignmentCompleteStatus.Waiting: return MobileResource.OnayBekliyor;
                case EnvConsts.TaskAssignmentCompleteStatus.Approved: return MobileResource.Onaylandi;
                case EnvConsts.TaskAssignmentCompleteStatus.Rejected: return MobileResource.Reddedildi;
                // None, and any value without a case, gives an empty string rather than null.
                default: return "";
            }
        }

        public static string ToTaskTypeNameLocalized(this EnvConsts.TaskType taskType)
        {
            // Only Supervised gives SorumluGozetiminde; every other value, including a number cast
            // to the enum, gives Bireysel.
            return taskType == EnvConsts.TaskType.Supervised ? MobileResource.SorumluGozetiminde : MobileResource.Bireysel;
        }
    }
}
