using System.Collections.Generic;

namespace DordaNor.Models.Questions
{
    /// <summary>
    /// A prepared exam question as the service sends it. The question itself is read from the
    /// exam's QuestionOrders; only its options come from here.
    /// </summary>
    public class QQuestionModel
    {
        public List<QQuestionOption> QuestionOptions { get; set; }
    }
}
