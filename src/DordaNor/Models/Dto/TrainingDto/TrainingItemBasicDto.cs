/*
 * Display row for a training item: ids and order, completion and success statuses with localized
 * text and image names, item and content type, playability and SCORM details.
 */
using System;
using DordaNor.libs.EnvController;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingItemBasicDto
    {
        public int Order { get; set; }
        public long AssignmentId { get; set; }
        public long ItemId { get; set; }
        public String ItemName { get; set; }

        public CompletionStatus CompletionStatus { get; set; }
        public String CompletionStatusLocalized { get; set; }
        public String StatusImageSourceName { get; set; }
        /// <summary>
        /// Set apart from the string and image fields; nothing here derives these flags from those
        /// values.
        /// </summary>
        public bool HasStatusImageSource { get; set; }
        public bool HasStatusString { get; set; }

        /// <summary>
        /// Typed as CompletionStatus like the completion field above, so success shares that enum's
        /// members.
        /// </summary>
        public CompletionStatus SuccessStatus { get; set; }
        public String SuccessStatusLocalized { get; set; }
        public TrainingItemType ItemType { get; set; }
        public EnvConsts.ContentType ContentType { get; set; }
        public String ItemTypeLocalized { get; set; }
        public String ItemTypeImageSourceName { get; set; }

        public bool IsPlayable { get; set; }

        public ScormODMDetailedDto ScormODM { get; set; }
    }
}
