using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.TrainingDto;

namespace DordaNor.Models.MobileAppService
{
    /// <summary>
    /// One item of a training topic. The status texts and image name are filled in by
    /// TrainingController, not by the service.
    /// </summary>
    public class MobileTrainingItemDto
    {
        public long TrainingItemId { get; set; }
        public string Title { get; set; }
        public int Order { get; set; }
        public EnvConsts.TrainingItemType TrainingItemType { get; set; }
        /// <summary>
        /// The exam, survey or task id behind the item.
        /// </summary>
        public long TrainingItemObjectId { get; set; }
        public long TrainingItemObjectAssignmentId { get; set; }
        public bool IsPlayable { get; set; }
        public EnvConsts.CompletionStatus CompletionStatus { get; set; }
        public string CompletionStatusLocalized { get; set; }
        public string StatusImageSourceName { get; set; }
        public bool HasStatusString { get; set; }
        public bool HasStatusImageSource { get; set; }
        public string ItemTypeLocalized { get; set; }
        /// <summary>
        /// Filled in for SCORM content.
        /// </summary>
        public ScormODMDetailedDto ScormODM { get; set; }
        /// <summary>
        /// May be null.
        /// </summary>
        public MobileTrainingItemContentDetailDto TrainingItemContentDetail { get; set; }
    }

    /// <summary>
    /// The content behind a content item.
    /// </summary>
    public class MobileTrainingItemContentDetailDto
    {
        public EnvConsts.ContentType ContentType { get; set; }
        public bool IsCompatibleWithMobile { get; set; }
        /// <summary>
        /// Address opened outside the app for pictures, videos, files, links and audio.
        /// </summary>
        public string OtherMediaContentUrl { get; set; }
        /// <summary>
        /// A fraction from 0 to 1, or a percentage when above 1.
        /// </summary>
        public double ProgressMeasure { get; set; }
    }
}
