/*
 * Survey summary: tenant, optional type id, name, text, template and static flags, expiry and
 * state.
 */
using System;
using static DordaNor.libs.EnvController.EnvConsts;
namespace DordaNor.Models.Dto.TrainingDto
{
    public class SurveyDto
    {
        public virtual int? TenantId { get; set; }
        public virtual long? SurveyTypeId { get; set; }
        public virtual string Name { get; set; }
        public virtual string InformationText { get; set; }
        public virtual bool IsTeamplate { get; set; }
        public virtual bool IsStatic { get; set; }
        public virtual DateTime ExpireDate { get; set; }
        /// <summary>
        /// The EnvConsts State, the only State type imported here, not ExamConsts.State.
        /// </summary>
        public virtual State State { get; set; }
        public long Id { get; set; }
    }
}
