using System;
using System.Linq;
using System.Web;
using System.Globalization;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using sellaRel;
using sellaRel.nTools;
using sellaRel.nSchoolInfo;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
  [DataContract]
  [KnownType(typeof(AttachmentFile))]
  public class ProspectChecklistRecommendation
    : BaseObj, IProspectChecklistRecommendation
  {
    internal static readonly string hashKey = "<URL_HASH_KEY>";

    private static readonly string parameterKey =
      "ProspectChecklistRecommendation.<PARAMETER_KEY>";

    public ProspectChecklistRecommendation()
    {
      PublishFile = new AttachmentFile()
      {
        EncodeUrls = true,
        Authenticator = 1
      };
    }

    /// <summary>
    /// Primary key on the checklist_recommend table.
    /// </summary>
    [DALColumn("checklist_recommend_id")]
    [DataMember]
    public int? RecommendationId { get; set; }

    /// <summary>
    /// P.T_id for the prospect.
    /// </summary>
    [DataMember]
    [DALColumn("prospect_instance_id")]
    public int ProspectInstanceId { get; set; }

    /// <summary>
    /// School's checklist id to find the checklist.
    /// </summary>
    [DataMember]
    [DALColumn("checklist_id")]
    public int CheckListId { get; set; }

    /// <summary>
    /// C_el_id for the checklist item.
    /// </summary>
    [DataMember]
    [DALColumn("checklist_item_id")]
    public int ChecklistItemId { get; set; }

    /// <summary>
    /// Date request was sent to recommender.
    /// </summary>
    [DALColumn("request_date")]
    [DataMember]
    public DateTime? RequestDate { get; set; }

    /// <summary>
    /// Indicator set after certain time period for automatic expiration.
    /// </summary>
    [DALColumn("request_expired_ind")]
    [DataMember]
    public bool RequestExpired { get; set; }

    /// <summary>
    /// Name of the recommender.
    /// </summary>
    [DALColumn("teacher_name")]
    [DataMember]
    public string TeacherName { get; set; }

    /// <summary>
    /// Email address of the recommender.
    /// </summary>
    [DataMember]
    [DALColumn("teacher_email")]
    public string TeacherEmail { get; set; }

    /// <summary>
    /// Optional comment entered by the school that will accompany the recommendation request.
    /// </summary>
    [DataMember]
    [DALColumn("request_comments")]
    public string RequestComments { get; set; }

    /// <summary>
    /// Number of times a recommendation request has been resent.
    /// </summary>
    [DALColumn("resend_count")]
    [DataMember]
    public int ResendCount { get; set; }

    /// <summary>
    /// Indicator of whether the use can do a resend request.
    /// </summary>
    [DataMember]
    public bool AllowResend
    {
      get
      {
        return RecommendationId > 0
          && RecommendationId.HasValue
          && ResponseDate.HasValue == false;
      }
    }

    /// <summary>
    /// Date the recommendation was returned by teacher.
    /// </summary>
    [DALColumn("response_date")]
    [DataMember]
    public DateTime? ResponseDate { get; set; }

    /// <summary>
    /// Indicator if the teacher declined to do recommendation.
    /// </summary>
    [DALColumn("decline_ind")]
    [DataMember]
    public bool? Decline { get; set; }

    /// <summary>
    /// Indicator for resume to send recommendation request.
    /// </summary>
    [DataMember]
    public bool? Resend { get; set; }

    /// <summary>
    /// Any freeform note that comes back with the request.
    /// </summary>
    [DataMember]
    [DALColumn("recommend_status_description")]
    public string RecommendStatusDescription { get; set; }

    /// <summary>
    /// Formatted recipient detail.
    /// </summary>
    [DataMember]
    [DALColumn("recommend_recipient_detail")]
    public string RecommendRecipientDetail { get; set; }

    /// <summary>
    /// Indicates that the teacher has disqualified himself.
    /// </summary>
    [DALColumn("recommend_disallowed_ind")]
    [DataMember]
    public bool? RecommendationDisallowed { get; set; }

    /// <summary>
    /// Object that holds the PDF file returned from a cms.query call if
    /// there was a hit.  Used for download operations.
    /// </summary>
    [DataMember]
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    [DALSubInfo(typeof(AttachmentFile))]
    public IAttachmentFile PublishFile { get; set; }

    /// <summary>
    /// Read only. Constructed from URL to build accept response.
    /// </summary>
    public string AcceptUrl
    {
      get
      {
        string url = null;
        if (school_id > 0 && school_id.HasValue)
        {
          if (RecommendationId > 0 && RecommendationId.HasValue
            && string.IsNullOrWhiteSpace(CurrentUrl) == false)
          {
            url = GetRecommendationUrl(school_id.Value,
              RecommendationId.Value, false, CurrentUrl);
          }
        }

        return url;
      }
    }

    /// <summary>
    /// Read only. Constructed from URL to build decline response.
    /// </summary>
    public string DeclineUrl
    {
      get
      {
        string url = null;
        if (school_id > 0 && school_id.HasValue)
        {
          if (RecommendationId > 0 && RecommendationId.HasValue
            && string.IsNullOrWhiteSpace(CurrentUrl) == false)
          {
            url = GetRecommendationUrl(school_id.Value,
              RecommendationId.Value, true, CurrentUrl);
          }
        }

        return url;
      }
    }

    /// <summary>
    /// Property for the app's root URL, taken off address bar.
    /// </summary>
    public string CurrentUrl { get; set; }

    /// <summary>
    /// Security string for web method calls.
    /// </summary>
    public string AuthKey
    {
      get
      {
        string authKey = null;
        if (school_id > 0 && school_id.HasValue)
        {
          if (RecommendationId > 0 && RecommendationId.HasValue
            && Decline.HasValue)
          {
            authKey = GetUrlHash(school_id.Value, RecommendationId.Value,
              Decline.Value);
          }
        }

        return authKey;
      }
    }

    private string _schoolKey
    {
      get
      {
        string schoolKey = null;
        if (school_id > 0 && school_id.HasValue)
        {
          if (Decline.HasValue)
          {
            int declineInd = Convert.ToInt32(Decline.Value);
            schoolKey = cEncryption.EncryptAPIParameter(parameterKey, declineInd,
              school_id.Value.ToString(CultureInfo.InvariantCulture));
          }
        }

        return schoolKey;
      }
    }

    private string _recommendKey
    {
      get
      {
        string recommendKey = null;
        if (school_id > 0 && school_id.HasValue)
        {
          if (RecommendationId > 0 && RecommendationId.HasValue)
          {
            recommendKey = cEncryption.EncryptAPIParameter(parameterKey,
              school_id.Value,
              RecommendationId.Value.ToString(CultureInfo.InvariantCulture));
          }
        }

        return recommendKey;
      }
    }

    private int? _declineInd
    {
      get
      {
        int? declineInd = null;
        if (Decline.HasValue)
        {
          declineInd = Convert.ToInt32(Decline);
        }

        return declineInd;
      }
    }

    /// <summary>
    /// Used to generate a prospect checklist item based upon a recommendation id.
    /// </summary>
    /// <param name="schoolId">Calling school id.</param>
    /// <param name="loggedInUserId">Calling user id.</param>
    /// <param name="recommendationId">Recommendation id.</param>
    /// <returns></returns>
    public static ProspectChecklistItem ProspectChecklistItemGet(
      int schoolId, int loggedInUserId, int recommendationId)
    {
      ProspectCheckList checklist = new ProspectCheckList();
      using (var data = DbProviderFactory.GetDbProvider(schoolId)
        .ProspectChecklistRecommendItemGet(recommendationId))
      {
        checklist = ProspectCheckList.PopulateChecklist(data, 0);
      }

      ProspectChecklistItem checklistItem = null;
      if (checklist != null
        && checklist.ProspectChecklistStep != null
        && checklist.ProspectChecklistStep.Count == 1)
      {
        var step = checklist.ProspectChecklistStep[0];
        if (step.ProspectChecklistItem != null
          && step.ProspectChecklistItem.Count == 1)
        {
          var item = step.ProspectChecklistItem[0];
          if (item.Recommendation != null
            && item.Recommendation.RecommendationId == recommendationId)
          {
            item.school_id = schoolId;
            checklistItem = item;
          }
        }
      }

      return checklistItem;
    }

    /// <summary>
    /// Secure method to get recommendation info.
    /// </summary>
    /// <param name="schoolKey">School key from url.</param>
    /// <param name="recommendKey">Recommendation key from url.</param>
    /// <param name="authKey">Auth key from url.</param>
    /// <param name="declineInd">Decline indicator from url.</param>
    /// <param name="currentUrl">Current url to determine the school id.</param>
    /// <param name="urlEncoded">Indicator if the keys are already url encoded.</param>
    /// <returns>Checklist item with teracher's recommendation for the prospect.</returns>
    public static ProspectChecklistItem SecureRecommendationGet(
      string schoolKey, string recommendKey, string authKey, int declineInd, 
      string currentUrl, bool urlEncoded = false)
    {
      ProspectChecklistItem checklistItem = null;
      ProspectChecklistRecommendation recommendation
        = new ProspectChecklistRecommendation();
      
      bool validUrl = recommendation.SetSecureRecommendationParms(
        schoolKey, recommendKey, authKey, declineInd, currentUrl,urlEncoded);

      if (validUrl)
      {
        checklistItem = ProspectChecklistItemGet(recommendation.school_id.Value,
          0, recommendation.RecommendationId.Value);
        validUrl = checklistItem != null
          && checklistItem.Recommendation != null
          && checklistItem.Recommendation.RecommendationId.HasValue;
      }

      if (validUrl == false)
      {
        throw new cBLException("Not authorized.",
          ExceptionCode.NotAuthorized);
      }

      if (checklistItem.Recommendation.PublishFile != null)
      {
        checklistItem.Recommendation.PublishFile.Authenticator = 1;
        checklistItem.Recommendation.PublishFile.AuthToken
          = ProspectChecklistRecommendation.GetSecureToken(
            recommendation.school_id.Value, recommendation.RecommendationId.Value, false);
      }

      return checklistItem;
    }

    /// <summary>
    /// Secure method to get recommendation info.
    /// </summary>
    /// <param name="token">Encrypted token containing info necessary
    /// to get recommendation info.</param>
    /// <param name="currentUrl">Current url to determine the school id.</param>
    /// <returns>Checklist item with teracher's recommendation for the prospect.</returns>
    public static ProspectChecklistItem SecureRecommendationGet(
      string token, string currentUrl)
    {
      SecureParms parms = DecryptToken(token);
      if (parms == null)
      {
        throw new cBLException("Not authorized.",
          ExceptionCode.NotAuthorized);
      }

      return SecureRecommendationGet(parms.SchoolKey, parms.RecommendKey,
        parms.AuthKey, parms.DeclineInd, currentUrl, true);
    }

    /// <summary>
    /// Overridden Create method.
    /// </summary>
    /// <param name="loggedInUserId"></param>
    /// <returns></returns>
    protected override int CreateObject(int loggedInUserId)
    {
      RecommendationId = DbProviderFactory.GetDbProvider(school_id.Value)
        .ProspectChecklistRecommendSave(this);
      modified_date = null;

      DbProviderFactory.GetDbProvider(school_id.Value)
        .ProspectChecklistRecommendSend(this);

      return RecommendationId.Value;
    }

    /// <summary>
    /// Used to resend a recommendation request.
    /// </summary>
    /// <param name="schoolId">Calling school id.</param>
    /// <param name="loggedInUserId">Calling user id.</param>
    /// <param name="recommendationId">Recommendation id from resend request.</param>
    /// <param name="currentUrl">Base url.</param>
    public static void RecommendationResend(int schoolId, int loggedInUserId,
      int recommendationId, string currentUrl)
    {
      ProspectChecklistItem checklistItem = 
        ProspectChecklistItemGet(schoolId, loggedInUserId, recommendationId);

      if (checklistItem != null && checklistItem.Recommendation != null)
      {
        IProspectChecklistRecommendation recommendation = checklistItem.Recommendation;
        if (recommendation.AllowResend)
        {
          recommendation.school_id = schoolId;
          recommendation.last_modify_user_id = loggedInUserId;
          recommendation.CurrentUrl = currentUrl;
          DbProviderFactory.GetDbProvider(schoolId)
            .ProspectChecklistRecommendSend(recommendation);
        }
        else
        {
          throw new cBLException("Resend not allowed.",
            ExceptionCode.ResendNotAllowed);
        }
      }
      else
      {
        throw new cBLException("Invalid recommendation request.",
          ExceptionCode.ResendNotAllowed);
      }
    }

    /// <summary>
    /// Secure method to save teacher's response.
    /// </summary>
    /// <param name="checklistItem">Checklist item with teracher's recommendation for the prospect.</param>
    /// <param name="authKey">Auth key from url.</param>
    public static void SecureRecommendationSave(ProspectChecklistItem checklistItem,
      string authKey)
    {
      IProspectChecklistRecommendation recommendation = checklistItem.Recommendation;
      recommendation.Decline = recommendation.Decline.GetValueOrDefault(false);
      recommendation.RecommendationDisallowed = 
        recommendation.RecommendationDisallowed.GetValueOrDefault(false);
      string hash = GetUrlHash(checklistItem.school_id.Value,
          recommendation.RecommendationId.Value, recommendation.Decline.Value);
      if (hash != authKey)
      {
        throw new cBLException("Not authorized.",
          ExceptionCode.NotAuthorized);
      }

      if (checklistItem.Recommendation.RequestExpired)
      {
        // Request has expired.
        throw new cBLException("Request expired.",
          ExceptionCode.ResendNotAllowed);
      }

      if (checklistItem.ProspectChecklistUpload != null
        && checklistItem.ProspectChecklistUpload.Processed)
      {
        // Recommendation processed so recipient cannot take action.
        throw new cBLException("Recommendation has been processed.",
          ExceptionCode.ResendNotAllowed);
      }

      ProspectChecklistUpload prospectUpload
        = checklistItem.ProspectChecklistUpload == null
        ? new ProspectChecklistUpload() : (ProspectChecklistUpload)checklistItem.ProspectChecklistUpload;

      prospectUpload.school_id = checklistItem.school_id;
      prospectUpload.RecommendationId = recommendation.RecommendationId;

      if (recommendation.Decline.Value)
      {
        if (prospectUpload.UploadId.HasValue)
        {
          // Remove any saved files for declines.
          prospectUpload.AttachmentFile.AttachmentRemove = prospectUpload.AttachmentFile.Attachment;
          prospectUpload.AttachmentFile.Attachment = null;
          prospectUpload.MakeDirty();
          prospectUpload.Update(0);
        }

        DbProviderFactory.GetDbProvider(checklistItem.school_id.Value)
          .ProspectChecklistRecommendResponse(recommendation);
      }
      else
      {
        if (prospectUpload.UploadId.HasValue)
        {
          prospectUpload.MakeDirty();
          prospectUpload.Update(0);
        }
        else
        {
          prospectUpload.NotLoadedFromDb();
          prospectUpload.Create(0);
        }
      }
    }

    /// <summary>
    /// Create a recommendation URL given the parameters, so that the email
    /// can be sent out
    /// </summary>
    /// <param name="schoolId"></param>
    /// <param name="recommendationId"></param>
    /// <param name="decline"></param>
    /// <param name="currentUrl"></param>
    /// <returns></returns>
    public static string GetRecommendationUrl(int schoolId, int recommendationId,
      bool decline, string currentUrl)
    {
      if (schoolId < 1 || recommendationId < 1 ||
        string.IsNullOrWhiteSpace(currentUrl))
      {
        throw new cBLException("Missing required parameters.",
          ExceptionCode.MissingParameters);
      }

      string rootUrl = GetUrlRoot(schoolId, currentUrl);

      ProspectChecklistRecommendation recommendation
        = new ProspectChecklistRecommendation()
      {
        school_id = schoolId,
        RecommendationId = recommendationId,
        Decline = decline,
        CurrentUrl = currentUrl
      };

      string url ="{0}/{1}/{2}/{3}/{4}";

      return string.Format(CultureInfo.InvariantCulture, url,
        rootUrl, recommendation._schoolKey,
        recommendation._recommendKey, recommendation.AuthKey,
        recommendation._declineInd);
    }

    /// <summary>
    /// Create a simple hash based upon a string and the hash key.
    /// </summary>
    /// <param name="schoolId">School id.</param>
    /// <param name="recommendationId">Recommendation id.</param>
    /// <param name="decline">Decline indicator.</param>
    /// <returns></returns>
    public static string GetUrlHash(int schoolId, int recommendationId,
      bool decline)
    {
      string format = "{0}-{1}-{2}-{3}";
      return HttpUtility.UrlEncode(cEncryption.GetSHA1Hash(
        string.Format(CultureInfo.InvariantCulture, format,
        hashKey, schoolId, recommendationId, Convert.ToInt32(decline))));
    }

    /// <summary>
    /// Retrieves the base url for the current school.
    /// </summary>
    /// <param name="schoolId"></param>
    /// <param name="currentUrl"></param>
    /// <returns></returns>
    public static string GetUrlRoot(int schoolId, string currentUrl)
    {
      Uri uri = new Uri(currentUrl);
      string baseUrl = uri.GetLeftPart(UriPartial.Authority);

      return baseUrl + "/app/embed#admissions/recommend";
    }

    /// <summary>
    /// Retrieves a string containing an encrypted representation of the
    /// encrypted school and recommendation keys, and url hash.  For security,
    /// the decline indicator is not included.
    /// </summary>
    /// <param name="schoolId">School id to encode.</param>
    /// <param name="recommendationId">Recommendation id to encode.</param>
    /// <param name="decline">Used to create a unique token for the decline action.</param>
    /// <returns>Secure token.</returns>
    public static string GetSecureToken(int schoolId, int recommendationId, bool decline)
    {
      string parms;
      string token = null;

      ProspectChecklistRecommendation recommendation
        = new ProspectChecklistRecommendation()
      {
        school_id = schoolId,
        RecommendationId = recommendationId,
        Decline = decline
      };

      if (recommendation.AuthKey != null)
      {
        parms = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}",
          recommendation._schoolKey, recommendation._recommendKey,
          recommendation.AuthKey, recommendation._declineInd);

        token = HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(parms));
      }

      return token;
    }

    /// <summary>
    /// Returns an indicator if given token is a valid recommendation request token.
    /// </summary>
    /// <param name="token">Encrypted token containing info necessary
    /// to get recommendation info.</param>
    /// <param name="currentUrl">Current url to determine the school id.</param>
    /// <param name="urlEncoded">Indicator if the token is url encoded.</param>
    /// <returns></returns>
    public static bool IsSecureToken(string token, string currentUrl, bool urlEncoded = false)
    {
      bool isValid = false;

      try
      {
        if (urlEncoded)
        {
          token = HttpUtility.UrlDecode(token);
        }
        ProspectChecklistItem checklistItem = SecureRecommendationGet(token, currentUrl);
        isValid = checklistItem != null;
      }
      catch
      {
        isValid = false;
      }

      return isValid;
    }

    private static SecureParms DecryptToken(string token)
    {
      SecureParms parms = null;

      if (string.IsNullOrWhiteSpace(token) == false)
      {
        string parmString = cEncryption.DecryptTripleDES(token);
        int declineInd;
        string[] keys = parmString.Split('/');
        if (keys.Length == 4 && int.TryParse(keys[3], out declineInd))
        {
          parms = new SecureParms()
          {
            SchoolKey = keys[0],
            RecommendKey = keys[1],
            AuthKey = keys[2],
            DeclineInd = declineInd
          };
        }
      }

      return parms;
    }

    public bool SetSecureToken(string token, string currentUrl)
    {
      bool setSuccess = false;

      if (string.IsNullOrWhiteSpace(token) == false)
      {
        SecureParms parms = DecryptToken(token);
        if (parms != null)
        {
          setSuccess = SetSecureRecommendationParms(parms.SchoolKey,
            parms.RecommendKey, parms.AuthKey, parms.DeclineInd, currentUrl, true);
        }
      }

      return setSuccess;
    }

    /// <summary>
    /// Used on the website to determine if checklist should be editable.
    /// </summary>
    /// <param name="schoolKey">School key taken from URL.</param>
    /// <param name="recommendKey">Recommendation key taken from URL.</param>
    /// <param name="authKey">Auth key taken from URL.</param>
    /// <param name="declineInd">Decline indicator taken from URL.</param>
    /// <param name="currentUrl">Used to determine the school_id from the URL.</param>
    /// <returns>Indicator if the URL is valid.</returns>
    public bool SetSecureRecommendationParms(string schoolKey, string recommendKey, 
      string authKey, int declineInd, string currentUrl, bool urlEncoded = false)
    {
      bool isAuthorized = false;

      if (string.IsNullOrWhiteSpace(schoolKey) ||
        string.IsNullOrWhiteSpace(recommendKey) ||
        string.IsNullOrWhiteSpace(authKey))
      {
        return false;
      }

      try
      {
        if (urlEncoded == false)
        {
          schoolKey = HttpUtility.UrlEncode(schoolKey);
          recommendKey = HttpUtility.UrlEncode(recommendKey);
        }
        int schoolId = Convert.ToInt32(
          cEncryption.DecryptAPIParameter(parameterKey, declineInd, schoolKey));
        int recommendationId = Convert.ToInt32(
          cEncryption.DecryptAPIParameter(parameterKey, schoolId, recommendKey));
        bool decline = Convert.ToBoolean(declineInd);
        string hashAuthKey = GetUrlHash(schoolId, recommendationId, decline);
        if (authKey == hashAuthKey)
        {
          if (schoolId == SchoolUrl.SchoolIdGet(currentUrl))
          {
            isAuthorized = true;
            school_id = schoolId;
            RecommendationId = recommendationId;
            Decline = decline;
          }
        }
      }
      catch
      {
        isAuthorized = false;
      }

      return isAuthorized;
    }

    private class SecureParms
    {
      public string SchoolKey { get; set; }
      public string RecommendKey { get; set; }
      public string AuthKey { get; set; }
      public int DeclineInd { get; set; }
    }
  }
}
