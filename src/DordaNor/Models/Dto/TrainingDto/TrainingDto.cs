/*
 * Training definition: title, description, category, type, validity, topic and syllabus settings,
 * passing grade, topics and optional dates.
 */
using System;
using System.Collections.Generic;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingDto
    {
        public String Title { get; set; }

        public String Description { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Set separately from TrainingCategory; nothing here keeps the id and the object matching.
        /// </summary>
        public long TrainingCategoryId { get; set; }

        public virtual TrainingCategoryDto TrainingCategory { get; set; }

        public TrainingType TrainingType { get; set; }

        public int? ValidityTime { get; set; }

        public bool IsTopicBase { get; set; }

        /// <summary>
        /// IsFreeTextSyllabus, SyllabusText and SyllabusFileId are independent; nothing here
        /// enforces which one applies.
        /// </summary>
        public bool IsFreeTextSyllabus { get; set; }
        public String SyllabusText { get; set; }

        public Nullable<long> SyllabusFileId { get; set; }
        public Nullable<double> PassingGrade { get; set; }
        public virtual List<TrainingTopicDto> Topics { get; set; }

        public Nullable<DateTime> StartDate { get; set; }
        public Nullable<DateTime> EndDate { get; set; }
    }
}
