// Stand-in for the learning platform's backend: surveys, their assignments to users, and the answers users sent.
using System;
using System.Collections.Generic;
using DordaNor.Models.Dto.SurveyDto;

namespace LmsServer
{
    public partial class LmsState
    {
        public List<SeedSurvey> Surveys { get; set; } = new List<SeedSurvey>();
        public List<SurveyAssignment> SurveyAssignments { get; set; } = new List<SurveyAssignment>();
        public List<SurveyEntry> SurveyEntries { get; set; } = new List<SurveyEntry>();
    }

    /// <summary>A survey of a tenant: the client's detail shape (name, information text, questions in order) with its ids.</summary>
    public class SeedSurvey : SurveyDetailDto
    {
        public long Id { get; set; }
        public int TenantId { get; set; }
    }

    /// <summary>A survey given to some users of its tenant, to be answered between its dates.</summary>
    public class SurveyAssignment
    {
        public long Id { get; set; }
        public long SurveyId { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<long> UserIds { get; set; } = new List<long>();
    }

    /// <summary>One sending of a survey's answers by a user: each answer as the client encoded it.</summary>
    public class SurveyEntry
    {
        public long SurveyAssignmentId { get; set; }
        public long UserId { get; set; }
        public List<SurveyAnswerDto> Answers { get; set; } = new List<SurveyAnswerDto>();
    }
}
