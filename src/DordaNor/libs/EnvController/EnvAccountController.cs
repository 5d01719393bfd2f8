/*
 * Asks the service whether a tenancy name exists and returns its reply, with a relative tenant
 * logo path made absolute. Failures are logged and come back inside the result object instead of
 * being thrown.
 */
using System;
using System.Threading.Tasks;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.AccountDto;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using Xamarin.Essentials;
using static DordaNor.libs.EnvController.EnvConsts;
using static DordaNor.libs.EnvController.EnvControllerBase;

namespace DordaNor.libs.EnvController
{
	public class EnvAccountController
	{

		public static async Task<IdeaResponseDto<IsTenantAvailableOutput>> IsTenantAvailable(string TenancyName)
		{
			IdeaResponseDto<IsTenantAvailableOutput> _resultDto = new IdeaResponseDto<IsTenantAvailableOutput>();
			try
			{
				var input = new IsTenantAvailableInput
				{
					TenancyName = TenancyName
				};


				// With tenancy enabled, the request address is BASE_URL with its ### placeholder
				// replaced by host; otherwise an empty address goes to the shared post helper.
				_resultDto = await PostToIdeaServiceWithEncryptedData<IsTenantAvailableOutput>("mobile/TENANTIsTenantAvailable", input, false, 1, 2, true, AppConstants.ApplicationConstants.TENANCY_AVAILABLE?AppConstants.ApplicationConstants.BASE_URL.Replace("###", "host"):"");
				// A path starting with http in any letter case, https included, is kept as it is;
				// any other path gets TENANTAPIBASEURL put in front.
				if (_resultDto.success && !string.IsNullOrEmpty(_resultDto.result.TenantLogoPath) && !_resultDto.result.TenantLogoPath.ToLower().StartsWith("http"))
				{
					_resultDto.result.TenantLogoPath = AppSettings.TENANTAPIBASEURL + _resultDto.result.TenantLogoPath;
				}
			}
			catch (Exception e)
			{
				_resultDto.error.details = e.Message + Environment.NewLine + e.StackTrace;
				Logger.AddLog(e);
			}
			return _resultDto;
		}
	}
}
