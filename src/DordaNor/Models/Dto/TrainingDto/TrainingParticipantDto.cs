/*
 * A user's participation in a training, with the training, participant type, items split into four
 * lists by kind, counts, dates, completion, points, user contact details and pass result.
 */
using System;
using System.Collections.Generic;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingParticipantDto
    {
        public long Id { get; set; }

        public long TrainingId { get; set; }

        public TrainingDto Training { get; set; }

        public ParticipantType ParticipantType { get; set; }

        public virtual List<TrainingParticipantContentItemDto> TrainingParticipantContentItems { get; set; }
        public virtual List<TrainingParticipantExamItemDto> TrainingParticipantExamItems { get; set; }
        public virtual List<TrainingParticipantSurveyItemDto> TrainingParticipantSurveyItems { get; set; }
        public virtual List<TrainingParticipantTaskItemDto> TrainingParticipantTaskItems { get; set; }

        /// <summary>
        /// Stored, not counted from the four item lists, so it can differ from their total.
        /// </summary>
        public Nullable<double> TrainingParticipantItemsCount { get; set; }
        public Nullable<DateTime> LastEnterDate { get; set; }
        /// <summary>
        /// Plain float with no range check here.
        /// </summary>
        public float CompletionPercentage { get; set; }
        public float Point { get; set; }

        public String UserFullName { get; set; }
        public String UserEmail { get; set; }
        public String UserPhoneNumber { get; set; }
        public String UserName { get; set; }
        /// <summary>
        /// Its own copy; nothing here syncs it with Training.PassingGrade.
        /// </summary>
        public Nullable<double> PassingGrade { get; set; }
        public bool Result { get; set; }
    }
}
