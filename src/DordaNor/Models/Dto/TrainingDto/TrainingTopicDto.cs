/*
 * A training topic with its settings and the lists of items under it: contents, exams, surveys,
 * tasks and a general item list. Four read-only counts are derived from the typed lists. Each
 * count returns zero when its list is null, so callers can show counts without null checks.
 */
using System.Collections.Generic;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingTopicDto
    {
        public virtual int? TenantId { get; set; }

        public virtual string Title { get; set; }

        public virtual string Description { get; set; }

        public virtual bool IsDefault { get; set; }

        public virtual long TrainingId { get; set; }

        public virtual bool IsActive { get; set; }

        public virtual int Order { get; set; }

        public virtual bool IsRequisite { get; set; }

        /// <summary>
        /// Computed on every read and has no setter, so a value for it sent as input is not bound.
        /// Example: three TrainingContents give 3, and a null list gives 0.
        /// </summary>
        public virtual int ContentCount
        {
            get
            {
                if (TrainingContents == null)
                {
                    return 0;
                }
                else
                {
                    return TrainingContents.Count;
                }
            }
        }

        public virtual int ExamsCount
        {
            get
            {
                if (TrainingExams == null)
                {
                    return 0;
                }
                else
                {
                    return TrainingExams.Count;
                }
            }
        }

        public virtual int TasksCount
        {
            get
            {
                if (TrainingTasks == null)
                {
                    return 0;
                }
                else
                {
                    return TrainingTasks.Count;
                }
            }
        }

        public virtual int SurveysCount
        {
            get
            {
                if (TrainingSurveys == null)
                {
                    return 0;
                }
                else
                {
                    return TrainingSurveys.Count;
                }
            }
        }

        /// <summary>
        /// TrainingItems has no count property, and nothing here ties it to the four typed lists.
        /// </summary>
        public virtual List<TrainingItemBaseDto> TrainingItems { get; set; }
        public virtual List<TrainingContentDto> TrainingContents { get; set; }
        public virtual List<TrainingExamDto> TrainingExams { get; set; }
        public virtual List<TrainingSurveyDto> TrainingSurveys { get; set; }
        public virtual List<TrainingTaskDto> TrainingTasks { get; set; }
    }
}
