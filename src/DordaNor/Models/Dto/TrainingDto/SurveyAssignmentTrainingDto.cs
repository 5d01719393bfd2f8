/*
 * Holds only the SurveyDto of a survey assignment.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class SurveyAssignmentTrainingDto
    {
        public SurveyDto Survey { get; set; }
    }
}
