/*
 * Input of user id, training item id and optional tenant id.
 */
using System;
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingParticipantItemChangeSetInputDto
    {
        public long userId { get; set; }
        public long trainingItemId { get; set; }
        public Nullable<long> tenantId { get; set; }
    }
}
