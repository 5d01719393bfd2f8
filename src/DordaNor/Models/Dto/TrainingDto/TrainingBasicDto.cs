/*
 * Extends MobileTrainingDto with display strings for completion percentage and start date and
 * time, and a basic list of training items.
 */
using System;
using System.Collections.Generic;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingBasicDto : Models.MobileAppService.MobileTrainingDto
    {
        public String CompletionPercentageStr { get; set; }

        public string StartDateLocalizedDate { get; set; }

        public string StartDateLocalizedDateAndTime { get; set; }

        public string StartDateOnlyTime { get; set; }

        public List<TrainingItemBasicDto> TrainingItemsBasic { get; set; }
    }
}
