/*
 * Content record holding a type, text, an optional file id and two sets of paths, SCORM and
 * package, each split into root and start page and given in plain and virtual forms.
 */
using System;
using static DordaNor.libs.EnvController.EnvConsts;
namespace DordaNor.Models.Dto.TrainingDto
{
    public class ContentDto
    {
        public long Id { get; set; }

        public bool IsActive { get; set; }

        public int? TenantId { get; set; }

        public string Title { get; set; }

        public ContentType Type { get; set; }

        public string ContentText { get; set; }

        /// <summary>
        /// Nullable, so it stays null when no file id is set.
        /// </summary>
        public long? ContentFileId { get; set; }

        public string ScormRootPath { get; set; }

        public string ScormStartPagePath { get; set; }

        public string ScormRootVirtualPath { get; set; }

        public string ScormStartPageVirtualPath { get; set; }

        public string IdeaPackageRootPath { get; set; }

        public string IdeaPackageStartPagePath { get; set; }

        public string IdeaPackageRootVirutalPath { get; set; }

        public string IdeaPackageStartPageVirtualPath { get; set; }
    }
}
