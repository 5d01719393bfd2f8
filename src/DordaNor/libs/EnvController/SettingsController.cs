/*
 * Loads the environment settings from the service, replaces empty or root-only file and SCORM
 * paths with the tenant API base URL, and caches the result in AppSettings. Failed replies are
 * returned without being cached.
 */
using System;
using System.Threading.Tasks;
using DordaNor.Models;
using DordaNor.Models.Dto;

namespace DordaNor.libs.EnvController
{
    public class SettingsController
    {
        public static async Task<IdeaResponseDto<EnvSettings>> GetEnvSettings()
        {
            // The request body is simply the current local tick count as a string.
            var response = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<EnvSettings>("mobile/FILESTORAGEGetSettings", DateTime.Now.Ticks.ToString());
            if (response.success)
            {
                // An empty path, "/" or "\" all count as unset and fall back to the base URL; any
                // other value is kept.
                if (string.IsNullOrEmpty(response.result.FileRootPath) || response.result.FileRootPath == "/" ||
                    response.result.FileRootPath == "\\")
                {
                    response.result.FileRootPath = AppSettings.TENANTAPIBASEURL;
                }

                if (string.IsNullOrEmpty(response.result.ScormRootPath) || response.result.ScormRootPath == "/" ||
                    response.result.ScormRootPath == "\\")
                {
                    response.result.ScormRootPath = AppSettings.TENANTAPIBASEURL;
                }
                AppSettings.ADD_DATA(AppConstants.SettingConstants.EnvSettingsCacheKey, response.result);
            }
            return response;
        }
    }
}
