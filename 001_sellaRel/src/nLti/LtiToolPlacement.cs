/*
 * Represents a tool as it appears in one placement and loads all placements for a given context
 * from the school's provider. Every property is nullable, so each can hold null when a value is
 * absent instead of a default such as zero or false.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nLti;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nLti
{
  [DataContract]
  public class LtiToolPlacement: BaseObj, ILtiToolPlacement
	{

    #region properties

    [DataMember]
    [DALColumn("lti_gallery_id")]
    public int? GalleryId { get; set; }

    [DataMember]
    [DALColumn("lti_provider_id")]
    public int? ProviderId { get; set; }

    [DataMember]
    [DALColumn("lti_tool_id")]
    public int? ToolId { get; set; }

    [DataMember]
    [DALColumn("lti_tool_index_id")]
    public int? ToolIndexId { get; set; }

    [DataMember]
    [DALColumn("lti_tool_title")]
    public string ToolTitle { get; set; }

    [DataMember]
    [DALColumn("lti_tool_description")]
    public string ToolDescription { get; set; }

    [DataMember]
    [DALColumn("consent_screen_ind")]
    public bool? ConsentScreenInd { get; set; }

    [DataMember]
    [DALColumn("presentation_target")]
    public int? PresentationTarget { get; set; }

    [DataMember]
    [DALColumn("presentation_height")]
    public int? PresentationHeight { get; set; }

    [DataMember]
    [DALColumn("presentation_width")]
    public int? PresentationWidth { get; set; }

    [DataMember]
    [DALColumn("allow_launch_ind")]
    public bool? AllowLaunchInd { get; set; }

    [DataMember]
    [DALColumn("lti_config_ind")]
    public bool? LtiConfigInd { get; set; }

    [DataMember]
    [DALColumn("launch_type_id")]
    public int? LaunchTypeId { get; set; }

    #endregion

    #region methods
    /// <summary>
    /// Every filter argument, including the impersonating flag, goes to the provider unchanged, and
    /// schoolId only picks the provider. The list comes from FillList over the returned reader and
    /// is not filtered further here.
    /// </summary>
    public static List<LtiToolPlacement> LtiToolPlacementListGet(int schoolId, int contextLabelId, int contextValue, int itemId, int userId, bool impersonating)
    {
      IDataReader drPlacements = DbProviderFactory.GetDbProvider(schoolId).LtiToolPlacementListGet(contextLabelId, contextValue, itemId, userId, impersonating);

      List<LtiToolPlacement> placements = cCBO.FillList<LtiToolPlacement>(drPlacements, true);

      return placements;
    }

    #endregion

  }
}
