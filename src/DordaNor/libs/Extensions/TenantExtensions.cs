/*
 * Copies a tenancy availability reply into the static AppSettings. It is called on the tenancy
 * name string itself.
 */
using DordaNor.Models.Dto.AccountDto;
using DordaNor.libs.EnvController;
using System;
using static DordaNor.libs.AppConstants;

namespace DordaNor.libs.Extensions
{
	public static class TenantExtensions
	{
		public static void SetTenantAppSettings(this string _TenancyName, IsTenantAvailableOutput output)
		{
			AppSettings.TENANTNAME = _TenancyName;
			AppSettings.TENANTID = output.TenantId.Value;
			AppSettings.TENANTLOGO = output.TenantLogoPath;
			// About and Contact are overwritten only when the reply has text, so otherwise any
			// earlier value stays.
			if (!string.IsNullOrEmpty(output.About))
				AppSettings.TENANTABOUT = output.About;
			if (!string.IsNullOrEmpty(output.Contact))
				AppSettings.TENANTCONTACT = output.Contact;
			// The tenant API address lowercases the name, passes it through
			// ReplaceOnlyTurkishCharacters and puts it in place of ### in BASE_URL. With tenancy
			// off, the earlier value stays.
			if (ApplicationConstants.TENANCY_AVAILABLE)
				AppSettings.TENANTAPIBASEURL = ApplicationConstants.BASE_URL.Replace("###", _TenancyName.ToLower().ReplaceOnlyTurkishCharacters());

			AppSettings.TENANTHASGIFT = output.HasGift;
			AppSettings.TENANTHASLMS = output.HasLms;
			AppSettings.TENANTHASMES = output.HasMes;
			AppSettings.TENANTHASSURVEY = output.HasSurvey;
			AppSettings.TENANTHASVIRTUALCLASS = output.HasVirtualClasses;
			AppSettings.TENANTHASTASK = output.HasTask;
			AppSettings.TENANTHASAPPLICATIONMODULE = output.HasApplicationModule;
			AppSettings.TENANTHASREGISTERFORM = output.HasRegisterForm;
		}


	}
}
