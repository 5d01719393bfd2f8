/*
 * Holds the enumerations that the app's controllers and extensions share, nested in one class so
 * that callers import them with using static. The numeric value of each member is what an int cast
 * gives, so reordering members or adding new ones changes what gets stored or sent. The
 * constructor does nothing.
 */
namespace DordaNor.libs.EnvController
{
    public class EnvConsts
    {
        public enum HtmlContentType
        {
            None = 0,
            Iletisim = 1,
            Hakkimizda = 2,
            EdevletBasvuru = 3
        }

        public enum AppPage
        {
            None = 0,
            TrainingList = 10,
            ExamList = 20,
            SurveyList = 30,
            TaskList = 40,
            VirtualClass = 50
        }
        public enum PostContentType
        {
            application_json,
            application_xwwwformurlencoded
        }
        public enum TenantAvailabilityState
        {
            Available = 1,
            InActive = 2,
            NotFound = 3
        }
        /// <summary>
        /// Members without an explicit value continue from the one before, so Picture through Link
        /// are 1 to 4. The SCORM and Tincan members jump to fixed numbers out of declaration order,
        /// so their names alone do not tell their values.
        /// </summary>
        public enum ContentType
        {
            None = -1,
            FreeText = 0,
            Picture,
            Video,
            File,
            Link,
            Scorm2004_3 = 5,
            Scorm2004_2 = 51,
            Scorm2004_4 = 6,
            Scorm1_2 = 7,
            Scorm2004_1 = 72,
            Scorm1_1 = 73,
            Tincan = 8,
            Embed = 9,
            IdeaContent = 10,
            Audio = 11
        }

        /// <summary>
        /// Every member is numbered by position from 0 to 14, so None is 11; inserting a member
        /// shifts every value after it.
        /// </summary>
        public enum ContentFolderType
        {
            UserFiles = 0,
            TaskInstructionFiles,
            TaskAssignmentFiles,
            ScormFiles,
            ScormFilesTemp,
            ExamFiles,
            CertifcateFiles,
            DocumentFiles,
            VideoFiles,
            ImageFiles,
            AudioFiles,
            None,
            ExcelTemplates,
            EditorImagesFiles,
            GiftImagesFiles
        }
        /// <summary>
        /// VC is pinned to 55, not 5, so the values are not a continuous range.
        /// </summary>
        public enum TrainingItemType
        {
            Content = 1,
            Exam = 2,
            Survey = 3,
            Task = 4,
            VC = 55
        }

        /// <summary>
        /// Backed by uint, so no value can be negative. The exam extensions switch over these
        /// members and handle each plain type and its adaptive counterpart the same way.
        /// </summary>
        public enum QuestionTypes : uint
        {
            MultipleChoiseOneSelection = 1,
            MultipleChoiseMultipleSelection = 2,
            FillBlanks = 3,
            AdaptiveMultipleChoiseOneSelection = 4,
            AdaptiveMultipleChoiseMultipleSelection = 5,
            AdaptiveFillBlanks = 6,
            Matching = 7,
            Sorting = 8,
            AdaptiveMatching = 9,
            AdaptiveSort = 10,
        }

        /// <summary>
        /// SurveyExtensions switches over these three values to build a survey answer string.
        /// </summary>
        public enum SurveyQuestionTypes : uint
        {
            MultipleChoiseOneSelection = 1,
            MultipleChoiseMultipleSelection = 2,
            OpenEndedQuestion = 3,
        }

        public enum TrainingType
        {
            FaceToFace = 0,
            Blended = 1,
            Online = 2
        }

        public enum CompletionStatus
        {
            Incompleted = 0,
            Completed = 1,
            Waited = 2,
            Success = 3,
            Failed = 4,
            Exempt = 5,
            Unknown = 6,
            Passed = 7
        }
        public enum EventListStatus
        {
            All = 0,
            ActiveEvents = 1,
            UpcomingEvents = 2,
            ComletedEvents = 3
        }

        public enum SurveyState
        {
            Completed = 0,
            Incompleted = 1
        }

        public enum DialogAndConfirmButtonType
		{
            DialogOK = 1,
            ConfirmOK = 2,
            ConfirmCancel = 3
        }

        /// <summary>
        /// Mixes explicit and implicit values: Active and Expired count on from Passive as 1 and 2,
        /// Delete is -1, and Draft and Waited are fixed at 3 and 4.
        /// </summary>
        public enum State
        {
            Passive = 0,
            Active,
            Expired,
            Delete = -1,
            Draft = 3,
            Waited = 4
        }
        public enum TaskType
        {
            Individual = 0,
            Supervised = 1
        }
        public enum TaskCompletionType
        {
            Input = 0,
            Button = 1,
            None = 2
        }
        /// <summary>
        /// Waiting is pinned to 3, so 2 is unused, and Cancel, Approved and RejectedByManager
        /// become 4, 5 and 6.
        /// </summary>
        public enum TaskAssignmentStatus
        {
            Assigned = 0,//Var
            RejectedByUser,//Reddetmiş
            Waiting = 3,//Onayda
            Cancel,//İptal
            Approved,//Onaylı
            RejectedByManager
        }


        /// <summary>
        /// Numbered 0 to 3 in declaration order.
        /// </summary>
        public enum TaskAssignmentCompleteStatus
        {
            None = 0, //Var
            Waiting, //Onayda
            Approved, //OnayLandı
            Rejected //Reddedildi
        }


        public enum ParticipantType
        {
            Learner = 0,
            Trainer = 1,
            Advisor = 2,
            Assistant = 3
        }

        public EnvConsts()
        { }
    }
}
