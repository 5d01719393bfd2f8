/*
 * Exam question with type, text, level by id and object, category and id; the level id and object
 * are set separately.
 */
namespace DordaNor.Models.Exams
{
    public class Question
    {
        public QuestionType QuestionType { get; set; }
        public string Text { get; set; }
        public long QuestionLevelId { get; set; }
        public QuestionLevel QuestionLevel { get; set; }
        public QuestionCategory Category { get; set; }
        public long Id { get; set; }
    }
}
