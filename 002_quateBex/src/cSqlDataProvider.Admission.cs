/*
 * Builds and runs stored-procedure commands on the shared _db object for admissions records and
 * site panels. Every method except SitePanelUpdatePending sends the instance's SchoolId. Each
 * method creates a command for one procedure, binds its arguments, executes it inside a using
 * block, and returns one of four things: a scalar, an open reader the caller must read and close,
 * the caller's own panel id, or nothing. CreateOnlineAppAccount and ApplyNewCandidate run the same
 * procedure with different parameter sets. The first names a related person by name, email and
 * user name. The second makes the logged-in user the related person with the relationship fixed to
 * Self.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using clBusObjInterfaces = quateBex.nBusObjInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// Creates a candidate with a related contact given by name, email, relationship id and
        /// user name, and returns the first column of the first row the procedure yields. The
        /// direct (int) cast is an unboxing, so the scalar must be a boxed Int32. If no row comes
        /// back, the null scalar throws NullReferenceException. A decimal or long scalar throws
        /// InvalidCastException instead of converting.
        /// </summary>
        public int CreateOnlineAppAccount(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, string relFirstName, string relLastName, string relEmail, int relationshipId, string username, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_create_new_user"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@candidate_firstname", DbType.String, candidateFirstName);
                _db.AddInParameter(cmd, "@candidate_lastname", DbType.String, candidateLastName);
                _db.AddInParameter(cmd, "@candidate_dob", DbType.String, candidateDOB);
                _db.AddInParameter(cmd, "@candidate_nickname", DbType.String, cNull.GetNull(candidateNickName));
                _db.AddInParameter(cmd, "@entering_grade_id", DbType.Int32, enteringGradeId);
                _db.AddInParameter(cmd, "@entering_year", DbType.String, enteringYear);
                _db.AddInParameter(cmd, "@rel_firstname", DbType.String, relFirstName);
                _db.AddInParameter(cmd, "@rel_lastname", DbType.String, relLastName);
                _db.AddInParameter(cmd, "@rel_email", DbType.String, relEmail);
                _db.AddInParameter(cmd, "@relationship_id", DbType.Int32, relationshipId);
                _db.AddInParameter(cmd, "@rel_user_name", DbType.String, username);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                int userId = (int)_db.ExecuteScalar(cmd);
                return userId;
            }
        }

        public IDataReader ApplyNewCandidate(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, int loggedInUserId, int? prospectUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_create_new_user"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@candidate_firstname", DbType.String, candidateFirstName);
                _db.AddInParameter(cmd, "@candidate_lastname", DbType.String, candidateLastName);
                _db.AddInParameter(cmd, "@candidate_dob", DbType.String, candidateDOB);
                _db.AddInParameter(cmd, "@candidate_nickname", DbType.String, cNull.GetNull(candidateNickName));
                _db.AddInParameter(cmd, "@entering_grade_id", DbType.Int32, enteringGradeId);
                _db.AddInParameter(cmd, "@entering_year", DbType.String, enteringYear);
                _db.AddInParameter(cmd, "@rel_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@relationship_id", DbType.Int32, (int)nConstants.Relationship.Self);
                _db.AddInParameter(cmd, "@origin", DbType.Int32, (int)nConstants.AdmissionApplicationOrigin.Self);
                _db.AddInParameter(cmd, "@candidate_user_id", DbType.Int32, cNull.GetNull(prospectUserId));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Returns the admission option rows for the current SchoolId as an open reader, which the
        /// caller must read and then close.
        /// </summary>
        public IDataReader AdmissionOptionsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_school_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Writes the school-wide admission options from the options object. The modifier id comes
        /// from options.last_modify_user_id rather than from a separate argument.
        /// </summary>
        public void AdmissionOptionsSave(nBusObjInterfaces.nAdmissions.IAdmissionOptions options)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_school_options_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@begin_month", DbType.Int32, options.BeginMonth);
                _db.AddInParameter(cmd, "@view_other_staff_ind", DbType.Boolean, options.ViewOtherStaffInd);
                _db.AddInParameter(cmd, "@progress_text", DbType.String, cNull.GetNull(options.CandidateProgressText));
                // @onBoard_ind does not come from options; it is always
                // AdmissionOnBoard.IncludeAll.
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, options.last_modify_user_id);
                _db.AddInParameter(cmd, "@decision_text", DbType.String, cNull.GetNull(options.CandidateDecisionText));
                // FieldsToNull is flattened by cNull.ConvertToCommaSepString into a single string,
                // so the procedure receives one comma-separated value rather than a list.
                _db.AddInParameter(cmd, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(options.FieldsToNull)));

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// This overload calls the plural references procedure and filters only by prospect
        /// instance. The overload below calls a different, singular procedure and also narrows by
        /// referenceId.
        /// </summary>
        public IDataReader ProspectReferenceGet(int prospectInstanceId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_prospect_references_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader ProspectReferenceGet(int prospectInstanceId, int referenceId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_prospect_reference_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@reference_id", DbType.Int32, referenceId);

                return _db.ExecuteReader(cmd);
            }
        }

        public void ProspectReferenceDelete(int prospectInstanceId, int referenceId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_adm_prospect_reference_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@reference_id", DbType.Int32, referenceId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Runs dbo.site_panel_delete for one panel and returns the panel id taken from the
        // argument, not a value produced by the database. sitePanel.SitePanelId must have a value:
        // reading .Value on a null id throws InvalidOperationException while parameters are built,
        // before any database call is made.
        public int SitePanelDelete(int loggedInUser, clBusObjInterfaces.nPageEngine.ISitePanel sitePanel)
        {
            int sitePanelId;

            using (DbCommand sitePanelDeleteCmd = this._db.GetStoredProcCommand("dbo.site_panel_delete"))
            {
                this._db.AddInParameter(sitePanelDeleteCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(sitePanelDeleteCmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                _db.ExecuteNonQuery(sitePanelDeleteCmd);
                // The id is copied only after ExecuteNonQuery returns, so a delete that throws
                // leaves the using block without returning anything.
                sitePanelId = sitePanel.SitePanelId.Value;
            }

            return sitePanelId;
        }

        // Sends a pending action code for one site panel through
        // dbo.site_panel_activate_delete_pending and records loggedInUser as the last modifier.
        // The action integer is passed unchanged as @pending_action, with no range check here. As
        // in SitePanelDelete, the return value is the caller's own SitePanelId, and a null id
        // throws before the command runs. Unlike the delete, no @school_id is sent.
        public int SitePanelUpdatePending(int loggedInUser, clBusObjInterfaces.nPageEngine.ISitePanel sitePanel, int action)
        {
            int sitePanelId;

            using (DbCommand sitePanelDeleteCmd = this._db.GetStoredProcCommand("dbo.site_panel_activate_delete_pending"))
            {
                this._db.AddInParameter(sitePanelDeleteCmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                this._db.AddInParameter(sitePanelDeleteCmd, "@pending_action", DbType.Int32, action);
                this._db.AddInParameter(sitePanelDeleteCmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(sitePanelDeleteCmd);
                sitePanelId = sitePanel.SitePanelId.Value;
            }

            return sitePanelId;
        }
    }
}
