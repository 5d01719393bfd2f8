/*
 * Question bank: name, description, short description and id.
 */
namespace DordaNor.Models.Exams
{
    public class QuestionBank
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public long Id { get; set; }
    }
}
