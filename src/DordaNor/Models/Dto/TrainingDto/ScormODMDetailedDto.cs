/*
 * One key and value pair for a user's SCORM content, with the ids, tenant, content URL, LMS root
 * path and a preview flag around it.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class ScormODMDetailedDto
    {

        public long TrainingContentId { get; set; }
        public long ContentId { get; set; }
        public long UserId { get; set; }
        public int? TenantId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string ContentUrl { get; set; }
        public string LmsRootPath { get; set; }
        public bool IsPreview { get; set; }
    }
}
