/*
 * Input describing one exam entry by a taker: start and finish dates, exam state, an optional
 * score and the list of given answers.
 */
using System;
using System.Collections.Generic;
using DordaNor.Models.Exams;

namespace DordaNor.Models.Dto.ExamDto
{
   public class GetExamAssignmentTakerEntryInputDto
    {
        public virtual long ExamAssignmentTakerId { get; set; }
        public virtual DateTime StartDate { get; set; }
        public virtual DateTime FinishDate { get; set; }
        public virtual ExamConsts.ExamState ExamState { get; set; }
        /// <summary>
        /// Nullable, so an entry can be sent before any score exists.
        /// </summary>
        public float? Score { get; set; }
        public List<ExamAssignmentTakerEntryGivenAnswerDto> Answers { get; set; }
    }

}
