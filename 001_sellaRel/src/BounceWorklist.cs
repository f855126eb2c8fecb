/*
 * Business-layer row type and static entry points for one school's bounced-email worklist. Most
 * static methods resolve the school's data provider from DbProviderFactory by school id and cast
 * it to the pushpage interface. The query methods turn the returned IDataReader into a list of
 * BounceWorklist rows through cCBO.FillList. One method returns a raw DataTable, MailboxNameGet
 * returns a string through the school-info interface, and the update methods only forward their
 * arguments. BounceWorkListGet, BounceDescriptionsGet and both update methods log the action
 * against the school and acting user first; CombinedBouncesGet, BounceDetailsGet and
 * MailboxNameGet do not.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using clEnum.cEnum;
using quateBex;
using quateBex.nDalInterfaces;
namespace sellaRel
{
	namespace nPushpage
	{
        public class BounceWorklist : BaseObj
        {
            int _UserID;
            string _UserName;
            string _Email;
            string _EmailBad;
            bool _IsBad;
            bool _IsCC;
            int _BounceNumber;
            string _Subject;
            DateTime _SendDate;
            DateTime _SendTime;
            string _BounceType;
            string _BounceDescription;
            string _MessageType;
            int _BounceId;
            bool _IsUserEmail;
            /// <summary>
            /// Tagged with two column names, id and user_id, so one property can be matched
            /// whichever of the two a result set uses.
            /// </summary>
            [DALColumn("id"), DALColumn("user_id")]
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

            [DALColumn("username")]
            public string UserName
            {
                get
                {
                    return _UserName;
                }
                set
                {
                    _UserName = value;
                }
            }

            /// <summary>
            /// Matched by either the email or the email_address column.
            /// </summary>
            [DALColumn("email"), DALColumn("email_address")]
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

            [DALColumn("is_bad")]
            public bool IsBad
            {
                get
                {
                    return _IsBad;
                }
                set
                {
                    _IsBad = value;
                }
            }

            [DALColumn("cc_ind")]
            public bool IsCC
            {
                get
                {
                    return _IsCC;
                }
                set
                {
                    _IsCC = value;
                }
            }

            /// <summary>
            /// Matched by either the total_count or the num column.
            /// </summary>
            [DALColumn("total_count"), DALColumn("num")]
            public int BounceNumber
            {
                get
                {
                    return _BounceNumber;
                }
                set
                {
                    _BounceNumber = value;
                }
            }

            [DALColumn("subject")]
            public string Subject
            {
                get
                {
                    return _Subject;
                }
                set
                {
                    _Subject = value;
                }
            }

            /// <summary>
            /// Matched by send_date or bounce_date, so depending on the query it may hold either
            /// date. SendTime below is a separate DateTime tied to one column only.
            /// </summary>
            [DALColumn("send_date"), DALColumn("bounce_date")]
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

            [DALColumn("send_time")]
            public DateTime SendTime
            {
                get
                {
                    return _SendTime;
                }
                set
                {
                    _SendTime = value;
                }
            }

            [DALColumn("bounce_type")]
            public string BounceType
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

            [DALColumn("message_type")]
            public string MessageType
            {
                get
                {
                    return _MessageType;
                }
                set
                {
                    _MessageType = value;
                }
            }

            [DALColumn("bounce_id")]
            public int BounceId
            {
                get { return _BounceId; }
                set { _BounceId = value; }
            }

            [DALColumn("is_email_address")]
            public bool IsUserEmail
            {
                get { return _IsUserEmail; }
                set { _IsUserEmail = value; }
            }

            /// <summary>
            /// Logs a read, then passes every filter unchanged to the provider's BounceWorklistGet
            /// and converts each reader row into a BounceWorklist with cCBO.FillList. The int
            /// filters badType, bounceType, bounceValue and jobID are forwarded as given, so their
            /// meaning is set by the provider.
            /// </summary>
            public static System.Collections.Generic.List<BounceWorklist> BounceWorkListGet(int schoolId, int loggedInUserID, string lastName, int badType, int bounceType, int bounceValue, int jobID)
            {
                cLogger.LogBLAction(schoolId, loggedInUserID, "BounceWorkListGet", ActionType.Read);
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).BounceWorklistGet(lastName, badType, bounceType, bounceValue, jobID);
                return cCBO.FillList<BounceWorklist>(rdr);
            }

            /// <summary>
            /// Logs a read and returns only the first table of the DataSet the provider builds for
            /// UserID. The DataSet must hold at least one table, or Tables[0] throws.
            /// </summary>
            public static DataTable BounceDescriptionsGet(int schoolId, int loggedInUserID, int UserID)
            {
                cLogger.LogBLAction(schoolId, loggedInUserID, "BounceDescriptionsGet", ActionType.Read);
                DataSet ds = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).BounceDescriptionsGet(UserID);
                return ds.Tables[0];
            }

            /// <summary>
            /// Logs an update, then hands the whole XML batch and the acting user's id to the
            /// provider in a single call. Nothing is returned.
            /// </summary>
            public static void BounceWorklistUpdate(int schoolID, int loggedInuserID, string userXML)
            {
                cLogger.LogBLAction(schoolID, loggedInuserID, "BounceParametersUpdate", ActionType.Update);
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).BounceWorklistUpdate(loggedInuserID, userXML);
            }

            /// <summary>
            /// Uses the school-info provider interface rather than the pushpage one, and writes no
            /// log entry before returning the school's mailbox name.
            /// </summary>
            public static string MailboxNameGet(int schoolID)
            {
                return ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolID)).SchoolMailboxGet();
            }

            /// <summary>
            /// Unlike the worklist query, it takes no acting user and logs nothing. The five
            /// filters are forwarded unchanged, and each reader row becomes a BounceWorklist.
            /// </summary>
            public static System.Collections.Generic.List<BounceWorklist> CombinedBouncesGet(int schoolId, string lastName, int communicationType, int bounceType, int emailType, int bounceCount)
            {
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).CombinedBouncesGet(lastName, communicationType, bounceType, emailType, bounceCount);
                return cCBO.FillList<BounceWorklist>(rdr);
            }

            /// <summary>
            /// Fetches rows for one user id and email address, narrowed by communication type and
            /// bounce type. The rows are filled into the same BounceWorklist shape, without
            /// logging.
            /// </summary>
            public static System.Collections.Generic.List<BounceWorklist> BounceDetailsGet(int schoolId, int userId, int communicationType, int bounceType, string email)
            {
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).BounceDetailsGet(userId, communicationType, bounceType, email);
                return cCBO.FillList<BounceWorklist>(rdr);
            }

            /// <summary>
            /// Each edit or toggle flag travels paired with its value: editEmail with email,
            /// editCCEmail with ccEmail, toggleEmailBad with emailBad, toggleCCEmailBad with
            /// ccEmailBad. All are forwarded unchanged, so the provider decides what happens to a
            /// value whose flag is false.
            /// </summary>
            public static void CombinedWorklistUpdate(int schoolID, int loggedInuserID, int userId, string email, bool editEmail, string ccEmail, bool editCCEmail, bool toggleEmailBad, bool emailBad, bool toggleCCEmailBad, bool ccEmailBad)
            {
                cLogger.LogBLAction(schoolID, loggedInuserID, "BounceParametersUpdate", ActionType.Update);
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).CombinedWorklistUpdate(userId, email, editEmail, ccEmail, editCCEmail, toggleEmailBad, emailBad, toggleCCEmailBad, ccEmailBad);
            }
        }
	}
}
