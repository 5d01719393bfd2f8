/*
 * Request and response shapes for checking a tenancy name. The input carries only the name. The
 * output returns an availability state, the tenant's id, logo, about and contact text, and flags
 * telling which modules the tenant has.
 */
using DordaNor.libs.EnvController;

namespace DordaNor.Models.Dto.AccountDto
{
    public class IsTenantAvailableInput
    {
        public string TenancyName { get; set; }
    }

    public class IsTenantAvailableOutput
    {
        public EnvConsts.TenantAvailabilityState State { get; set; }
        /// <summary>
        /// Nullable, so the response can carry a state with no tenant id.
        /// </summary>
        public int? TenantId { get; set; }
        public string TenantLogoPath { get; set; }
        public string About { get; set; } 
        public string Contact { get; set; }
        public bool HasLms { get; set; }
        public bool HasVirtualClasses { get; set; }
        public bool HasMes { get; set; }
        public bool HasSurvey { get; set; }
        public bool HasTask { get; set; }
        public bool HasGift { get; set; }
        public bool HasApplicationModule { get; set; }
        public bool HasRegisterForm { get; set; }

    }
}
