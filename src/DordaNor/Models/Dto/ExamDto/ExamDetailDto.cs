/*
 * Detail view of one exam: its type, name and information text, categories, question count and
 * order, and expiry times.
 */
using DordaNor.Models.Exams;
using System;
using System.Collections.Generic;

namespace DordaNor.Models.Dto.ExamDto
{
   public  class ExamDetailDto
    {
        public ExamConsts.ExamType ExamType { get; set; }
        public string Name { get; set; }
        public string InformationText { get; set; }
        public List<ExamCategory> ExamCategories { get; set; }
        public long QuestionsCount { get; set; }
        /// <summary>
        /// Two expiry values are kept, and the second is named for the user's time; nothing in this
        /// class converts one into the other.
        /// </summary>
        public DateTimeOffset ExpireDate { get; set; }
        public DateTimeOffset ExpiredDateUserTime { get; set; }
        public long Id { get; set; }
        public List<QuestionOrder> QuestionOrders { get; set; }
    }
}
