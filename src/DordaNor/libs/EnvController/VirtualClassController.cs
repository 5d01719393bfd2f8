/*
 * Fetches the current user's virtual classes from the remote service through EnvControllerBase's
 * encrypted POST, either as a list filtered by event status or as a lookup by Id. Both methods
 * send AppSettings.USERID to the same endpoint and, on success, fill each class's localized
 * date-range strings before returning. Exceptions thrown during the call are not rethrown: their
 * message and stack trace go into the response's error details and the log, so callers check
 * success on the returned object.
 */
using DordaNor.Models.Dto.VirtualClassDto;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DordaNor.libs.EnvController
{
    public class VirtualClassController
    {
        public static async Task<Models.Dto.IdeaResponseDto<List<MyVirtualClassDto>>> GetUserVirtualClassList(EnvConsts.EventListStatus eventListStatus)
        {
            // Default response that is returned if the call throws before a result is assigned.
            var vcResultDto = new Models.Dto.IdeaResponseDto<List<MyVirtualClassDto>>();

            try
            {
                vcResultDto = await EnvControllerBase
                    .PostToIdeaServiceWithEncryptedData<List<MyVirtualClassDto>>("mobile/VCGetVirtualClasses", new MobileVirtualClassGetVirtualClassesInputDto
                    {
                        UserId = AppSettings.USERID,
                        EventListStatus = eventListStatus
                    });

                // Date strings are built only for successful responses; each takes the form
                // start-end joined by a plain hyphen, once with short dates and once with long
                // dates.
                if (vcResultDto.success)
                {
                    foreach (var virtualClass in vcResultDto.result)
                    {
                        virtualClass.VcShortDatesLocalized = virtualClass.StartDateUserTime.ToLocalShortDateString() + "-" + virtualClass.EndDateUserTime.ToLocalShortDateString();
                        virtualClass.VcDatesAndTimesLocalized = virtualClass.StartDateUserTime.ToLocalLongDateString() + "-" + virtualClass.EndDateUserTime.ToLocalLongDateString();
                    }
                }
            }
            catch (Exception ex)
            {
                vcResultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return vcResultDto;
        }

        
        /// <summary>
        /// Calls the same endpoint with status All plus the Id, so the reply comes back as a list,
        /// typed the same as the one from GetUserVirtualClassList.
        /// </summary>
        public static async Task<Models.Dto.IdeaResponseDto<List<MyVirtualClassDto>>> GetVirtualClassDetails(long Id)
        {
            var vcResultDto = new Models.Dto.IdeaResponseDto<List<MyVirtualClassDto>>();

            try
            {
                vcResultDto = await EnvControllerBase
                    .PostToIdeaServiceWithEncryptedData<List<MyVirtualClassDto>>("mobile/VCGetVirtualClasses", new MobileVirtualClassGetVirtualClassesInputDto
                    {
                        UserId = AppSettings.USERID,
                        EventListStatus = EnvConsts.EventListStatus.All,
                        Id = Id
                    });

                if (vcResultDto.success)
                {
                    foreach (var virtualClass in vcResultDto.result)
                    {
                        virtualClass.VcShortDatesLocalized = virtualClass.StartDateUserTime.ToLocalShortDateString() + "-" + virtualClass.EndDateUserTime.ToLocalShortDateString();
                        virtualClass.VcDatesAndTimesLocalized = virtualClass.StartDateUserTime.ToLocalLongDateString() + "-" + virtualClass.EndDateUserTime.ToLocalLongDateString();
                    }
                }
            }
            catch (Exception ex)
            {
                vcResultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return vcResultDto;
        }
    }
}
