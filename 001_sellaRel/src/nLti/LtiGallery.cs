/*
 * Describes a gallery entry for an external learning tool, with its default settings, the places
 * it may be used and a change flag beside most settings. It also loads the list of galleries for a
 * user id from the school's provider. Each mapped property is filled from the column named in its
 * attribute. ContextInd is not read from storage; it is computed on each read from five boolean
 * usage flags into one bit mask.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nDalInterfaces;
namespace sellaRel.nLti
{
	[DataContract]
	public class LtiGallery: BaseObj, ILtiGallery
	{
    #region properties

    [DataMember]
    [DALColumn("lti_gallery_id")]
    public int GalleryId { get; set; }

    [DataMember]
    [DALColumn("active_ind")]
    public bool ActiveInd { get; set; }

    [DataMember]
    [DALColumn("lti_gallery_name")]
    public string GalleryName { get; set; }

    [DataMember]
    [DALColumn("lti_gallery_description")]
    public string GalleryDescription { get; set; }

    [DataMember]
    [DALColumn("lti_version_id")]
    public int LtiVersionId { get; set; }

    [DataMember]
    [DALColumn("credentials_type_id")]
    public int CredentialsTypeId { get; set; }

    [DataMember]
    [DALColumn("change_credentials_type_flag")]
    public int ChangeCredentialsTypeFlag { get; set; }

    [DataMember]
    [DALColumn("topic_ind")]
    public bool TopicInd { get; set; }

    [DataMember]
    [DALColumn("bb_ind")]
    public bool BbInd { get; set; }

    [DataMember]
    [DALColumn("assignment_ind")]
    public bool AssignmentInd { get; set; }

    [DataMember]
    [DALColumn("assessment_ind")]
    public bool AssessmentInd { get; set; }

    [DataMember]
    [DALColumn("discussion_ind")]
    public bool DiscussionInd { get; set; }

    [DataMember]
    [DALColumn("change_context_flag")]
    public int ChangeContextFlag { get; set; }

    [DataMember]
    [DALColumn("consent_screen_ind")]
    public bool ConsentScreenInd { get; set; }

    [DataMember]
    [DALColumn("change_consent_screen_flag")]
    public int ChangeConsentScreenFlag { get; set; }

    [DataMember]
    [DALColumn("outcomes_ind")]
    public bool OutcomesInd { get; set; }

    [DataMember]
    [DALColumn("change_outcomes_flag")]
    public int ChangeOutcomesFlag { get; set; }

    [DataMember]
    [DALColumn("messages_ind")]
    public bool MessagesInd { get; set; }

    [DataMember]
    [DALColumn("change_messages_flag")]
    public int ChangeMessagesFlag { get; set; }

    [DataMember]
    [DALColumn("send_user_name")]
    public int SendUserName { get; set; }

    [DataMember]
    [DALColumn("send_user_email")]
    public int SendUserEmail { get; set; }

    [DataMember]
    [DALColumn("send_user_role")]
    public int SendUserRole { get; set; }

    [DataMember]
    [DALColumn("send_user_image")]
    public int SendUserImage { get; set; }

    [DataMember]
    [DALColumn("change_privacy_flag")]
    public int ChangePrivacyFlag { get; set; }

    [DataMember]
    [DALColumn("presentation_target")]
    public int PresentationTarget { get; set; }

    [DataMember]
    [DALColumn("presentation_height")]
    public int? PresentationHeight { get; set; }

    [DataMember]
    [DALColumn("presentation_width")]
    public int? PresentationWidth { get; set; }

    [DataMember]
    [DALColumn("change_presentation_flag")]
    public int ChangePresentationFlag { get; set; }

    [DataMember]
    [DALColumn("change_parameter_flag")]
    public int ChangeParameterFlag { get; set; }

    [DataMember]
    [DALColumn("modified_date")]
    public DateTime ModifiedDate { get; set; }

    [DataMember]
    [DALColumn("modified_by")]
    public string ModifiedBy { get; set; }

    /// <summary>
    /// Carries neither a DataMember nor a column attribute, so it is never filled from rows and is
    /// not sent through the data contract; callers get it only by reading this property.
    /// </summary>
    public int ContextInd
    {
      get { return GetContextInd(); }
    }

    [DataMember]
    [DALColumn("context_options")]
    public int? ContextOptions { get; set; }

    [DataMember]
    [DALColumn("presentation_target_options")]
    public int? PresentationTargetOptions { get; set; }

    [DataMember]
    [DALColumn("config_type_id")]
    public int ConfigTypeId { get; set; }

    [DataMember]
    [DALColumn("launch_type_id")]
    public int LaunchTypeId { get; set; }

    #endregion


    #region methods

    /// <summary>
    /// The userId goes to the provider to choose the rows, and schoolId only selects which provider
    /// serves the call.
    /// </summary>
    public static List<LtiGallery> LtiGalleryListGet(int schoolId, int userId)
    {
      IDataReader drLtiGalleryList = DbProviderFactory.GetDbProvider(schoolId).LtiGalleryListGet(userId);
      List<LtiGallery> oLtiGalleryList = cCBO.FillList<LtiGallery>(drLtiGalleryList, true);
      return oLtiGalleryList;
    }

    /// <summary>
    /// Adds a different power of two for each flag, so every flag owns its own bit: BbInd 1,
    /// TopicInd 2, AssignmentInd 4, AssessmentInd 8, DiscussionInd 16. For example, TopicInd and
    /// AssignmentInd set give 2 + 4 = 6, all five give 31, and none give 0. Because the values
    /// never overlap, the sum equals a bitwise OR, so any single flag can be tested with its mask.
    /// </summary>
    private int GetContextInd()
    {
      int result = 0;

      if(BbInd)
        result++;

      if(TopicInd)
        result += 2;
      
      if(AssignmentInd)
        result += 4;

      if(AssessmentInd)
        result += 8;

      if(DiscussionInd)
        result += 16;

      return result;
    }

    #endregion
	}
}
