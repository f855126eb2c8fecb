/*
 * Reads and updates Pushpage templates, issues and volume lists for one school. Each static method
 * looks up that school's provider through DbProviderFactory and casts it to
 * IDbDataProviderForPushpage. It passes its filters, with enum arguments cast to Int32, and for
 * queries lets cCBO.FillList turn the returned rows into objects by matching DALColumn names.
 * cTemplateIssue serves both as an issue row and as a template row, while dropdown queries give
 * cDropdownItem lists. Two helpers turn status enum names into display text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nCommon;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// Setters only store values and do no checks; each property maps to the column named in its
    /// DALColumn attribute.
    /// </summary>
    public class cTemplateIssue : BaseObj
    {
        #region Enums
        /// <summary>
        /// Cast to Int32 and passed as the publish filter of IssuesGet, with All sent as -1.
        /// </summary>
        public enum PublishStatuses : int
        {
            All = -1,
            Expired = 0,
            Active = 1,
            Future = 2
        }
        #endregion

        #region Declares
        private Int32 _TemplateIssueID;
        private DateTime? _PublishDate;
        private DateTime? _ExpireDate;
        private String _Title;
        private Int32? _TemplateID;
        private String _TemplateName;
        /// <summary>
        /// Starts true, so an instance created in code counts as active until set otherwise;
        /// _Active starts the same way.
        /// </summary>
        private Boolean _TemplateActive = true;
        private Int32 _StyleID;
        private cEnum.PageTemplateEnum _PageTemplate;
        private Int32 _IssueCount;
        private Int32 _JobCount;
        private Int32 _JobTestCount;
        private String _Volume;
        private String _VolumeIssue;
        private Boolean _Active = true;
        private Boolean _IsRunning = false;
        private Boolean _SendAccess = false;
        private Boolean _SendTestAccess = false;
        #endregion

        #region Properties
        [DALColumn("ti_id")]
        public Int32 TemplateIssueID
        {
            get { return _TemplateIssueID; }
            set { _TemplateIssueID = value; }
        }
        [DALColumn("publish_date")]
        public DateTime? PublishDate
        {
            get { return _PublishDate; }
            set { _PublishDate = value; }
        }
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return _ExpireDate; }
            set { _ExpireDate = value; }
        }
        [DALColumn("ti_name")]
        public String Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        [DALColumn("ti_template_id")]
        public Int32? TemplateID
        {
            get { return _TemplateID; }
            set { _TemplateID = value; }
        }
        [DALColumn("template_name")]
        public String TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }
        [DALColumn("template_active_ind")]
        public Boolean TemplateActive
        {
            get { return _TemplateActive; }
            set { _TemplateActive = value; }
        }
        [DALColumn("style_id")]
        public Int32 StyleID
        {
            get { return _StyleID; }
            set { _StyleID = value; }
        }
        /// <summary>
        /// Filled from the layout_id column, though the property is typed as a page template enum.
        /// </summary>
        [DALColumn("layout_id")]
        public cEnum.PageTemplateEnum PageTemplate
        {
            get { return _PageTemplate; }
            set { _PageTemplate = value; }
        }
        [DALColumn("issue_count")]
        public Int32 IssueCount
        {
            get { return _IssueCount; }
            set { _IssueCount = value; }
        }
        [DALColumn("job_count")]
        public Int32 JobCount
        {
            get { return _JobCount; }
            set { _JobCount = value; }
        }
        [DALColumn("test_count")]
        public Int32 JobTestCount
        {
            get { return _JobTestCount; }
            set { _JobTestCount = value; }
        }
        [DALColumn("volume")]
        public String Volume
        {
            get { return _Volume; }
            set { _Volume = value; }
        }
        [DALColumn("issue")]
        public String VolumeIssue
        {
            get { return _VolumeIssue; }
            set { _VolumeIssue = value; }
        }
        [DALColumn("active_ind")]
        public Boolean Active
        {
            get { return _Active; }
            set { _Active = value; }
        }
        [DALColumn("is_running")]
        public Boolean IsRunning
        {
            get { return _IsRunning; }
            set { _IsRunning = value; }
        }
        [DALColumn("send_access")]
        public Boolean SendAccess
        {
            get { return _SendAccess; }
            set { _SendAccess = value; }
        }
        [DALColumn("send_test_access")]
        public Boolean SendTestAccess
        {
            get { return _SendTestAccess; }
            set { _SendTestAccess = value; }
        }
        #endregion

        #region Methods
        public static List<cTemplateIssue> IssuesGet(Int32 SchoolID, Int32 TemplateID, IssueStatuses IssueStatus, DateTime StartDate, DateTime EndDate, String SearchText, Int32 VolumeID, Int32 VolumeIssueID, PublishStatuses PublishStatus, Int32 ViewerID)
        {
            // The argument order must match the provider method; IssueStatus and PublishStatus
            // reach it as plain integers.
            return cCBO.FillList<cTemplateIssue>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageIssuesGet(TemplateID, (Int32)IssueStatus, StartDate, EndDate, SearchText, VolumeID, VolumeIssueID, (Int32)PublishStatus, ViewerID));
        }

        /// <summary>
        /// Returns templates as cTemplateIssue objects, reusing this class's DALColumn mappings
        /// rather than a separate template type.
        /// </summary>
        public static List<cTemplateIssue> TemplatesGet(Int32 SchoolID, TemplateStatuses Status)
        {
            return cCBO.FillList<cTemplateIssue>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageTemplatesGet((Int32)Status));
        }

        /// <summary>
        /// Replaces each underscore with a space, so Not_Sent becomes "Not Sent" and names without
        /// underscores come back unchanged.
        /// </summary>
        public static String IssueStatusFriendlyName(IssueStatuses IssueStatus)
        {
            return IssueStatus.ToString().Replace("_", " ");
        }

        public static String TemplateStatusFriendlyName(TemplateStatuses TemplateStatus)
        {
            return TemplateStatus.ToString().Replace("_", " ");
        }

        /// <summary>
        /// Cast to Int32 before reaching the provider: Active 1, Inactive 0, All -1.
        /// </summary>
        public enum TemplateStatuses : int
        {
            All = -1,
            Active = 1,
            Inactive = 0
        }

        /// <summary>
        /// Not_Sent is 1 and Sent is 0, so the provider gets 1 for issues not yet sent; All goes as
        /// -1.
        /// </summary>
        public enum IssueStatuses : int
        {
            All = -1,
            Not_Sent = 1,
            Sent = 0
        }

        /// <summary>
        /// RequireIssues is passed through unchanged; this method does no filtering of its own.
        /// </summary>
        public static List<cDropdownItem> TemplatesDDLBGet(Int32 SchoolID, Int32 ViewerID, Boolean RequireIssues)
        {
            return cCBO.FillList<cDropdownItem>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageTemplatesDDLBGet(ViewerID, RequireIssues));
        }

        public static List<cDropdownItem> IssuesDDLBGet(Int32 SchoolID, Int32 TemplateID, Int32 ViewerID)
        {
            return cCBO.FillList<cDropdownItem>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageIssuesDDLBGet(TemplateID, ViewerID));
        }

        /// <summary>
        /// Unlike IssuesDDLBGet, this fills full cTemplateIssue objects rather than cDropdownItem
        /// pairs, so callers can read any mapped property the result carries.
        /// </summary>
        public static List<cTemplateIssue> IssuesPlusVolIssDDLBGet(Int32 SchoolID, Int32 TemplateID, Int32 ViewerID)
        {
            return cCBO.FillList<cTemplateIssue>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageIssuesPlusVolIssDDLBGet(TemplateID, ViewerID));
        }

        /// <summary>
        /// Passes Active and ModifyUserId straight to the provider and returns nothing, so callers
        /// get no confirmation from this method.
        /// </summary>
        public static void TemplateActivate(Int32 SchoolID, Int32 TemplateID, Boolean Active, Int32 ModifyUserId)
        {
            ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageTemplateActivate(TemplateID, Active, ModifyUserId);
        }

        /// <summary>
        /// Neither volume list takes a template or viewer filter; SchoolID only chooses which
        /// provider answers.
        /// </summary>
        public static List<cDropdownItem> VolumeDDLBGet(Int32 SchoolID)
        {
            return cCBO.FillList<cDropdownItem>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageVolumeDDLBGet());
        }

        public static List<cDropdownItem> VolumeIssueDDLBGet(Int32 SchoolID)
        {
            return cCBO.FillList<cDropdownItem>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageVolumeIssueDDLBGet());
        }
        #endregion
    }
}
