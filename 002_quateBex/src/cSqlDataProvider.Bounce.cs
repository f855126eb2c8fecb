/*
 * Reads and saves bounce handling for the current school. This covers the soft and hard bounce
 * thresholds, bounce worklists filtered by name and type, per-user bounce descriptions and
 * details, and updates to users' addresses and their bad markers. Two sets of procedures sit side
 * by side: the pd_pp_ worklist calls, and the bounce_worklist_ and auth_email_save combined calls.
 * The reader methods hand back an open reader for the caller to dispose, while
 * BounceDescriptionsGet returns a filled DataSet. Every call sends @school_id from SchoolId.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nPushpage;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
    {
        public System.Data.IDataReader BounceParametersGet()
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_parameters"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbcmd);
            }
        }

        public void BounceParametersUpdate(int loggedInUserID, IBounceParameter bounceParameters)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_ins_upd_bounce_param"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@numsoft", DbType.Int32, cNull.GetNull(bounceParameters.SoftBounceNumber));
                _db.AddInParameter(dbcmd, "@numhard", DbType.Int32, cNull.GetNull(bounceParameters.HardBounceNumber));
                _db.AddInParameter(dbcmd, "@subject_id_ind", DbType.Boolean, false);
                _db.AddInParameter(dbcmd, "@header_id_ind", DbType.Int32, bounceParameters.SendIDInHeader);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        /// <summary>
        /// The four int filters are sent unchanged, and only lastName passes through cNull.GetNull.
        /// </summary>
        public System.Data.IDataReader BounceWorklistGet(string lastName, int badType, int bounceType, int bounceValue, int jobID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_worklist"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@last_name", DbType.String, cNull.GetNull(lastName));
                _db.AddInParameter(dbcmd, "@bad_type", DbType.Int32, badType);
                _db.AddInParameter(dbcmd, "@bounce_type", DbType.Int32, bounceType);
                _db.AddInParameter(dbcmd, "@bounce_value", DbType.Int32, bounceValue);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                return _db.ExecuteReader(dbcmd);
            }
        }
        
        /// <summary>
        /// ExecuteDataSet reads every result set into memory before returning. Unlike the reader
        /// methods, nothing stays open, and the tables remain usable after the call.
        /// </summary>
        public System.Data.DataSet BounceDescriptionsGet(int UserID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_description"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteDataSet(dbcmd);
            }
        }

        /// <summary>
        /// The users payload is bound as DbType.String rather than DbType.Xml, so it reaches the
        /// procedure as plain text. loggedInUserID is recorded separately as the modifier.
        /// </summary>
        public void BounceWorklistUpdate(int loggedInUserID, string userXML)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_update_email_bad"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(dbcmd, "@users", DbType.String, userXML);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        public System.Data.IDataReader CombinedBouncesGet(string lastName, int communicationType, int bounceType, int emailType, int bounceCount)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.bounce_worklist_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@last_name", DbType.String, cNull.GetNull(lastName));
                _db.AddInParameter(dbcmd, "@communication_type", DbType.Int32, communicationType);
                _db.AddInParameter(dbcmd, "@bounce_type", DbType.Int32, bounceType);
                _db.AddInParameter(dbcmd, "@email_type", DbType.Int32, emailType);
                _db.AddInParameter(dbcmd, "@bounce_value", DbType.Int32, bounceCount);
                return _db.ExecuteReader(dbcmd);
            }
        }

        /// <summary>
        /// Narrows one user's bounces to a single communication type, bounce type and address. The
        /// email is sent as given, with no cNull.GetNull wrapping, unlike lastName in the list
        /// calls.
        /// </summary>
        public System.Data.IDataReader BounceDetailsGet(int userId, int communicationType, int bounceType, string email)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.bounce_worklist_details_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbcmd, "@communication_type", DbType.Int32, communicationType);
                _db.AddInParameter(dbcmd, "@bounce_type", DbType.Int32, bounceType);
                _db.AddInParameter(dbcmd, "@email_address", DbType.String, email);
                return _db.ExecuteReader(dbcmd);
            }
        }

        public void CombinedWorklistUpdate(int userId, string email, bool editEmail, string ccEmail,
            bool editCCEmail, bool toggleEmailBad, bool emailBad, bool toggleCCEmailBad, bool ccEmailBad)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.auth_email_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbcmd, "@email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(dbcmd, "@edit_email", DbType.Boolean, editEmail);
                _db.AddInParameter(dbcmd, "@cc_email", DbType.String, cNull.GetNull(ccEmail));
                _db.AddInParameter(dbcmd, "@edit_cc_email", DbType.Boolean, editCCEmail);
                _db.AddInParameter(dbcmd, "@toggle_email_bad", DbType.Boolean, toggleEmailBad);
                _db.AddInParameter(dbcmd, "@email_bad", DbType.Boolean, emailBad);
                _db.AddInParameter(dbcmd, "@toggle_cc_email_bad", DbType.Boolean, toggleCCEmailBad);
                _db.AddInParameter(dbcmd, "@cc_email_bad", DbType.Boolean, ccEmailBad);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(userId));

                _db.ExecuteNonQuery(dbcmd);
            }
        }
    }
}
