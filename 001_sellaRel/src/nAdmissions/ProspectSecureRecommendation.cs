using System;
using System.Web;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
  [DataContract]
  [KnownType(typeof(AttachmentFile))]
  [KnownType(typeof(ProspectChecklistUpload))]
  public class ProspectSecureRecommendation
    : BaseObj
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ProspectSecureRecommendation() : base()
    {
      PublishFile = new AttachmentFile();
      RecommendationUpload = new ProspectChecklistUpload();
    }

    /// <summary>
    /// Token for next save operation.
    /// </summary>
    [DataMember]
    public string AuthToken { get; set; }

    /// <summary>
    /// Name of the applicant.
    /// </summary>
    [DataMember]
    public string StudentName { get; set; }

    /// <summary>
    /// Friendly description of the checklist item.
    /// </summary>
    [DataMember]
    public string ChecklistItemDesc { get; set; }

    /// <summary>
    /// Instructions for the recommender.
    /// </summary>
    [DataMember]
    public string RecommendPageText { get; set; }

    /// <summary>
    /// Object that holds the PDF file returned from a cms.query call if
    /// there was a hit.  Used for download operations.
    /// </summary>
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    [DALSubInfo(typeof(AttachmentFile))]
    [DataMember]
    public IAttachmentFile PublishFile { get; set; }

    /// <summary>
    /// Name of the recommender.
    /// </summary>
    [DataMember]
    public string TeacherName { get; set; }

    /// <summary>
    /// Indicates if the request has expired.
    /// </summary>
    [DataMember]
    public bool RequestExpired { get; set; }

    /// <summary>
    /// Date the recommendation was returned by teacher.
    /// </summary>
    [DALColumn("response_date")]
    [DataMember]
    public DateTime? ResponseDate { get; set; }

    /// <summary>
    /// Teacher's file.
    /// </summary>
    [DataMember]
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    [DALSubInfo(typeof(ProspectChecklistUpload))]
    public IProspectChecklistUpload RecommendationUpload { get; set; }

    /// <summary>
    /// Indicator if the teacher declined to do recommendation.
    /// </summary>
    [DataMember]
    public bool? Decline { get; set; }

    /// <summary>
    /// Indicates that the teacher is disqualified.
    /// </summary>
    [DataMember]
    public bool? RecommendationDisallowed { get; set; }

    /// <summary>
    /// Used to create the referril URL from the calling site.
    /// </summary>
    public string CurrentUrl { get; set; }
    
    /// <summary>
    /// Used to populate the prospect object from a parameter string.
    /// </summary>
    /// <param name="schoolKey"></param>
    /// <param name="recommendKey"></param>
    /// <param name="authKey"></param>
    /// <param name="declineInd"></param>
    /// <param name="currentUrl"></param>
    /// <returns></returns>
    public static ProspectSecureRecommendation SecureRecommendationGet(
      string schoolKey, string recommendKey, string authKey, int declineInd, 
      string currentUrl, bool urlEncoded = false)
    {
      ProspectSecureRecommendation prospect;

      ProspectChecklistItem checklistItem =
        ProspectChecklistRecommendation.SecureRecommendationGet(schoolKey,
        recommendKey, authKey, declineInd, currentUrl, urlEncoded);

      string token = null;
      if (checklistItem.Recommendation.school_id.HasValue
        && checklistItem.Recommendation.RecommendationId.HasValue)
      {
        token = ProspectChecklistRecommendation.GetSecureToken(
          checklistItem.Recommendation.school_id.Value,
          checklistItem.Recommendation.RecommendationId.Value, false);
      }

      prospect = new ProspectSecureRecommendation()
      {
        AuthToken = HttpUtility.UrlDecode(token), // Encoded in setup, but need for save operation.
        ChecklistItemDesc = checklistItem.ChecklistItemDesc,
        RecommendPageText = checklistItem.RecommendPageText,
        PublishFile = checklistItem.Recommendation.PublishFile,
        TeacherName = checklistItem.Recommendation.TeacherName,
        RequestExpired = checklistItem.Recommendation.RequestExpired,
        ResponseDate = checklistItem.Recommendation.ResponseDate,
        Decline = checklistItem.Recommendation.Decline
      };
      if (checklistItem.ProspectChecklistUpload != null
        && checklistItem.ProspectChecklistUpload.AttachmentFile != null)
      {
        prospect.RecommendationUpload.AttachmentFile.Attachment
          = checklistItem.ProspectChecklistUpload.AttachmentFile.Attachment;
        prospect.RecommendationUpload.Processed
          = checklistItem.ProspectChecklistUpload.Processed;
      }
      var student = Prospect.ProspectGet(checklistItem.Recommendation.school_id.Value,
        0, checklistItem.ProspectInstanceId);
      prospect.StudentName = student.CandidateUser.firstname + " "
        + student.CandidateUser.lastname;

      return prospect;
    }

    /// <summary>
    /// Overridden Update.
    /// </summary>
    protected override int UpdateObject(int loggedInUserId)
    {
      var checklistItem = ProspectChecklistRecommendation.SecureRecommendationGet(
        AuthToken, CurrentUrl);

      var recommendation = checklistItem.Recommendation;
      recommendation.school_id = school_id;
      recommendation.Decline = Decline.GetValueOrDefault(false);
      recommendation.RecommendationDisallowed = 
        RecommendationDisallowed.GetValueOrDefault(false);
      checklistItem.ProspectChecklistUpload.AttachmentFile = RecommendationUpload.AttachmentFile;

      ProspectChecklistRecommendation.SecureRecommendationSave(
        checklistItem, recommendation.AuthKey);

      return 0;
    }
  }
}
