/*
 * One taker of an exam assignment with user, tenant, group, entries, grade and completion status.
 */
using System;
using System.Collections.Generic;

namespace DordaNor.Models.Exams{
public class ExamAssignmentTaker
    {
        public System.Int64 ExamAssignmentId { get; set; }
        /// <summary>
        /// FullName is typed object while UserFullName is a string; they are separate properties
        /// and nothing here copies between them.
        /// </summary>
        public System.Object FullName { get; set; }
        public List<ExamAssignmentTakerEntry> Entries { get; set; }
        public System.Int64 TenantId { get; set; }
        public System.Object OrganizationUnitId { get; set; }
        public System.Int64 UserId { get; set; }
        public System.Object GroupId { get; set; }
        public System.Object Group { get; set; }
        public System.Object Grade { get; set; }
        public System.Int64 CompletionStatus { get; set; }
        public System.Object CompletionTime { get; set; }
        public System.String UserFullName { get; set; }
        public System.Int64 Id { get; set; }
    }
}
