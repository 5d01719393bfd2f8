// Stand-in for the learning platform's backend: the user's trainings, entering their items, progress and certificates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.TrainingDto;
using DordaNor.Models.MobileAppService;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LmsServer
{
    public partial class Lms
    {
        void MapTraining()
        {
            Encrypted<MobileTrainingGetParticipantInputDto>("mobile/TRAININGGetTrainingParticipant", (session, input) =>
            {
                var user = UserOf(session, input.UserId);
                var trainingIds = input.TrainingId != null ? new[] { input.TrainingId.Value } : State.TrainingParticipants.Where(p => p.UserId == user.Id).Select(p => p.TrainingId);
                return trainingIds.Select(id => ParticipantOf(session, user.Id, id)).Select(p => TrainingOf(p.training, p.participant, user)).ToList();
            });

            Encrypted<CreateOrUpdateTrainingParticipantItemInputDto>("mobile/TRAININGCreateOrUpdateTrainingParticipantItem", (session, input) =>
            {
                var (training, participant) = ParticipantOf(session, input.userId, input.trainingId);
                var item = training.Topics.FirstOrDefault(t => t.Id == input.trainingTopicId)?.Items.FirstOrDefault(i => i.Id == input.trainingItemId)
                    ?? throw new LmsError("There is no such item in this topic.");
                if (!IsPlayable(training, participant, item))
                    return false;
                var entry = ItemOf(participant, item.Id);
                if (entry == null)
                    participant.Items.Add(entry = new TrainingParticipantItem { TrainingItemId = item.Id });
                entry.Entrance++;
                Console.WriteLine($"LmsServer: user {participant.UserId} entered training {training.Id} item {item.Id} '{item.Title}' (entrance {entry.Entrance})");
                return true;
            });

            Encrypted<TrainingParticipantItemChangeSetInputDto>("mobile/TRAININGTrainingParticipantItemChangeSet", (session, input) =>
            {
                var user = UserOf(session, input.userId);
                var participant = State.TrainingParticipants.FirstOrDefault(p => p.UserId == user.Id && ItemOf(p, input.trainingItemId) != null)
                    ?? throw new LmsError("The item has not been entered.");
                var training = State.Trainings.First(t => t.Id == participant.TrainingId);
                var item = training.Items.First(i => i.Id == input.trainingItemId);
                var entry = ItemOf(participant, item.Id);
                if (item.IsScorm)
                {
                    entry.ScormData.TryGetValue("cmi.progress_measure", out var measure);
                    entry.ProgressMeasure = double.TryParse(measure, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
                }
                var completed = item.IsScorm ? entry.ScormData.GetValueOrDefault("cmi.completion_status") == "completed"
                    : item.Type == EnvConsts.TrainingItemType.Content // other content is done once it has been opened
                    || item.Type == EnvConsts.TrainingItemType.Task && IsTaskCompleted(user.Id, item.ObjectId)
                    || item.Type == EnvConsts.TrainingItemType.Survey && SurveyAnswered(item.ObjectAssignmentId, user.Id);
                var status = completed ? EnvConsts.CompletionStatus.Completed : item.Type == EnvConsts.TrainingItemType.Exam ? ExamStatusOf(user.Id, item.ObjectAssignmentId) : null;
                if (status != null)
                    (entry.CompletionStatus, entry.ProgressMeasure) = (status.Value, 1);
                Console.WriteLine(FormattableString.Invariant($"LmsServer: user {user.Id} training {training.Id} item {item.Id} {entry.CompletionStatus} {entry.ProgressMeasure * 100:0}%, training {CompletionPercentage(training, participant):0.#}%"));
                return true;
            });

            Encrypted<GenerateCertificationInputDto>("mobile/TRAININGGenerateCertification", (session, input) =>
            {
                var (training, participant) = ParticipantOf(session, input.UserId, input.TrainingId);
                var document = participant.Documents.FirstOrDefault();
                if (CompletionPercentage(training, participant) < 100 || document == null)
                    throw new LmsError("There is no certificate for this training yet.");
                document.Barcode = document.Barcode ?? Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
                return document.Barcode;
            });

            // The page the certificate's barcode is checked on, opened in a browser.
            App.MapGet("/Documents/CertificateVerification", (string barcode) =>
            {
                lock (State)
                {
                    var participant = State.TrainingParticipants.FirstOrDefault(p => barcode != null && p.Documents.Any(d => d.Barcode == barcode));
                    if (participant == null)
                        return Results.Content("<html><body><h3>Certificate not found</h3></body></html>", "text/html; charset=utf-8", null, 404);
                    var user = State.Users.First(u => u.Id == participant.UserId);
                    var training = State.Trainings.First(t => t.Id == participant.TrainingId);
                    var document = participant.Documents.First(d => d.Barcode == barcode);
                    return Results.Content($"<html><body><h3>{WebUtility.HtmlEncode(document.Name)}</h3><p>{WebUtility.HtmlEncode(user.Name + " " + user.Surname)}</p>" +
                        $"<p>{WebUtility.HtmlEncode(training.Title)}</p><p>{document.CreationTime:dd.MM.yyyy}</p><p>{barcode}</p></body></html>", "text/html; charset=utf-8");
                }
            });
        }

        (Training training, TrainingParticipant participant) ParticipantOf(Session session, long userId, long trainingId)
        {
            var user = UserOf(session, userId);
            var training = State.Trainings.FirstOrDefault(t => t.Id == trainingId && t.TenantId == session.Tenant.Id);
            var participant = State.TrainingParticipants.FirstOrDefault(p => p.UserId == user.Id && p.TrainingId == trainingId);
            if (training == null || participant == null)
                throw new LmsError("You are not a participant of this training.");
            return (training, participant);
        }

        static TrainingParticipantItem ItemOf(TrainingParticipant participant, long itemId) => participant.Items.FirstOrDefault(i => i.TrainingItemId == itemId);

        static bool IsDone(EnvConsts.CompletionStatus status) =>
            status == EnvConsts.CompletionStatus.Completed || status == EnvConsts.CompletionStatus.Success || status == EnvConsts.CompletionStatus.Exempt || status == EnvConsts.CompletionStatus.Passed;

        static EnvConsts.CompletionStatus StatusOf(TrainingParticipant participant, TrainingItem item) => ItemOf(participant, item.Id)?.CompletionStatus ?? EnvConsts.CompletionStatus.Incompleted;

        static bool IsPlayable(Training training, TrainingParticipant participant, TrainingItem item)
        {
            var previous = training.Topics.First(t => t.Items.Contains(item)).Items.Where(i => i.Order < item.Order).OrderBy(i => i.Order).LastOrDefault();
            return !item.RequiresPrevious || previous == null || IsDone(StatusOf(participant, previous));
        }

        static double CompletionPercentage(Training training, TrainingParticipant participant)
        {
            var items = training.Items.ToList();
            return items.Count == 0 ? 0 : 100.0 * items.Count(i => IsDone(StatusOf(participant, i))) / items.Count;
        }

        static readonly Dictionary<EnvConsts.TrainingItemType, string> ItemTypeNames = new Dictionary<EnvConsts.TrainingItemType, string>
        {
            [EnvConsts.TrainingItemType.Content] = "İçerik", [EnvConsts.TrainingItemType.Exam] = "Sınav",
            [EnvConsts.TrainingItemType.Survey] = "Anket", [EnvConsts.TrainingItemType.Task] = "Görev", [EnvConsts.TrainingItemType.VC] = "Sanal Sınıf"
        };

        MobileTrainingDto TrainingOf(Training training, TrainingParticipant participant, User user) => new MobileTrainingDto
        {
            TrainingId = training.Id,
            Title = training.Title,
            Description = training.Description,
            CategoryName = training.CategoryName,
            StartDateLocalizedDateAndTime = training.StartDate.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture),
            CompletionPercentage = CompletionPercentage(training, participant),
            HasParticipantDocuments = participant.Documents.Count > 0,
            TotalItemCount = training.Items.Count(),
            Topics = training.Topics.Select(topic => new MobileTrainingTopicDto
            {
                TopicId = topic.Id,
                TrainingItems = topic.Items.OrderBy(i => i.Order).Select(item => new MobileTrainingItemDto
                {
                    TrainingItemId = item.Id,
                    Title = item.Title,
                    Order = item.Order,
                    TrainingItemType = item.Type,
                    TrainingItemObjectId = item.ObjectId,
                    TrainingItemObjectAssignmentId = item.ObjectAssignmentId,
                    IsPlayable = IsPlayable(training, participant, item),
                    CompletionStatus = StatusOf(participant, item),
                    ItemTypeLocalized = ItemTypeNames[item.Type],
                    TrainingItemContentDetail = item.Type != EnvConsts.TrainingItemType.Content ? null : new MobileTrainingItemContentDetailDto
                    {
                        ContentType = item.ContentType,
                        IsCompatibleWithMobile = item.IsCompatibleWithMobile,
                        OtherMediaContentUrl = item.IsScorm ? null : item.ContentUrl,
                        ProgressMeasure = ItemOf(participant, item.Id)?.ProgressMeasure ?? 0
                    },
                    ScormODM = !item.IsScorm ? null : new ScormODMDetailedDto
                    {
                        TrainingContentId = item.Id,
                        ContentId = item.ContentId,
                        UserId = user.Id,
                        TenantId = training.TenantId,
                        ContentUrl = item.ContentUrl,
                        LmsRootPath = State.Tenants.First(t => t.Id == training.TenantId).ScormRootPath
                    }
                }).ToList()
            }).ToList()
        };
    }
}
