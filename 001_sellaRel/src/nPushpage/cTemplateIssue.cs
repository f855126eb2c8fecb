/*
 * Describes a newsletter template issue and offers the static queries that list issues, templates,
 * volumes and dropdown items for one school; template rows reuse this same class. Every query
 * picks the school's provider through DbProviderFactory, casts any status enum to int, and returns
 * what cCBO builds. The status enums therefore double as the integer codes the provider receives,
 * with -1 meaning All throughout. Two helpers turn status enums into display text, and
 * TemplateActivate is the only call here that changes data.
 */
using System;
using quateBex;
using clEnum;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// Serialized through DataContractSerializer, which includes only DataMember properties; every
    /// property here is one.
    /// </summary>
    [DataContract]
    public class cTemplateIssue : BaseObj
    {
        #region Enumerated Values

        /// <summary>
        /// Sent is 0 and Not_Sent is 1, the reverse of their declaration order. IssuesGet casts
        /// these to int, so renumbering them changes what the query receives.
        /// </summary>
        public enum IssueStatuses
        {
	        All = -1,
	        Not_Sent = 1,
	        Sent = 0
        }

        /// <summary>
        /// All is -1, so it cannot clash with the real statuses 0 to 2.
        /// </summary>
        public enum PublishStatuses
        {
            All = -1,
	        Expired = 0,
	        Active = 1,
	        Future = 2
        }

        public enum TemplateStatuses
        {
	        All = -1,
	        Active = 1,
	        Inactive = 0
        }

        #endregion

        #region Data members
        
        private int _TemplateIssueID;
        /// <summary>
        /// Publish and expire dates start null, so an issue built in code has no dates until they
        /// are assigned.
        /// </summary>
        private DateTime? _PublishDate = null;
        private DateTime? _ExpireDate = null;
        private string _Title = null;

        private int? _TemplateID;
        private string _TemplateName;
        /// <summary>
        /// The template flag here and the issue's Active flag both start true, so a new object
        /// counts as active unless told otherwise.
        /// </summary>
        private bool _TemplateActive = true;
        private int _StyleID;
        private cEnum.PageTemplateEnum _PageTemplate;
        private int _IssueCount;
        private int _JobCount;
        private int _JobTestCount;
        private string _Volume;
        private string _VolumeIssue;
        private bool _Active = true;
        private bool _IsRunning;

        private bool _SendAccess; // Extra data, Whether the page's viewer should be able to send a job on this issue
        private bool _SendTestAccess; // Extra data, whether the page's viewer should be able to send a test on this issue
        #endregion

        #region Properties

        [DataMember, quateBex.DALColumn("ti_id")]
        public int TemplateIssueID
        {
            get { return _TemplateIssueID; }
            set { _TemplateIssueID = value; }
        }

        [DataMember, quateBex.DALColumn("publish_date")]
        public DateTime? PublishDate
        {
            get { return _PublishDate; }
            set { _PublishDate = value; }
        }

        [DataMember, quateBex.DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return _ExpireDate; }
            set { _ExpireDate = value; }
        }

        [DataMember, quateBex.DALColumn("ti_name")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DataMember, quateBex.DALColumn("ti_template_id")]
        public int? TemplateID
        {
            get { return _TemplateID; }
            set { _TemplateID = value; }
        }

        [DataMember, quateBex.DALColumn("template_name")]
        public string TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }

        [DataMember, quateBex.DALColumn("template_active_ind")]
        public bool TemplateActive
        {
            get { return _TemplateActive; }
            set { _TemplateActive = value; }
        }

        [DataMember, quateBex.DALColumn("style_id")]
        public int StyleID
        {
            get { return _StyleID; }
            set { _StyleID = value; }
        }

        [DataMember, quateBex.DALColumn("layout_id")]
        public cEnum.PageTemplateEnum PageTemplate
        {
            get { return _PageTemplate; }
            set { _PageTemplate = value; }
        }

        [DataMember, quateBex.DALColumn("issue_count")]
        public int IssueCount
        {
            get { return _IssueCount; }
            set { _IssueCount = value; }
        }

        [DataMember, quateBex.DALColumn("job_count")]
        public int JobCount
        {
            get { return _JobCount; }
            set { _JobCount = value; }
        }

        [DataMember, quateBex.DALColumn("test_count")]
        public int JobTestCount
        {
            get { return _JobTestCount; }
            set { _JobTestCount = value; }
        }

        [DataMember, quateBex.DALColumn("volume")]
        public string Volume
        {
            get { return _Volume; }
            set { _Volume = value; }
        }

        [DataMember, quateBex.DALColumn("issue")]
        public string VolumeIssue
        {
            get { return _VolumeIssue; }
            set { _VolumeIssue = value; }
        }

        [DataMember, quateBex.DALColumn("active_ind")]
        public bool Active
        {
            get { return _Active; }
            set { _Active = value; }
        }

        [DataMember, quateBex.DALColumn("is_running")]
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { _IsRunning = value; }
        }

        [DataMember, quateBex.DALColumn("send_access")]
        public bool SendAccess
        {
            get { return _SendAccess; }
            set { _SendAccess = value; }
        }

        [DataMember, quateBex.DALColumn("send_test_access")]
        public bool SendTestAccess
        {
            get { return _SendTestAccess; }
            set { _SendTestAccess = value; }
        }
        #endregion

        #region Methods
        #region Static (shared) methods

        /// <summary>
        /// Filters are passed by position: TemplateID, status as int, the date range, search text,
        /// volume and volume issue IDs, publish status as int, then the viewer. For example,
        /// IssueStatuses.All sends -1 and PublishStatuses.Future sends 2.
        /// </summary>
        public static List<cTemplateIssue> IssuesGet(int SchoolID, int TemplateID, IssueStatuses IssueStatus,
            DateTime StartDate, DateTime EndDate, string SearchText, int VolumeID, int VolumeIssueID, PublishStatuses PublishStatus, int ViewerID)
        {
	        return cCBO.FillList<cTemplateIssue>(
		        DbProviderFactory.GetDbProvider(SchoolID).PushpageIssuesGet(TemplateID, (int)IssueStatus, 
                StartDate, EndDate, SearchText, VolumeID, VolumeIssueID, (int)PublishStatus, ViewerID));
        }

        /// <summary>
        /// Template list filtered by TemplateStatuses cast to int, with -1 for all. The rows are
        /// built as cTemplateIssue objects.
        /// </summary>
        public static List<cTemplateIssue> TemplatesGet(int SchoolID, TemplateStatuses Status)
        {
	        return cCBO.FillList<cTemplateIssue>(
		        DbProviderFactory.GetDbProvider(SchoolID).PushpageTemplatesGet((int)Status));
        }

        /// <summary>
        /// Underscores become spaces: Not_Sent gives "Not Sent", while All and Sent come back
        /// unchanged. A value not declared in the enum yields its number as text.
        /// </summary>
        public static string IssueStatusFriendlyName(IssueStatuses IssueStatus)
        {
	        return IssueStatus.ToString().Replace("_", " ");
        }

        /// <summary>
        /// Same rule for template statuses. None of their names contains an underscore, so the
        /// result is just the member name.
        /// </summary>
        public static string TemplateStatusFriendlyName(TemplateStatuses TemplateStatus)
        {
	        return TemplateStatus.ToString().Replace("_", " ");
        }
        /// <summary>
        /// Gets Pushpage Templates for DDLB
        /// </summary>
        /// <param name="SchoolID"></param>
        /// <param name="ViewerID">Used to make sure that viewer has at least one tem plate issue assigned</param>
        /// <param name="RequireIssues">true if only templates containing issues are wanted</param>
        /// <returns></returns>
        public static List<sellaRel.nCommon.cDropdownItem> TemplatesDDLBGet(int SchoolID, int ViewerID, bool RequireIssues)
        {
	        return cCBO.FillList<sellaRel.nCommon.cDropdownItem>(
		        DbProviderFactory.GetDbProvider(SchoolID).PushpageTemplatesDDLBGet(ViewerID, RequireIssues));
        }

        public static List<sellaRel.nCommon.cDropdownItem> IssuesDDLBGet(int SchoolID, int TemplateID, int ViewerID)
        {
	        return cCBO.FillList<sellaRel.nCommon.cDropdownItem>(
		        DbProviderFactory.GetDbProvider(SchoolID).PushpageIssuesDDLBGet(TemplateID, ViewerID));
        }

        /// <summary>
        /// Unlike the other DDLB getters, this returns full cTemplateIssue rows instead of
        /// cDropdownItem.
        /// </summary>
        public static List<cTemplateIssue> IssuesPlusVolIssDDLBGet(int SchoolID, int TemplateID, int ViewerID)
        {
            return cCBO.FillList<cTemplateIssue>(
                DbProviderFactory.GetDbProvider(SchoolID).PushpageIssuesPlusVolIssDDLBGet(TemplateID, ViewerID));
        }
        /// <summary>
        /// Sets a template's active flag and passes along the modifying user. Nothing is returned,
        /// and no result from the provider call is read.
        /// </summary>
        public static void TemplateActivate(int SchoolID, int TemplateID, bool Active, int ModifyUserId)
        {
            DbProviderFactory.GetDbProvider(SchoolID).PushpageTemplateActivate(TemplateID, Active, ModifyUserId);

        }

        /// <summary>
        /// Takes only the school, so the volume list is not narrowed by template or viewer.
        /// </summary>
        public static List<sellaRel.nCommon.cDropdownItem> VolumeDDLBGet(int SchoolID)
        {
	        return cCBO.FillList<sellaRel.nCommon.cDropdownItem>(
		        DbProviderFactory.GetDbProvider(SchoolID).PushpageVolumeDDLBGet());
        }

        /// <summary>
        /// Likewise, the volume issue list is not tied to a chosen volume here.
        /// </summary>
        public static List<sellaRel.nCommon.cDropdownItem> VolumeIssueDDLBGet(int SchoolID)
        {
	        return cCBO.FillList<sellaRel.nCommon.cDropdownItem>(
		        DbProviderFactory.GetDbProvider(SchoolID).PushpageVolumeIssueDDLBGet());
        }

        #endregion
        #endregion
    }
}
