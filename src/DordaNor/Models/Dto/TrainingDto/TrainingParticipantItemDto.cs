/*
 * Base for participant item DTOs: the item, entrance value, score, completion and success status,
 * first and last entry dates and elapsed time.
 */
using System;
using DordaNor.libs.EnvController;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingParticipantItemDto
    {

        public long Id { get; set; }
        public virtual long TrainingItemId { get; set; }
        public virtual TrainingItemBaseDto TrainingItem { get; set; }

        public virtual int Entrance { get; set; }
        public virtual float Score { get; set; }
        public virtual CompletionStatus CompletionStatus { get; set; }
        public virtual CompletionStatus SuccessStatus { get; set; }

        /// <summary>
        /// Non-nullable, so unset dates read as DateTime.MinValue.
        /// </summary>
        public virtual DateTime FirstEnterDate { get; set; }
        public virtual DateTime LastEnterDate { get; set; }
        public virtual long ElapsedTime { get; set; }
    }
}
