/*
 * Contract for a full assignment record built on IBaseObj, so it also brings audit fields, dirty
 * tracking and Create, Update and Delete. It holds gradebook and drop-box settings, assessment
 * settings (maximum score, time to complete, attempts, question order), discussion settings, embed
 * text and a save-for-later flag.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAcademics
{
    public interface IAssignment2 : IBaseObj
    {
        int AssignmentId { get; set; }
        int AssignmentTypeId { get; set; }
        string ShortDescription { get; set; }
        string LongDescription { get; set; }
        DateTime RetireDate { get; set; }
        bool IncGradeBook { get; set; }
        string AbbrDescription { get; set; }
        decimal MaxPoints { get; set; }
        decimal Factor { get; set; }
        bool ExtraCredit { get; set; }
        bool IncCumGrade { get; set; }
        bool PublishGrade { get; set; }
        bool DropboxInd { get; set; }
        int DropboxNumFiles { get; set; }
        DateTime DropboxLateTime { get; set; }
        bool HasGrades { get; set; }
        /// <summary>
        /// GroupXml and SectionAddXml have only getters. The implementation supplies them, and
        /// callers cannot assign them through this contract.
        /// </summary>
        string GroupXml { get; }
        string SectionAddXml { get; }
        bool AssessmentInd { get; set; }
        int MaxScore { get; set; }
        /// <summary>
        /// MaxScoreInd is an int, unlike the bool flags around it.
        /// </summary>
        int MaxScoreInd { get; set; }
        int TimeToComplete { get; set; }
        int NumberOfAttempts { get; set; }
        bool RandomizeQuestions { get; set; }
        bool QuestionsTogether { get; set; }
        bool DiscussionInd { get; set; }
        bool ShareDiscussion { get; set; }
        bool AlwaysShowDiscussion { get; set; }
        bool AllowDiscussionAttach { get; set; }
        string Embed { get; set; }
        bool SaveForLater { get; set; }
        /// <summary>
        /// The two LTI ids are read-only and nullable, so callers must handle a missing value.
        /// </summary>
        int? LtiProviderId { get; }
        int? LtiToolId { get; }
   
    }

}
