/*
 * Question type with id, name, description and an object-typed localized name.
 */
using System;

namespace DordaNor.Models.Exams
{
    public class QuestionType
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public Object LocalizedName { get; set; }
        public string Description { get; set; }
    }
}
