/*
 * Describes one row of a mailing job's per-recipient report and supplies the static queries that
 * produce those rows. One class serves every report: sent, read, emailed, bounced, opted out,
 * clicked and resend candidates. That is why it holds bounce, click, opt-out and resend fields
 * side by side. Each static method selects the school's provider through DbProviderFactory,
 * forwards its remaining arguments unchanged to a single provider method, and hands the result to
 * cCBO for conversion. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// DataContract plus DataMember on each property means DataContractSerializer writes exactly
    /// these properties, including Name, which has no database column.
    /// </summary>
    [DataContract]
    public class cJobDetails : BaseObj
    {
        private int _LogID;
        private int _UserID;
        private string _FirstName;
        private string _LastName;
        private string _Roles;
        /// <summary>
        /// Plain DateTime fields cannot hold null, so a date that is never assigned reads as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _ViewedDate;
        private string _Email;
        private int _BounceType;
        private string _BounceDescription;
        private string _EmailBad;
        private int _HardCount;
        private int _SoftCount;
        private int _LinkLabelID;
        private string _QueryString;
        private string _Description;
        private string _Path;
        private bool _SSLInd;
        private string _DomainName;
        private int _ClickCount;
        private DateTime _SendDate;
        private DateTime _LogDate;
        private int _Grouped;
        private bool _OptedOut;
        private DateTime _OptOutDate;
        private bool _Bounced;
        private DateTime _BounceDate;
        private string _Name;
        private bool _CCInd;

        [DataMember, quateBex.DALColumn("log_id")]
        public int LogID
        {
            get { return _LogID; }
            set { _LogID = value; }
        }

        [DataMember, quateBex.DALColumn("user_id")]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        [DataMember, quateBex.DALColumn("firstname")]
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        [DataMember, quateBex.DALColumn("lastname")]
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        [DataMember, quateBex.DALColumn("roles")]
        public string Roles
        {
            get { return _Roles; }
            set { _Roles = value; }
        }

        [DataMember, quateBex.DALColumn("viewed_date")]
        public DateTime ViewedDate
        {
            get { return _ViewedDate; }
            set { _ViewedDate = value; }
        }

        [DataMember, quateBex.DALColumn("email")]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        [DataMember, quateBex.DALColumn("bounce_type")]
        public int BounceType
        {
            get { return _BounceType; }
            set { _BounceType = value; }
        }

        [DataMember, quateBex.DALColumn("bounce_description")]
        public string BounceDescription
        {
            get { return _BounceDescription; }
            set { _BounceDescription = value; }
        }

        [DataMember, quateBex.DALColumn("email_bad")]
        public string EmailBad
        {
            get { return _EmailBad; }
            set { _EmailBad = value; }
        }

        [DataMember, quateBex.DALColumn("hard_count")]
        public int HardCount
        {
            get { return _HardCount; }
            set { _HardCount = value; }
        }

        [DataMember, quateBex.DALColumn("soft_count")]
        public int SoftCount
        {
            get { return _SoftCount; }
            set { _SoftCount = value; }
        }

        [DataMember, quateBex.DALColumn("link_label_id")]
        public int LinkLabelID
        {
            get { return _LinkLabelID; }
            set { _LinkLabelID = value; }
        }

        /// <summary>
        /// Property name and column differ here: QueryString is tied to query_desc, and Description
        /// below to label_desc.
        /// </summary>
        [DataMember, quateBex.DALColumn("query_desc")]
        public string QueryString
        {
            get { return _QueryString; }
            set { _QueryString = value; }
        }

        [DataMember, quateBex.DALColumn("label_desc")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DataMember, quateBex.DALColumn("path_name")]
        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        [DataMember, quateBex.DALColumn("ssl_ind")]
        public bool SSLInd
        {
            get { return _SSLInd; }
            set { _SSLInd = value; }
        }

        [DataMember, quateBex.DALColumn("domain_name")]
        public string DomainName
        {
            get { return _DomainName; }
            set { _DomainName = value; }
        }

        [DataMember, quateBex.DALColumn("click_count")]
        public int ClickCount
        {
            get { return _ClickCount; }
            set { _ClickCount = value; }
        }

        /// <summary>
        /// SendDate reads the sent_date column, not a send_date one.
        /// </summary>
        [DataMember, quateBex.DALColumn("sent_date")]
        public DateTime SendDate
        {
            get { return _SendDate; }
            set { _SendDate = value; }
        }

        [DataMember, quateBex.DALColumn("log_date")]
        public DateTime LogDate
        {
            get { return _LogDate; }
            set { _LogDate = value; }
        }

        [DataMember, quateBex.DALColumn("grouped")]
        public int Grouped
        {
            get { return _Grouped; }
            set { _Grouped = value; }
        }

        [DataMember, quateBex.DALColumn("opted_out")]
        public bool OptedOut
        {
            get { return _OptedOut; }
            set { _OptedOut = value; }
        }

        [DataMember, quateBex.DALColumn("opt_out_date")]
        public DateTime OptOutDate
        {
            get { return _OptOutDate; }
            set { _OptOutDate = value; }
        }

        [DataMember, quateBex.DALColumn("bounced")]
        public bool Bounced
        {
            get { return _Bounced; }
            set { _Bounced = value; }
        }

        [DataMember, quateBex.DALColumn("bounce_date")]
        public DateTime BounceDate
        {
            get { return _BounceDate; }
            set { _BounceDate = value; }
        }

        /// <summary>
        /// The only property without a DALColumn attribute, so no column name is given for it; it
        /// still travels as a DataMember.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DataMember, quateBex.DALColumn("cc_ind")]
        public bool CCInd
        {
            get { return _CCInd; }
            set { _CCInd = value; }
        }


        /// <summary>
        /// Recipients the job was sent to. viewerID and filterJobID go to the provider as they are;
        /// this layer applies no filtering of its own.
        /// </summary>
        static public List<cJobDetails> JobUsersSentGet(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobUsersSentGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// Same argument order as the sent list, but it calls the read query.
        /// </summary>
        static public List<cJobDetails> JobUsersReadGet(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobUsersReadGet(jobID, viewerID, filterJobID));
        }

         /// <summary>
         /// Despite the JobUsers prefix, this calls PushpageJobEmailsSentGet, a different provider
         /// query from the one JobUsersSentGet uses.
         /// </summary>
         static public List<cJobDetails> JobUsersEmailsSent(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobEmailsSentGet(jobID, viewerID, filterJobID));
        }


        /// <summary>
        /// Each of these report calls passes jobID, viewerID and filterJobID to the provider in
        /// that order. Swapping two of the int arguments still compiles but asks for different
        /// data.
        /// </summary>
        static public List<cJobDetails> JobUsersEmailsBounced(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobEmailsBouncedGet(jobID, viewerID, filterJobID));
        }

        static public List<cJobDetails> JobOptOuts(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobOptOuts(jobID, viewerID, filterJobID));
        }

        static public List<cJobDetails> JobClicks(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobClicksGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// Lives on cJobDetails but returns a single cJob summary built by FillType, not a list of
        /// detail rows.
        /// </summary>
        static public cJob JobSummmaryGet(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillType<cJob>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobSummaryGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// Narrows the click report to one link. linkLabelID sits between jobID and viewerID, both
        /// here and in the provider call.
        /// </summary>
        static public List<cJobDetails> JobUserClicksGet(int SchoolID, int jobID, int linkLabelID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageJobUserClicksGet(jobID, linkLabelID, viewerID, filterJobID));
        }

        /// <summary>
        /// Returns a list of cJob rather than detail rows. FilterJobID is passed in the same
        /// position as filterJobID elsewhere.
        /// </summary>
        static public List<cJob> JobResendsGet(int SchoolID, int jobID, int viewerID, int FilterJobID)
        {
            return cCBO.FillList<cJob>(DbProviderFactory.GetDbProvider(SchoolID).PushpageJobResendsGet(jobID, viewerID, FilterJobID));
        }
        /// <summary>
        /// Same three-ID call shape as the bounce report, but it feeds a different provider query.
        /// </summary>
        static public List<cJobDetails> JobUnhandledBounceGet(int SchoolID, int jobID, int viewerID, int FilterJobID)
        {
            return cCBO.FillList<cJobDetails>(DbProviderFactory.GetDbProvider(SchoolID).PushpageJobUnhandledBounceGet(jobID, viewerID, FilterJobID));
        }
        /// <summary>
        /// The resend recipient list takes no viewer ID. filter, search and show are forwarded in
        /// that order, and search is passed even when null or empty, leaving its handling to the
        /// provider.
        /// </summary>
        static public List<cJobDetails> JobResendUsersGet(int SchoolID, int jobID, int filter, string search, int show)
        {
            return cCBO.FillList<cJobDetails>(DbProviderFactory.GetDbProvider(SchoolID).PushpageJobResendUsersGet(jobID, filter, search, show));
        }
        /// <summary>
        /// userXML goes to the provider as a raw string. Nothing here builds, checks or escapes it,
        /// so the caller must supply XML in the shape the query expects.
        /// </summary>
        static public List<cJobDetails> JobResendUpdatedUsersGet(int SchoolID, int jobID, string userXML)
        {
            return cCBO.FillList<cJobDetails>(DbProviderFactory.GetDbProvider(SchoolID).PushpageJobResendUpdatedUsersGet(jobID, userXML));
        }

      
    }
}
