/*
 * Mobile submission for a task assignment: an explanation plus files sent as base64 text, each
 * with its extension and base name kept apart.
 */
using System.Collections.Generic;

namespace DordaNor.Models.Dto.TaskDto
{
    public class TaskAssignmentPostForMobileDto
    {
        public List<Base64StringFile> Base64Files { get; set; }

        public long TaskAssignmentId { get; set; }

        public string Explanation { get; set; }
    }

    public class Base64StringFile
    {
        public string Base64String { get; set; }

        public string FileExtension { get; set; }

        public string FileNameWithoutExtension { get; set; }

    }
}
