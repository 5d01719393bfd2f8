/*
 * A survey assignment's taker: assignment id and entry list, plus inherited grade and completion
 * fields.
 */
using System.Collections.Generic;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class SurveyAssignmentTakerDto : EventAssignmentBaseDto
    {
        public virtual long SurveyAssignmentId { get; set; }
        public virtual List<SurveyAssignmentTakerEntryDto> Entries { get; set; }
    }
}
