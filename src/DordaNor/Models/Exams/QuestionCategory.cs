/*
 * Category that can point to a parent category by ParentId and by ParentCategory, which are set
 * separately.
 */
namespace DordaNor.Models.Exams
{
    public class QuestionCategory
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public long? ParentId { get; set; }
        public QuestionCategory ParentCategory { get; set; }
        public QuestionCategory Childrens { get; set; }
        public long Id { get; set; }
    }
}
