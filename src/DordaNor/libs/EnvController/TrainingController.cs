/*
 * Reads the user's trainings and one training in detail from the service, and posts item progress,
 * item change sets and certificate requests. Every call goes through
 * PostToIdeaServiceWithEncryptedData with AppSettings.USERID in its input. Each method catches
 * exceptions, logs them and returns whatever response object it holds at that point.
 * GetTrainingDetail is the only method that reshapes data. It walks every topic and item of the
 * first training returned, giving content items a percentage string and other items a status icon
 * name.
 */
using DordaNor.Models.Dto.TrainingDto;
using DordaNor.Models.MobileAppService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DordaNor.libs.EnvController
{
    public class TrainingController
    {
        /// <summary>
        /// Leaves TrainingId null, so the request names no single training, and returns the reply
        /// as received.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<List<MobileTrainingDto>>> GetUserTrainingList()
        {
            var trainingResultDto = new Models.Dto.IdeaResponseDto<List<MobileTrainingDto>>();

            try
            {
                var mobileTrainingGetParticipantInputModel = new MobileTrainingGetParticipantInputDto();

                mobileTrainingGetParticipantInputModel.UserId = AppSettings.USERID;
                mobileTrainingGetParticipantInputModel.TrainingId = null;

                trainingResultDto = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<List<MobileTrainingDto>>(
                      "mobile/TRAININGGetTrainingParticipant", mobileTrainingGetParticipantInputModel, false);
            }
            catch (Exception ex)
            {
                trainingResultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }


            return trainingResultDto;
        }

        /// <summary>
        /// Fetches one training through the same participant endpoint as the list and prepares each
        /// item's status display before returning it.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<MobileTrainingDto>> GetTrainingDetail(long _TrainingId)
        {
            var trainingResult = new Models.Dto.IdeaResponseDto<MobileTrainingDto>();

            var mobileTrainingGetParticipantInputModel = new MobileTrainingGetParticipantInputDto();

            try
            {
                mobileTrainingGetParticipantInputModel.UserId = AppSettings.USERID;
                mobileTrainingGetParticipantInputModel.TrainingId = _TrainingId;

                // With TrainingId set, the reply is still a list. Only its first element is used
                // below, so an empty list throws inside this try.
                var resultTrainingModel = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<List<MobileTrainingDto>>(
                   "mobile/TRAININGGetTrainingParticipant", mobileTrainingGetParticipantInputModel, false);
                // A failed reply hands on the server's error.
                trainingResult.error = resultTrainingModel.error;

                if (resultTrainingModel.success)
                {
                    foreach (var topic in resultTrainingModel.result[0].Topics)
                    {
                        foreach (var item in topic.TrainingItems)
                        {
                            // Content items show progress as a percentage string; all other item
                            // types show an icon instead.
                            if (item.TrainingItemType == EnvConsts.TrainingItemType.Content)
                            {
                                if (item.TrainingItemContentDetail != null)
                                {
                                    // A completed item always shows "%100", whatever its stored
                                    // progress.
                                    if (item.CompletionStatus == EnvConsts.CompletionStatus.Completed)
                                    {
                                        item.CompletionStatusLocalized = "%100";
                                    }
                                    else
                                    {
                                        // A ProgressMeasure above 1 is taken as already a
                                        // percentage and truncated, so 73.6 gives "%73". A value
                                        // up to 1 is read as a fraction and scaled, so 0.456
                                        // becomes 45.6 and "%45". Exactly 1 falls in the fraction
                                        // branch and gives "%100".
                                        if (item.TrainingItemContentDetail.ProgressMeasure > 1) //Eski data ondalýklý geldiði için
                                        {
                                            item.CompletionStatusLocalized = "%" + ( (int) item.TrainingItemContentDetail.ProgressMeasure).ToString();
                                        }
                                        else
                                        {
                                            item.CompletionStatusLocalized = "%" + ((int)(item.TrainingItemContentDetail.ProgressMeasure * 100)).ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // A content item without detail data is shown as "%0".
                                    item.CompletionStatusLocalized = "%0";
                                }
                                // The two branches set the flags opposite ways: text for content
                                // items, image for every other item type.
                                item.HasStatusString = true;
                            }
                            else
                            {
                                item.CompletionStatusLocalized = "";
                                item.HasStatusString = false;
                                item.HasStatusImageSource = true;

                                // Statuses outside both groups leave StatusImageSourceName
                                // unchanged.
                                switch (item.CompletionStatus)
                                {
                                    case EnvConsts.CompletionStatus.Incompleted:
                                    case EnvConsts.CompletionStatus.Waited:
                                    case EnvConsts.CompletionStatus.Failed:
                                        item.StatusImageSourceName = "fail_icon.png";
                                        break;
                                    case EnvConsts.CompletionStatus.Completed:
                                    case EnvConsts.CompletionStatus.Success:
                                    case EnvConsts.CompletionStatus.Exempt:
                                    case EnvConsts.CompletionStatus.Passed:
                                        item.StatusImageSourceName = "success_green_icon.png";
                                        break;
                                }
                            }
                        }
                    }
                    // The result is the same first training object whose items were just updated
                    // in place.
                    trainingResult.result = resultTrainingModel.result[0];
                    trainingResult.success = true;
                    // error is cleared here, replacing the server error copied earlier.
                    trainingResult.error = null;
                }
            }
            catch (Exception ex)
            {
                trainingResult.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return trainingResult;
        }

        /// <summary>
        /// Posts the training, topic and item ids with the user id and returns the boolean reply
        /// unchanged.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<bool>> CreateOrUpdateTrainingParticipantItem(long _trainingId, long _trainingTopicId, long _trainingItemId)
        {
            var trainingResultDto = new Models.Dto.IdeaResponseDto<bool>();

            try
            {
                var createOrUpdateTrainingParticipantItemModel = new CreateOrUpdateTrainingParticipantItemInputDto();

                createOrUpdateTrainingParticipantItemModel.userId = AppSettings.USERID;
                createOrUpdateTrainingParticipantItemModel.trainingId = _trainingId;
                createOrUpdateTrainingParticipantItemModel.trainingTopicId = _trainingTopicId;
                createOrUpdateTrainingParticipantItemModel.trainingItemId = _trainingItemId;

                trainingResultDto = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<bool>(
                   "mobile/TRAININGCreateOrUpdateTrainingParticipantItem", createOrUpdateTrainingParticipantItemModel, false);

            }
            catch (Exception ex)
            {
                trainingResultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return trainingResultDto;
        }

        /// <summary>
        /// Posts the item id with the user id and returns the boolean reply unchanged.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<bool>> TrainingParticipantItemChangeSet(long _trainingId, long _trainingItemId)
        {
            var trainingResultDto = new Models.Dto.IdeaResponseDto<bool>();

            try
            {
                var trainingParticipantItemChangeSetInputModel = new TrainingParticipantItemChangeSetInputDto();
                trainingParticipantItemChangeSetInputModel.userId = AppSettings.USERID;

                trainingParticipantItemChangeSetInputModel.trainingItemId = _trainingItemId;

                trainingResultDto = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<bool>(
                   "mobile/TRAININGTrainingParticipantItemChangeSet", trainingParticipantItemChangeSetInputModel, false);
            }
            catch (Exception ex)
            {
                trainingResultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return trainingResultDto;
        }

        /// <summary>
        /// Requests a certificate for the given training for the stored user and returns the string
        /// reply as received.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<string>> GenerateCertification(long _trainingId)
        {

            var trainingResultDto = new Models.Dto.IdeaResponseDto<string>();

            try
            {
                var generateCertificationModel = new GenerateCertificationInputDto();
                generateCertificationModel.UserId = AppSettings.USERID;
                generateCertificationModel.TrainingId = _trainingId;

                trainingResultDto = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<string>(
                   "mobile/TRAININGGenerateCertification", generateCertificationModel, false);
            }
            catch (Exception ex)
            {
                trainingResultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return trainingResultDto;
        }
    }
}
