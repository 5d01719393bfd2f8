/*
 * Exam summary with type, name, text, default success criteria, expiry and state.
 */
using System;

using static DordaNor.libs.EnvController.EnvConsts;
using static DordaNor.Models.Exams.ExamConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class ExamDto
    {
        public virtual DordaNor.Models.Exams.ExamConsts.ExamType ExamType { get; set; }
        public virtual string ExamTypeString { get; set; }
        public virtual string Name { get; set; }
        public string InformationText { get; set; }
        public virtual float DefaultSuccessCriteria { get; set; }

        public virtual DateTime ExpireDate { get; set; }

        /// <summary>
        /// Spelled out in full because both statically imported classes declare a State type, so
        /// the bare name would be ambiguous.
        /// </summary>
        public virtual DordaNor.libs.EnvController.EnvConsts.State State { get; set; }
        public long Id { get; set; }
    }
}
