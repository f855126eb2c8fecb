/*
 * Models one detail row of a pushpage job report and provides static queries that return lists of
 * such rows: users sent, users read, emails sent, emails bounced, opt-outs, clicks, per-link
 * clicks, unhandled bounces and resend candidates. Every static method gets the school's provider
 * from DbProviderFactory.GetDbProvider, casts it to IDbDataProviderForPushpage, calls one provider
 * method and passes the resulting reader straight to cCBO.FillList or FillType. The class holds no
 * static state and writes no cLogger entries, so each call stands alone. Two of the methods
 * produce cJob objects instead of cJobDetails.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// A flat set of properties that spans recipient, bounce, link-click, opt-out and date columns.
    /// Each property name is paired with a column name through DALColumn.
    /// </summary>
    public class cJobDetails : BaseObj
    {

        private int _LogID;
        [DALColumn("log_id")]
        public int LogID
        {
            get
            {
                return _LogID;
            }
            set
            {
                _LogID = value;
            }
        }

        private int _UserID;
        [DALColumn("user_id")]
        public int UserID
        {
            get
            {
                return _UserID;
            }
            set
            {
                _UserID = value;
            }
        }

        private string _FirstName;
        [DALColumn("firstname")]
        public string FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                _FirstName = value;
            }
        }

        private string _LastName;
        [DALColumn("lastname")]
        public string LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                _LastName = value;
            }
        }

        private string _Roles;
        [DALColumn("roles")]
        public string Roles
        {
            get
            {
                return _Roles;
            }
            set
            {
                _Roles = value;
            }
        }

        /// <summary>
        /// ViewedDate and the other DateTime properties in this class are non-nullable. When never
        /// assigned they hold DateTime.MinValue, not null.
        /// </summary>
        private DateTime _ViewedDate;
        [DALColumn("viewed_date")]
        public DateTime ViewedDate
        {
            get
            {
                return _ViewedDate;
            }
            set
            {
                _ViewedDate = value;
            }
        }

        private string _Email;
        [DALColumn("email")]
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                _Email = value;
            }
        }

        /// <summary>
        /// BounceType is a plain int, and no enum for its values is declared here.
        /// </summary>
        private int _BounceType;
        [DALColumn("bounce_type")]
        public int BounceType
        {
            get
            {
                return _BounceType;
            }
            set
            {
                _BounceType = value;
            }
        }

        private string _BounceDescription;
        [DALColumn("bounce_description")]
        public string BounceDescription
        {
            get
            {
                return _BounceDescription;
            }
            set
            {
                _BounceDescription = value;
            }
        }

        /// <summary>
        /// EmailBad is a string, not a bool, even though Bounced and OptedOut are bools.
        /// </summary>
        private string _EmailBad;
        [DALColumn("email_bad")]
        public string EmailBad
        {
            get
            {
                return _EmailBad;
            }
            set
            {
                _EmailBad = value;
            }
        }

        /// <summary>
        /// HardCount and SoftCount are ints filled from the hard_count and soft_count columns.
        /// </summary>
        private int _HardCount;
        [DALColumn("hard_count")]
        public int HardCount
        {
            get
            {
                return _HardCount;
            }
            set
            {
                _HardCount = value;
            }
        }

        private int _SoftCount;
        [DALColumn("soft_count")]
        public int SoftCount
        {
            get
            {
                return _SoftCount;
            }
            set
            {
                _SoftCount = value;
            }
        }

        private int _LinkLabelID;
        [DALColumn("link_label_id")]
        public int LinkLabelID
        {
            get
            {
                return _LinkLabelID;
            }
            set
            {
                _LinkLabelID = value;
            }
        }

        /// <summary>
        /// The property name differs from its column: QueryString reads query_desc. The same
        /// applies to Description (label_desc), Path (path_name) and SendDate (sent_date).
        /// </summary>
        private string _QueryString;
        [DALColumn("query_desc")]
        public string QueryString
        {
            get
            {
                return _QueryString;
            }
            set
            {
                _QueryString = value;
            }
        }

        private string _Description;
        [DALColumn("label_desc")]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        private string _Path;
        [DALColumn("path_name")]
        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
            }
        }
        /// <summary>
        /// SSLInd is a bool that sits beside DomainName and Path in this record.
        /// </summary>
        private bool _SSLInd;
        [DALColumn("ssl_ind")]
        public bool SSLInd
        {
            get
            {
                return _SSLInd;
            }
            set
            {
                _SSLInd = value;
            }
        }

        private string _DomainName;
        [DALColumn("domain_name")]
        public string DomainName
        {
            get
            {
                return _DomainName;
            }
            set
            {
                _DomainName = value;
            }
        }

        private int _ClickCount;
        [DALColumn("click_count")]
        public int ClickCount
        {
            get
            {
                return _ClickCount;
            }
            set
            {
                _ClickCount = value;
            }
        }

        private DateTime _SendDate;
        [DALColumn("sent_date")]
        public DateTime SendDate
        {
            get
            {
                return _SendDate;
            }
            set
            {
                _SendDate = value;
            }
        }

        private DateTime _LogDate;
        [DALColumn("log_date")]
        public DateTime LogDate
        {
            get
            {
                return _LogDate;
            }
            set
            {
                _LogDate = value;
            }
        }

        /// <summary>
        /// Grouped is an int, not a bool.
        /// </summary>
        private int _Grouped;
        [DALColumn("grouped")]
        public int Grouped
        {
            get
            {
                return _Grouped;
            }
            set
            {
                _Grouped = value;
            }
        }

        private bool _OptedOut;
        [DALColumn("opted_out")]
        public bool OptedOut
        {
            get
            {
                return _OptedOut;
            }
            set
            {
                _OptedOut = value;
            }
        }

        private DateTime _OptOutDate;
        [DALColumn("opt_out_date")]
        public DateTime OptOutDate
        {
            get
            {
                return _OptOutDate;
            }
            set
            {
                _OptOutDate = value;
            }
        }

        private bool _Bounced;
        [DALColumn("bounced")]
        public bool Bounced
        {
            get
            {
                return _Bounced;
            }
            set
            {
                _Bounced = value;
            }
        }

        private DateTime _BounceDate;
        [DALColumn("bounce_date")]
        public DateTime BounceDate
        {
            get
            {
                return _BounceDate;
            }
            set
            {
                _BounceDate = value;
            }
        }

        /// <summary>
        /// Name has no DALColumn tag, unlike the other properties in this class.
        /// </summary>
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// CCInd is a bool read from cc_ind.
        /// </summary>
        private bool _CCInd;
        [DALColumn("cc_ind")]
        public bool CCInd
        {
            get
            {
                return _CCInd;
            }
            set
            {
                _CCInd = value;
            }
        }

        /// <summary>
        /// The cast to IDbDataProviderForPushpage throws InvalidCastException if the school's
        /// provider does not implement that interface. The same cast appears in every method below.
        /// </summary>
        public static List<cJobDetails> JobUsersSentGet(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobUsersSentGet(jobID, viewerID,filterJobID));
        }

        /// <summary>
        /// Same shape as JobUsersSentGet; only the provider method differs.
        /// </summary>
        public static List<cJobDetails> JobUsersReadGet(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobUsersReadGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// JobUsersEmailsSent and JobUsersEmailsBounced follow the same path, calling
        /// PushpageJobEmailsSentGet and PushpageJobEmailsBouncedGet.
        /// </summary>
        public static List<cJobDetails> JobUsersEmailsSent(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobEmailsSentGet(jobID, viewerID, filterJobID));
        }

        public static List<cJobDetails> JobUsersEmailsBounced(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobEmailsBouncedGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// JobOptOuts and JobClicks also take jobID, viewerID and filterJobID and fill cJobDetails
        /// lists.
        /// </summary>
        public static List<cJobDetails> JobOptOuts(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobOptOuts(jobID, viewerID, filterJobID));
        }

        public static List<cJobDetails> JobClicks(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobClicksGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// Returns a single cJob through FillType, not a cJobDetails list.
        /// </summary>
        public static cJob JobSummmaryGet(int SchoolID, int jobID, int viewerID, int filterJobID)
        {
            return cCBO.FillType<cJob>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobSummaryGet(jobID, viewerID, filterJobID));
        }

        /// <summary>
        /// Takes linkLabelID on top of the usual job, viewer and filter IDs, and passes it to the
        /// provider second.
        /// </summary>
        public static List<cJobDetails> JobUserClicksGet(int SchoolID, int jobID, int linkLabelID, int viewerID, int filterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobUserClicksGet(jobID, linkLabelID, viewerID, filterJobID));
        }

        /// <summary>
        /// Fills a list of cJob rather than cJobDetails.
        /// </summary>
        public static List<cJob> JobResendsGet(int SchoolID, int jobID, int viewerID, int FilterJobID)
        {
            return cCBO.FillList<cJob>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobResendsGet(jobID, viewerID, FilterJobID));
        }

        /// <summary>
        /// Same parameters and fill path as the other job queries, calling
        /// PushpageJobUnhandledBounceGet.
        /// </summary>
        public static List<cJobDetails> JobUnhandledBounceGet(int SchoolID, int jobID, int viewerID, int FilterJobID)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobUnhandledBounceGet(jobID, viewerID, FilterJobID));
        }

        /// <summary>
        /// Has a different parameter set from the other queries: no viewerID or filterJobID, but
        /// filter, search and show are forwarded in that order.
        /// </summary>
        public static List<cJobDetails> JobResendUsersGet(int SchoolID, int jobID, int filter, string search, int show)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobResendUsersGet(jobID, filter, search, show));
        }



        /// <summary>
        /// Passes userXML through as a string, and the provider reads the job's users with it.
        /// </summary>
        public static List<cJobDetails> JobResendUpdatedUsersGet(int SchoolID, int jobID, string userXML)
        {
            return cCBO.FillList<cJobDetails>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobResendUpdatedUsersGet(jobID, userXML));
        }

       

    }
}
