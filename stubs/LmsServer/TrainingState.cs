// Stand-in for the learning platform's backend: trainings, their topics and items, and the users' participation, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.TrainingDto;
using Newtonsoft.Json;

namespace LmsServer
{
    public partial class LmsState
    {
        public List<Training> Trainings { get; set; } = new List<Training>();
        public List<TrainingParticipant> TrainingParticipants { get; set; } = new List<TrainingParticipant>();
    }

    public class Training
    {
        public long Id { get; set; }
        public int TenantId { get; set; }
        public string Title { get; set; }
        /// <summary>HTML.</summary>
        public string Description { get; set; }
        public string CategoryName { get; set; }
        public DateTime StartDate { get; set; }
        public List<TrainingTopic> Topics { get; set; } = new List<TrainingTopic>();

        [JsonIgnore] public IEnumerable<TrainingItem> Items => Topics.SelectMany(t => t.Items);
    }

    public class TrainingTopic
    {
        public long Id { get; set; }
        public List<TrainingItem> Items { get; set; } = new List<TrainingItem>();
    }

    public class TrainingItem
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public int Order { get; set; }
        public EnvConsts.TrainingItemType Type { get; set; }
        /// <summary>The exam, survey or task behind the item, and the exam's or survey's assignment.</summary>
        public long ObjectId { get; set; }
        public long ObjectAssignmentId { get; set; }
        /// <summary>Content items: the kind, whether the mobile app can play it, and its address (the package's, for SCORM).</summary>
        public EnvConsts.ContentType ContentType { get; set; } = EnvConsts.ContentType.None;
        public bool IsCompatibleWithMobile { get; set; } = true;
        public long ContentId { get; set; }
        public string ContentUrl { get; set; }
        /// <summary>Playable only once the item before it in its topic (by order) is completed.</summary>
        public bool RequiresPrevious { get; set; }

        [JsonIgnore] public bool IsScorm => ContentType == EnvConsts.ContentType.Scorm2004_3 || ContentType == EnvConsts.ContentType.Scorm2004_4;
    }

    /// <summary>A user taking a training: what they entered, how far they got, the documents issued to them.</summary>
    public class TrainingParticipant
    {
        public long UserId { get; set; }
        public long TrainingId { get; set; }
        public List<TrainingParticipantItem> Items { get; set; } = new List<TrainingParticipantItem>();
        public List<TrainingDocument> Documents { get; set; } = new List<TrainingDocument>();
    }

    /// <summary>An item the participant entered (the client's shape), with its progress.</summary>
    public class TrainingParticipantItem : TrainingParticipantItemDto
    {
        /// <summary>0 to 1.</summary>
        public double ProgressMeasure { get; set; }
        /// <summary>SCORM run-time data the player saved (cmi.completion_status, cmi.progress_measure ...).</summary>
        public Dictionary<string, string> ScormData { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>A certificate issued to a participant; its barcode is given when it is first asked for.</summary>
    public class TrainingDocument
    {
        public string Name { get; set; }
        public DateTime CreationTime { get; set; }
        public string Barcode { get; set; }
    }
}
