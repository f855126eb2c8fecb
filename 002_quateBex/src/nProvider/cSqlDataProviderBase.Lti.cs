/*
 * Wraps SQL Server stored procedures for three areas: LTI providers, tools, placements and grade
 * results; links to the Connect RE integration; and the school's medical lookup lists. Every
 * method follows one path: get a stored-procedure command from the shared _db object, bind
 * SchoolId as @school_id so the call is scoped to the current school, bind the remaining
 * arguments, execute, and hand back one of four things: an open reader, a buffered DataSet, an
 * output parameter value, or a list of ids read from the rows. The methods keep no state of their
 * own between calls, so they can be called in any order. The only shared inputs are _db and
 * SchoolId. Each method is one member of the data-provider interfaces this partial class
 * implements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nAdmProfileSettings;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nSsatb;
using quateBex.nDalInterfaces;
using clEnum;

namespace quateBex.nProvider {
    /// <summary>
    /// cSqlDataProviderBase is the base class for all Data Provider classes used for accessing SQL Server data sources.
    /// </summary>
    public abstract partial class cSqlDataProviderBase : IDbDataProviderForAdvisory, IDbDataProviderForAdmProfileSettings, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmChecklist, IDbDataProviderForEnrollment, IDbDataProviderForEnrollmentContract, IDbDataProviderForIntermediateLM, IDbDataProviderForLti, IDbDataProviderForConnectRE, IDbDataProviderForMedical, IDbDataProviderForProspectChecklist, IDbDataProviderForSchedule, IDbDataProviderForSchoolForm, IDbDataProviderForPaymentServices, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb, IDbDataProviderForVenue, IDbDataProviderForFinancials {

        #region Lti and ConnectRE
        /// <summary>
        /// ltiAuditOutcome wraps the lti_auditlog_outcome database stored procedure, which records an LTI outcome audit entry and returns a DataReader of the result.
        /// </summary>
        public IDataReader LtiAuditOutcome(int userId, int toolIndexId, int contextLabelId, int contextValue, string notes, string request, string response)
        {
            // Parameters of a SQL Server stored procedure are bound by name, so the order of the
            // AddInParameter calls does not have to follow the procedure's declaration, but each
            // name must match exactly.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_auditlog_outcome"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@lti_tool_index_id", DbType.String, toolIndexId);
                // The context, notes, request and response values pass through cNull.GetNull
                // before binding, while the user and tool index ids are bound exactly as given.
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelId));
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.AddInParameter(dbCommand, "@notes", DbType.String, cNull.GetNull(notes));
                _db.AddInParameter(dbCommand, "@request", DbType.String, cNull.GetNull(request));
                _db.AddInParameter(dbCommand, "@response", DbType.String, cNull.GetNull(response));

                // The command is disposed when the using block ends, but the returned reader stays
                // open on its connection. The caller owns it and must dispose it to release that
                // connection.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// LtiGalleryListGet wraps the lti_gallery_get database stored procedure, which returns a list of available galleries for the passed in user.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IDataReader LtiGalleryListGet(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_gallery_get"))
            {
                // Only the user and the school are sent, so any narrowing of the gallery list
                // beyond those two keys happens inside the procedure.
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // As with the other reader-returning methods, the caller must dispose the result.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// ltiProviderListGet wraps the lti_provider_get database stored procedure, which returns a list of all LtiProviders for the school.
        /// </summary>
        /// <returns></returns>
        public IDataReader LtiProviderListGet(int userId, int scope)
        {
            // Uses the same dbo.lti_provider_get procedure as LtiProviderGet. This method sends
            // @scope and no @lti_provider_id, while LtiProviderGet sends @lti_provider_id and no
            // @scope; that is the only way the two calls differ.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_provider_get"))
            {
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // scope is bound as a plain integer with no range check here, so whatever the
                // caller passes reaches the procedure unchanged.
                _db.AddInParameter(dbCommand, "@scope", DbType.Int32, scope);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// ltiProviderGet wraps the lti_provider_get database stored procedure, which returns a DataSet instance of the LtiProvider database table.
        /// </summary>
        public DataSet LtiProviderGet(int userId, int providerId)
        {
            // ExecuteDataSet reads every result set into memory and closes the connection before
            // returning. The caller gets a detached DataSet with one table per result set, in the
            // order the procedure returns them, and there is no open connection to dispose.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_provider_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // The provider id is what selects a single provider, in place of the @scope sent
                // by the list method.
                _db.AddInParameter(dbCommand, "@lti_provider_id", DbType.Int32, providerId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }
        
        /// <summary>
        /// ltiProviderSave wraps the lti_provider_save database stored procedure, which saves all data for an existing LtiProvider.
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public int LtiProviderSave(int modifyUserId, string parametersXml, ILtiProvider provider)
        {
            // Declared outside the using block so the output value can be read while the command
            // still exists and returned after it is disposed.
            int returnId;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_provider_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // ProviderId and GalleryId are bound directly, while the descriptive and
                // configuration fields that follow mostly pass through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@lti_provider_id", DbType.Int32, provider.ProviderId);
                _db.AddInParameter(dbCommand, "@lti_gallery_id", DbType.Int32, provider.GalleryId);
                _db.AddInParameter(dbCommand, "@lti_provider_name", DbType.String, cNull.GetNull(provider.ProviderName));
                _db.AddInParameter(dbCommand, "@lti_provider_description", DbType.String, cNull.GetNull(provider.ProviderDescription));
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, provider.ActiveInd);
                _db.AddInParameter(dbCommand, "@lti_version_id", DbType.Int32, cNull.GetNull(provider.LtiVersionId));
                _db.AddInParameter(dbCommand, "@credentials_type_id", DbType.Int32, cNull.GetNull(provider.CredentialsTypeId));
                _db.AddInParameter(dbCommand, "@launch_url", DbType.String, cNull.GetNull(provider.LaunchUrl));
                _db.AddInParameter(dbCommand, "@consumer_key", DbType.String, cNull.GetNull(provider.ConsumerKey));
                _db.AddInParameter(dbCommand, "@shared_secret", DbType.String, cNull.GetNull(provider.SharedSecret));
                _db.AddInParameter(dbCommand, "@context_ind", DbType.Int32, cNull.GetNull(provider.ContextInd));
                // When the nullable flag has no value, the null itself is handed to cNull.GetNull.
                // Otherwise the unwrapped bool is bound. For example, ConsentScreenInd = true
                // binds @consent_screen_ind as true, and an empty ConsentScreenInd binds whatever
                // cNull.GetNull returns for null. The two flags that follow use the same pattern.
                _db.AddInParameter(dbCommand, "@consent_screen_ind", DbType.Boolean, (provider.ConsentScreenInd == null) ? cNull.GetNull(provider.ConsentScreenInd) : provider.ConsentScreenInd.Value);
                _db.AddInParameter(dbCommand, "@outcomes_ind", DbType.Boolean, (provider.OutcomesInd == null) ? cNull.GetNull(provider.OutcomesInd) : provider.OutcomesInd.Value);
                _db.AddInParameter(dbCommand, "@messages_ind", DbType.Boolean, (provider.MessagesInd == null) ? cNull.GetNull(provider.MessagesInd) : provider.MessagesInd.Value);
                // The send-user and presentation settings are bound as Int32, not Boolean, so any
                // integer the provider holds is passed through to the procedure as is.
                _db.AddInParameter(dbCommand, "@send_user_name", DbType.Int32, cNull.GetNull(provider.SendUserName));
                _db.AddInParameter(dbCommand, "@send_user_email", DbType.Int32, cNull.GetNull(provider.SendUserEmail));
                _db.AddInParameter(dbCommand, "@send_user_role", DbType.Int32, cNull.GetNull(provider.SendUserRole));
                _db.AddInParameter(dbCommand, "@send_user_image", DbType.Int32, cNull.GetNull(provider.SendUserImage));
                _db.AddInParameter(dbCommand, "@presentation_target", DbType.Int32, cNull.GetNull(provider.PresentationTarget));
                _db.AddInParameter(dbCommand, "@presentation_height", DbType.Int32, cNull.GetNull(provider.PresentationHeight));
                _db.AddInParameter(dbCommand, "@presentation_width", DbType.Int32, cNull.GetNull(provider.PresentationWidth));
                // DomainsXml comes from the provider object, while the parameters XML arrives as a
                // separate argument. Both are bound as plain strings with no XML check in this
                // method.
                _db.AddInParameter(dbCommand, "@domains_xml", DbType.String, provider.DomainsXml);
                _db.AddInParameter(dbCommand, "@parameters_xml", DbType.String, parametersXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
                // Size 4 is the byte width of an Int32. The procedure is expected to write
                // @return_id, and that value becomes the method's result.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4); 
                // Output parameters are filled only once execution finishes, so this call must
                // come before GetParameterValue.
                _db.ExecuteNonQuery(dbCommand);

                // If the procedure leaves @return_id as a database null, Convert.ToInt32 on DBNull
                // throws InvalidCastException instead of returning 0.
                returnId = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));  
            }

            return returnId;
        }

        /// <summary>
        /// ltiProviderDelete wraps the lti_provider_delete database stored procedure, which delete an existing provider.
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="providerId"></param>
        public void LtiProviderDelete(int modifyUserId, int providerId)
        {
            // Returns nothing. The procedure's outcome is visible to the caller only through an
            // exception if it fails.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_provider_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@lti_provider_id", DbType.Int32, providerId);
                // The acting user is sent with the id as @last_modify_user_id, the same way the
                // save methods send it.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// ltiToolGet wraps the lti_tool_get database stored procedure, which returns a new item dataset using information
        /// from the specified lti tool.
        /// </summary>
        /// <param name="toolId"></param>
        /// <returns></returns>
        public DataSet LtiToolGet(int toolId)
        {
            // Returns a buffered DataSet like LtiProviderGet, so the connection is already closed
            // when the method returns.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_tool_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Keyed only by school and tool id, with no user parameter, unlike the provider
                // reads.
                _db.AddInParameter(dbCommand, "@lti_tool_id", DbType.Int32, toolId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// ltiToolSave wraps the lti_tool_save database stored procedure, which saves the current lti tool information.
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="groupsXml"></param>
        /// <param name="parametersXml"></param>
        /// <param name="tool"></param>
        /// <returns></returns>
        public int LtiToolSave(int modifyUserId, string groupsXml, string parametersXml, ILtiTool tool)
        {
            // The output value is read and returned from inside the using block, so it is captured
            // before the command is disposed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_tool_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // ToolId and ProviderId are bound directly. ProviderId ties the tool to a provider
                // saved through LtiProviderSave.
                _db.AddInParameter(dbCommand, "@lti_tool_id", DbType.Int32, tool.ToolId);
                _db.AddInParameter(dbCommand, "@lti_provider_id", DbType.Int32, tool.ProviderId);
                _db.AddInParameter(dbCommand, "@lti_tool_title", DbType.String, cNull.GetNull(tool.ToolTitle));
                _db.AddInParameter(dbCommand, "@lti_tool_description", DbType.String, cNull.GetNull(tool.ToolDescription));
                _db.AddInParameter(dbCommand, "@lti_version_id", DbType.Int32, cNull.GetNull(tool.LtiVersionId));
                // The three flags go straight into cNull.GetNull, without the HasValue check that
                // LtiProviderSave performs before binding its flags.
                _db.AddInParameter(dbCommand, "@consent_screen_ind", DbType.Boolean, cNull.GetNull(tool.ConsentScreenInd));
                _db.AddInParameter(dbCommand, "@outcomes_ind", DbType.Boolean, cNull.GetNull(tool.OutcomesInd));
                _db.AddInParameter(dbCommand, "@messages_ind", DbType.Boolean, cNull.GetNull(tool.MessagesInd));
                _db.AddInParameter(dbCommand, "@send_user_name", DbType.Int32, cNull.GetNull(tool.SendUserName));
                _db.AddInParameter(dbCommand, "@send_user_email", DbType.Int32, cNull.GetNull(tool.SendUserEmail));
                _db.AddInParameter(dbCommand, "@send_user_role", DbType.Int32, cNull.GetNull(tool.SendUserRole));
                _db.AddInParameter(dbCommand, "@send_user_image", DbType.Int32, cNull.GetNull(tool.SendUserImage));
                _db.AddInParameter(dbCommand, "@presentation_target", DbType.Int32, cNull.GetNull(tool.PresentationTarget));
                _db.AddInParameter(dbCommand, "@presentation_height", DbType.Int32, cNull.GetNull(tool.PresentationHeight));
                _db.AddInParameter(dbCommand, "@presentation_width", DbType.Int32, cNull.GetNull(tool.PresentationWidth));
                // The launch URL, consumer key and shared secret are bound as given, without
                // passing through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@launch_url", DbType.String, tool.LaunchUrl);
                _db.AddInParameter(dbCommand, "@consumer_key", DbType.String, tool.ConsumerKey);
                _db.AddInParameter(dbCommand, "@shared_secret", DbType.String, tool.SharedSecret);
                // Groups and parameters arrive as XML strings built by the caller, and they are
                // passed on unchanged.
                _db.AddInParameter(dbCommand, "@groups_xml", DbType.String, groupsXml);
                _db.AddInParameter(dbCommand, "@parameters_xml", DbType.String, parametersXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
                // Size 4 matches the Int32 output. The procedure's written value is the method's
                // result.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);  
                _db.ExecuteNonQuery(dbCommand);

                // The same DBNull rule applies here: a null @return_id makes Convert.ToInt32 throw
                // InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// ltiToolDelete wraps the lti_tool_delete database stored procedure, which perform a soft or hard deletion on the specified tool.
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="option"> 0=hard delete, 1=soft delete</param>
        /// <param name="toolId"></param>
        public void LtiToolDelete(int modifyUserId, int option, int toolId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_tool_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@lti_tool_id", DbType.Int32, toolId);
                // option is bound without validation, so values other than the documented two
                // reach the procedure unchanged.
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, option);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// ltiToolPlacementListGet wraps the lti_tool_placement_get database stored procedure, which returns a list of available LtiTools
        /// within the current context. 
        /// </summary>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <param name="itemId"></param>
        /// <param name="userId"></param>
        /// <param name="impersonating"></param>
        /// <returns></returns>
        public IDataReader LtiToolPlacementListGet(int contextLabelId, int contextValue, int itemId, int userId, bool impersonating)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_tool_placement_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The context label and value are bound directly here, whereas LtiAuditOutcome
                // sends the same two values through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@item_id", DbType.Int32, itemId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // The impersonation state is sent as a Boolean, so the procedure can tell a user
                // acting under impersonation from the same user acting as themselves.
                _db.AddInParameter(dbCommand, "@impersonating_ind", DbType.Boolean, impersonating);

                // The caller owns the returned reader and must dispose it.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Verifies the outcome credentials.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="ltiToolIndexId"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <param name="consumerkey"></param>
        /// <returns></returns>
        public IDataReader LtiVerifyOutcome(int userId, int ltiToolIndexId, int contextLabelId, int contextValue, string consumerkey)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_verify_outcome"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // The tool index id is bound as Int32 under @lti_tool_index_id.
                _db.AddInParameter(dbCommand, "@lti_tool_index_id", DbType.Int32, ltiToolIndexId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                // The consumer key is bound as given. The method itself makes no decision: any
                // verification result comes back in the reader's rows for the caller to inspect.
                _db.AddInParameter(dbCommand, "@consumer_key", DbType.String, consumerkey);

                // The caller must read and dispose the reader; the method returns no flag of its
                // own.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a lti result using the passed in assignment index which holds a lti launch credential thats used to 
        /// issue a POST request to the result url defined on the assignment form.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="assignmentIndexId"></param>
        /// <returns></returns>
        public IDataReader LtiResultGet(int userId, int assignmentIndexId)
        {
             // Reads from dbo.cm_assignment_index_user_grade, keyed by user and assignment index,
             // rather than from an lti_ procedure.
             using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_index_user_grade"))
             {
                 _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                 _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                 _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);

                // Reader ownership passes to the caller, as in the other reader methods.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves the grade passed from the tp using the LTI specification payload.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="gradeDouble"></param>
        /// <returns></returns>
        public IDataReader LtiResultSave(int userId, int assignmentIndexId, double? gradeDouble)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assignment_lti_grade_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // userId fills both @user_id and @last_modify_user_id, so the grade row and its
                // modifier are the same user.
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                // A null grade passes through cNull.GetNull. A value such as 0.85 is bound as the
                // Double 0.85 in @total_points, with no scaling or rounding in this method.
                _db.AddInParameter(dbCommand, "@total_points", DbType.Double, cNull.GetNull(gradeDouble));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, userId);

                // Although this is a save, it returns an open reader, which the caller must
                // dispose to release the connection.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// validateConnectRELinks wraps the validate_connect_re_links database stored procedure. This
        /// stored procedure returns a single boolean value that indicates whether the sync process has
        /// already located orphaned orders, meaning that the new sync ID has been set. 
        /// </summary>
        /// <param name="vendor"></param>
        /// <param name="integrationType"></param>
        /// <param name="lastSyncDate"></param>
        /// <returns></returns>
        public bool ValidateConnectRELinks(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, DateTime lastSyncDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.validate_connect_re_links"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Convert.ToInt32 turns the enum into its underlying integer, which then passes
                // through cNull.GetNull. The vendor and integration type together pick which
                // integration the check applies to.
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                // The date is bound as DbType.DateTime, so it must fall within SQL Server's
                // datetime range, which starts in 1753. A value such as DateTime.MinValue fails
                // when the command executes.
                _db.AddInParameter(dbCommand, "@last_sync_date", DbType.DateTime, lastSyncDate);

                // Size 1 suits a single-bit Boolean output, and the procedure's answer comes back
                // only through this parameter.
                _db.AddOutParameter(dbCommand, "@valid", DbType.Boolean, 1);
                // ExecuteNonQuery runs the procedure to completion so @valid is populated before
                // it is read.
                _db.ExecuteNonQuery(dbCommand);

                // The bool result is exactly what GetParameterValueOrDefault reads from @valid.
                return _db.GetParameterValueOrDefault<bool>(dbCommand, "@valid");
            }
        }

        /// <summary>
        /// DeleteInvalidConnectRELinks wraps the invalid_connect_re_links_delete database stored procedure. This
        /// stored procedure deletes any orphaned records (which are integration user links that point to 
        /// users in the system that have been deleted) and returns a list of user IDs that would have been
        /// linked to the orphaned records. 
        /// </summary>
        /// <param name="vendor"></param>
        /// <param name="integrationType"></param>
        /// <param name="lastSyncDate"></param>
        /// <returns></returns>
        public List<int> DeleteInvalidConnectRELinks(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, DateTime lastSyncDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.invalid_connect_re_links_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                // Takes the same vendor, integration type and last-sync-date inputs as
                // ValidateConnectRELinks, so both calls can target one sync run.
                _db.AddInParameter(dbCommand, "@last_sync_date", DbType.DateTime, lastSyncDate);

                // Filled completely before returning, so the caller receives plain ids rather than
                // a live reader.
                var result = new List<int>();

                // The reader is disposed inside the method, which releases the connection before
                // the list is returned.
                using (var reader = _db.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // The unboxing cast needs the id column to hold a non-null int. A null or
                        // a different numeric type throws InvalidCastException. Rows with ids 7,
                        // 12, 12 give the list [7, 12, 12], keeping duplicates and order. No rows
                        // gives an empty list, never null.
                        result.Add((int)reader["id"]);
                    }
                }

                return result;
            }
        }
        
        /// <summary>
        /// GetNewConnectREMatchingCandidates wraps the connect_re_matching_candidates_get database stored procedure. This
        /// stored procedure checks for users that no longer meet the expected state (because their email, name, or
        /// address changed) and no longer match the user to the integration; it builds a resulting query of users 
        /// to test based on these changed matching fields. 
        /// </summary>
        /// <param name="vendor"></param>
        /// <param name="integrationType"></param>
        /// <param name="originalBaseRoleIds"></param>
        /// <param name="newBaseRoleIds"></param>
        /// <returns></returns>
        public List<int> GetNewConnectREMatchingCandidates(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, string originalBaseRoleIds, string newBaseRoleIds)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_re_matching_candidates_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                // Both role-id sets are passed as strings whose format is parsed inside the
                // procedure. No splitting or checking happens here.
                _db.AddInParameter(dbCommand, "@original_base_role_ids", DbType.String, originalBaseRoleIds);
                _db.AddInParameter(dbCommand, "@new_base_role_ids", DbType.String, newBaseRoleIds);

                var result = new List<int>();

                // Reads every row into the list and disposes the reader before returning, like
                // DeleteInvalidConnectRELinks.
                using (var reader = _db.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // The same cast rule applies: each id must be a non-null int, and
                        // duplicates are kept.
                        result.Add((int)reader["id"]);
                    }
                }

                return result;
            }
        }
        
        /// <summary>
        /// GetConnectREEnrollmentSchoolName wraps the connect_re_enrollment_school_get database stored
        /// procedure. This procedure performs a database lookup to retrieve the name of the school configured
        /// for enrollment links, to be returned as an outbound parameter. 
        /// </summary>
        /// <returns></returns>
        public string GetConnectREEnrollmentSchoolName()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_re_enrollment_school_get"))
            {
                // The school id is the only input, and the answer comes back through an output
                // parameter instead of a row.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Size 200 caps the returned name at 200 characters. ADO.NET truncates a longer
                // output value to the declared size.
                _db.AddOutParameter(dbCommand, "@school_name", DbType.String, 200);
                // The procedure must finish before @school_name can be read.
                _db.ExecuteNonQuery(dbCommand);

                // The string returned is what GetParameterValueOrDefault reads from @school_name.
                return _db.GetParameterValueOrDefault<string>(dbCommand, "@school_name");
            }
        }

        /// <summary>
        /// GetUnlinkedConnectRESpouses wraps the connect_re_unlinked_spouses_get database stored procedure. This
        /// stored procedure identifies users who are spouses of other users, have at least one student, and 
        /// have been determined to be enrollment contract users, but are not linked to any integrations; they have
        /// yet to be imported from the integration, so they will be returned so that they can be processed after 
        /// the user sync process is completed. 
        /// </summary>
        /// <param name="vendor"></param>
        /// <param name="integrationType"></param>
        /// <param name="lastSyncDate"></param>
        /// <returns></returns>
        public List<int> GetUnlinkedConnectRESpouses(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, DateTime lastSyncDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_re_unlinked_spouses_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                // Scoped by the same vendor, integration type and last-sync-date inputs as the
                // other Connect RE calls.
                _db.AddInParameter(dbCommand, "@last_sync_date", DbType.DateTime, lastSyncDate);

                var result = new List<int>();

                // The whole result is read into the list and the reader is disposed here, so no
                // connection is held after return.
                using (var reader = _db.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Each id is unboxed from the id column and must be a non-null int. An
                        // empty result gives an empty list.
                        result.Add((int)reader["id"]);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// GetConnectREUsersWithEnrollmentRecords wraps the connect_re_enrolled_users_get stored procedure, which identifies users
        /// who have already matched to an enrollment contract form entry (and, in turn, would have definitive answers to questions 
        /// in their matching form entry, which can provide additional information when linking them to Connect RE users). Whereas
        /// the connect_re_matching_candidates_get stored procedure specifically returns users whose matching data has been altered
        /// (requiring their state to be reset and directed to the preapp category "Create or Link Account", this stored procedure
        /// returns the ID of all users active in this system whose state is not preapp since being active in the system defaults
        /// their state to some value other than preapp).
        /// </summary>
        /// <returns></returns>
        public List<int> GetConnectREUsersWithEnrollmentRecords()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_re_enrolled_users_get"))
            {
                // Only the school is sent, so the set of users returned is decided entirely by the
                // procedure.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                var result = new List<int>();

                // Reads every row before returning and disposes the reader, following the pattern
                // of the other id-list methods.
                using (var reader = _db.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // This method reads student_user_id, not id like its neighbours. If that
                        // column is missing from the result, the reader's name indexer throws
                        // IndexOutOfRangeException.
                        result.Add((int)reader["student_user_id"]);
                    }
                }

                return result;
            }
        }
        #endregion
        
        #region MedicalAllergy
        /// <summary>
        /// MedicalAllergyList calls the medical_allergy_get procedure to retrieve the list of medical allergies
        /// </summary>        
        public IDataReader MedicalAllergyList()
        {
            // The medical lists are scoped only by school and return an open reader that the
            // caller must dispose. The four other medical list methods follow the same pattern.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_allergy_get"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Execute database request and return result data
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// MedicalAllergySave calls the medical_allergy_save procedure to insert or update a medical allergy
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="allergy">The record to save</param>
        public int MedicalAllergySave(int loggedInUserId, IMedicalAllergy allergy)
        {
            // Insert and update share one procedure; the procedure, not this method, decides
            // between them.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_allergy_save"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The Active flag is sent with every save, so a record is deactivated by saving it
                // with Active false rather than through the delete method.
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, allergy.Active);
                // @id is both input and output. The record's current Id goes in, and after
                // execution the final value of the parameter is returned. If the procedure writes
                // a new id there, the caller gets it; if the procedure leaves it alone, the input
                // Id comes back unchanged.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, allergy.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The description is bound as given, without cNull.GetNull.
                _db.AddInParameter(dbCommand, "@description", DbType.String, allergy.Description);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Now get the record ID from ID parm of the database-operation call and return it
                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }           
        }
        
        /// <summary>
        /// MedicalAllergyDelete calls the medical_allergy_delete procedure to delete a medical allergy
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="allergy">The record to delete</param>
        public int MedicalAllergyDelete(int loggedInUserId, IMedicalAllergy allergy)
        {
            // Only the id and the acting user are sent; the other fields of the passed record are
            // ignored.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_allergy_delete"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, allergy.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Always returns 0 once the procedure completes. A failure surfaces as an
                // exception, not as a return code.
                return 0;
            }
        }
        #endregion
        #region MedicalCondition
        /// <summary>
        /// MedicalConditionList calls the medical_condition_get procedure to retrieve the list of medical conditions
        /// </summary>        
        public IDataReader MedicalConditionList()
        {
            // Same school-scoped reader pattern as MedicalAllergyList, and the caller must dispose
            // the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_condition_get"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Execute database request and return result data
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// MedicalConditionSave calls the medical_condition_save procedure to insert or update a medical condition
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="condition">The record to save</param>
        public int MedicalConditionSave(int loggedInUserId, IMedicalCondition condition)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_condition_save"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, condition.Active);
                // In/out id as in MedicalAllergySave: the returned value is whatever @id holds
                // after execution, which is the input Id if the procedure does not change it.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, condition.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The description is bound as given, just as in the other medical saves.
                _db.AddInParameter(dbCommand, "@description", DbType.String, condition.Description);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Now get the record ID from ID parm of the database-operation call and return it
                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }           
        }
        
        /// <summary>
        /// MedicalConditionDelete calls the medical_condition_delete procedure to delete a medical condition
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="condition">The record to delete</param>
        public int MedicalConditionDelete(int loggedInUserId, IMedicalCondition condition)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_condition_delete"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Delete is keyed by the record's Id alone, plus the acting user.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, condition.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Always 0, so callers cannot learn from the return value whether a row was
                // removed.
                return 0;
            }
        }
        #endregion
        #region MedicalHistoryCategory
        /// <summary>
        /// MedicalHistoryCategoryList calls the medical_history_category_get procedure to retrieve the list of medical history categories
        /// </summary>        
        public IDataReader MedicalHistoryCategoryList()
        {
            // Returns an open reader over the history categories for the school, which the caller
            // must dispose.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_history_category_get"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Execute database request and return result data
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// MedicalHistoryCategorySave calls the medical_history_category_save procedure to insert or update a medical history category
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="historyCategory">The record to save</param>
        public int MedicalHistoryCategorySave(int loggedInUserId, IMedicalHistoryCategory historyCategory)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_history_category_save"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, historyCategory.Active);
                // The in/out @id carries the category's Id in and the procedure's final value out,
                // and that value is the method's result.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, historyCategory.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The description is bound without cNull.GetNull.
                _db.AddInParameter(dbCommand, "@description", DbType.String, historyCategory.Description);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Now get the record ID from ID parm of the database-operation call and return it
                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }           
        }
        
        /// <summary>
        /// MedicalHistoryCategoryDelete calls the medical_history_category_delete procedure to delete a medical history category
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="historyCategory">The record to delete</param>
        public int MedicalHistoryCategoryDelete(int loggedInUserId, IMedicalHistoryCategory historyCategory)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_history_category_delete"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Only the Id of the passed category is used to identify the row to delete.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, historyCategory.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Always returns 0 after the procedure runs.
                return 0;
            }
        }
        #endregion
        #region MedicalImmunizationRequirement
        /// <summary>
        /// MedicalImmunizationRequirementList calls the medical_immunization_requirement_get procedure to retrieve the list of medical immunization requirements
        /// </summary>        
        public IDataReader MedicalImmunizationRequirementList()
        {
            // Same school-scoped reader pattern; disposing the result is the caller's job.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_immunization_requirement_get"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Execute database request and return result data
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// MedicalImmunizationRequirementSave calls the medical_immunization_requirement_save procedure to insert or update a medical immunization requirement
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="immunizationRequirement">The record to save</param>
        public int MedicalImmunizationRequirementSave(int loggedInUserId, IMedicalImmunizationRequirement immunizationRequirement)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_immunization_requirement_save"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, immunizationRequirement.Active);
                // In/out id: the record's Id goes in, and the value left in @id after execution is
                // returned.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, immunizationRequirement.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, immunizationRequirement.Description);
                // Required is the one field this save adds beyond the shared active, id, user and
                // description set, and it is bound as a Boolean.
                _db.AddInParameter(dbCommand, "@required", DbType.Boolean, immunizationRequirement.Required);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Now get the record ID from ID parm of the database-operation call and return it
                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }           
        }
        
        /// <summary>
        /// MedicalImmunizationRequirementDelete calls the medical_immunization_requirement_delete procedure to delete a medical immunization requirement
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="immunizationRequirement">The record to delete</param>
        public int MedicalImmunizationRequirementDelete(int loggedInUserId, IMedicalImmunizationRequirement immunizationRequirement)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_immunization_requirement_delete"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Only the requirement's Id and the acting user reach the delete procedure.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, immunizationRequirement.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Always 0 regardless of what the procedure did.
                return 0;
            }
        }
        #endregion
        #region MedicalNoteType
        /// <summary>
        /// MedicalNoteTypeList calls the medical_note_type_get procedure to retrieve the list of medical note types
        /// </summary>        
        public IDataReader MedicalNoteTypeList()
        {
            // Returns an open reader over the school's note types, which the caller must dispose.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_note_type_get"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Execute database request and return result data
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// MedicalNoteTypeSave calls the medical_note_type_save procedure to insert or update a medical note type
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="medicalNoteType">The record to save</param>
        public int MedicalNoteTypeSave(int loggedInUserId, IMedicalNoteType medicalNoteType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_note_type_save"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, medicalNoteType.Active);
                // As with the other medical saves, the returned id is the final value of the
                // in/out @id parameter.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, medicalNoteType.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The description is passed as given.
                _db.AddInParameter(dbCommand, "@description", DbType.String, medicalNoteType.Description);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Now get the record ID from ID parm of the database-operation call and return it
                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }           
        }
        
        /// <summary>
        /// MedicalNoteTypeDelete calls the medical_note_type_delete procedure to delete a medical note type
        /// </summary>
        /// <param name="loggedInUserId">The UserId of the logged in user making the request</param>
        /// <param name="medicalNoteType">The record to delete</param>
        public int MedicalNoteTypeDelete(int loggedInUserId, IMedicalNoteType medicalNoteType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_note_type_delete"))
            {
            	// Prepare database request
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The note type is identified by its Id alone.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, medicalNoteType.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // Execute database request
                _db.ExecuteNonQuery(dbCommand);

                // Always returns 0; success is signalled only by the absence of an exception.
                return 0;
            }
        }
        #endregion
    }
}
