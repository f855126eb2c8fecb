/*
 * Loads and saves one external learning-tool configuration for a school, together with its
 * parameter list and one placement in a context. A load reads a data set from the school's
 * provider: the first table fills the tool and the second fills its parameters. A save, whether
 * create or update, first writes the placement fields (ContextLabelId, ContextValue, SortOrder)
 * into a small group XML and the Parameters list into parameter XML. It then hands both strings,
 * with the object itself, to one provider save call. Every database call is routed by school id,
 * so school_id must hold a value before saving or deleting, or reading .Value throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nLti;
using clEnum;
using sellaRel.nLti;
using quateBex.nDalInterfaces;
namespace sellaRel.nLti
{
	[DataContract]
	public class LtiTool: BaseObj, ILtiTool
	{

    #region properties

    [DataMember]
    [DALColumn("lti_tool_id")]
    public int ToolId { get; set; }

    [DataMember]
    [DALColumn("lti_tool_title")]
    public string ToolTitle { get; set; }

    [DataMember]
    [DALColumn("lti_tool_description")]
    public string ToolDescription { get; set; }


    [DataMember]
    [DALColumn("launch_url")]
    public string LaunchUrl { get; set; }

    [DataMember]
    [DALColumn("consumer_key")]
    public string ConsumerKey { get; set; }

    [DataMember]
    [DALColumn("shared_secret")]
    public string SharedSecret { get; set; }

    [DataMember]
    [DALColumn("lti_version_id")]
    public int? LtiVersionId { get; set; }

    [DataMember]
    [DALColumn("consent_screen_ind")]
    public bool? ConsentScreenInd { get; set; }

    [DataMember]
    [DALColumn("outcomes_ind")]
    public bool? OutcomesInd { get; set; }

    [DataMember]
    [DALColumn("messages_ind")]
    public bool? MessagesInd { get; set; }

    [DataMember]
    [DALColumn("send_user_name")]
    public int? SendUserName { get; set; }

    [DataMember]
    [DALColumn("send_user_email")]
    public int? SendUserEmail { get; set; }

    [DataMember]
    [DALColumn("send_user_role")]
    public int? SendUserRole { get; set; }

    [DataMember]
    [DALColumn("send_user_image")]
    public int? SendUserImage { get; set; }

    [DataMember]
    [DALColumn("presentation_target")]
    public int? PresentationTarget { get; set; }

    [DataMember]
    [DALColumn("presentation_height")]
    public int? PresentationHeight { get; set; }

    [DataMember]
    [DALColumn("presentation_width")]
    public int? PresentationWidth { get; set; }

    /// <summary>
    /// Has no column mapping; it is filled only by LtiToolGet from the second result table, and it
    /// reaches storage only as XML through ParametersXml on save.
    /// </summary>
    [DataMember]
    public List<LtiParameter> Parameters { get; set; }

    public string ParametersXml
    {
      get { return LtiParameter.GetParametersXml(Parameters); }
    }

    [DataMember]
    [DALColumn("lti_gallery_id")]
    public int GalleryId { get; set; }

    [DataMember]
    [DALColumn("lti_provider_id")]
    public int ProviderId { get; set; }

    /// <summary>
    /// ContextLabelId, ContextValue and SortOrder have no column mapping; the caller sets them, and
    /// they reach storage only through the group XML built on save.
    /// </summary>
    [DataMember]
    public int ContextLabelId { get; set; }

    [DataMember]
    public int ContextValue { get; set; }

    [DataMember]
    public int SortOrder { get; set; }

    #endregion

    #region methods

    public static LtiTool LtiToolGet(int schoolId, int userId, int toolId)
    {
      LtiTool oLTITool = null;

      // The data set is disposed when the block ends, after the readers have filled the objects;
      // if it holds no tables, the method returns null.
      using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).LtiToolGet(toolId))
      {
        if (ds.Tables.Count > 0)
        {
          oLTITool = cCBO.FillType<LtiTool>(ds.Tables[0].CreateDataReader());
        }

        // Parameters are read only when the first table produced a tool, so a missing tool never
        // gets a parameter list attached.
        if (oLTITool != null && ds.Tables.Count > 1)
        {
          oLTITool.Parameters = cCBO.FillList<LtiParameter>(ds.Tables[1].CreateDataReader());
        }
      }

      return oLTITool;
    }

    

    protected override int CreateObject(int loggedInUserId)
    {
      // Create and update build the same inputs and make the same provider save call.
      string groupXml = BuildSaveGroupXml();
      string parameterXml = ParametersXml;
      return DbProviderFactory.GetDbProvider(school_id.Value).LtiToolSave(loggedInUserId, groupXml, parameterXml, this);
    }

    protected override int UpdateObject(int loggedInUserId)
    {
      string groupXml = BuildSaveGroupXml();
      string parameterXml = ParametersXml;
      return DbProviderFactory.GetDbProvider(school_id.Value).LtiToolSave(loggedInUserId, groupXml, parameterXml, this);
    }

    protected override int DeleteObject(int loggedInUserId)
    {
      DbProviderFactory.GetDbProvider(school_id.Value).LtiToolDelete(loggedInUserId, 1, this.ToolId);
      return 0;
    }

    public static int GetLtiGroupId(int schoolId, int contextLabelId)
    {
      return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelId, "LT");
    }

    /// <summary>
    /// Returns one Groups element holding a single Data element. For a tool placed with context
    /// label 3, context value 120 and sort order 0, the Data element holds group_id from the
    /// lookup, context_label_id 3, context_value 120, selected 1 and sort_order 0. It returns an
    /// empty string when school_id is null; when any step throws, including the group id lookup,
    /// the catch clears the builder and passes the exception on to the caller.
    /// </summary>
    public string BuildSaveGroupXml()
    {
      StringBuilder xmlString = new System.Text.StringBuilder("");

      if (school_id != null)
      {
        XmlWriterSettings xmlSettings = new XmlWriterSettings
        {
          CheckCharacters = true
          ,
          CloseOutput = true
          ,
          OmitXmlDeclaration = true
        };

        using (XmlWriter xmlWriter = XmlWriter.Create(xmlString, xmlSettings))
        {
          try
          {
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Groups");

            xmlWriter.WriteStartElement("Data");
            xmlWriter.WriteAttributeString("group_id", GetLtiGroupId(school_id.Value, this.ContextLabelId).ToString());
            xmlWriter.WriteAttributeString("context_label_id", this.ContextLabelId.ToString());
            xmlWriter.WriteAttributeString("context_value", this.ContextValue.ToString());
            xmlWriter.WriteAttributeString("selected", "1");
            xmlWriter.WriteAttributeString("sort_order", this.SortOrder.ToString());
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
          }
          catch (Exception)
          {
            xmlString.Remove(0, xmlString.Length);
            throw;
          }
        }
      }

      return xmlString.ToString();
    }


    #endregion

	}
}
