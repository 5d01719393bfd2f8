/*
 * Question level with a name, description and float default weight.
 */
namespace DordaNor.Models.Exams
{
    public class QuestionLevel
    {
        public long Id { get; set; }
        public string Level { get; set; }
        public string Description { get; set; }
        public float DefaultWeight { get; set; }
    }
}
