/*
 * Participant item for an exam, adding an optional taker id and the taker DTO.
 */
using System;
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingParticipantExamItemDto : TrainingParticipantItemDto
    {
        public virtual Nullable<long> ExamAssignmentTakerId { get; set; }
        public virtual ExamAssignmentTakerDto ExamAssignmentTaker { get; set; }
    }
}
