/*
 * An exam assignment's taker, adding the assignment id, full name and entry list to the inherited
 * grade and completion fields.
 */
using System.Collections.Generic;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class ExamAssignmentTakerDto : EventAssignmentBaseDto
    {
        public virtual long ExamAssignmentId { get; set; }
        public virtual string FullName { get; set; }
        public virtual List<ExamAssignmentTakerEntryDto> Entries { get; set; }
    }

}
