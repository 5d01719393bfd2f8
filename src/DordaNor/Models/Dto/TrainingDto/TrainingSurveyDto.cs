/*
 * A survey assignment within training, held both by id and as an embedded object.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingSurveyDto
    {
        public virtual long SurveyAssignmentId { get; set; }
        public virtual SurveyAssignmentTrainingDto SurveyAssignment { get; set; }
        public long Id { get; set; }
    }
}
