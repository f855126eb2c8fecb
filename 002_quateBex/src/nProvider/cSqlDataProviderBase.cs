/*
 * Runs stored procedures through the protected _db field and returns their results to the caller
 * as open readers, a filled DataSet, an id read from an output parameter, or nothing. Every method
 * follows the same steps: get a stored-procedure command, add named parameters, execute it, and
 * for saves read the output parameter after execution. Most calls are scoped to the school given
 * by the abstract SchoolId, while the background-job lists, the last-run update and the generator
 * reads carry no @school_id. Checklist writes share an optional block of @update_prospects,
 * @years_xml and @grades_xml that is added only when ApplyToCandidates is true.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Data;
using quateBex.nBusObjInterfaces.nBackgroundJob;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using quateBex.nDalInterfaces;
using IBackgroundJob = quateBex.nBusObjInterfaces.nBackgroundJob.IBackgroundJob;
using IAdmChecklist = quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklist;
using IAdmChecklistCandidateApply = quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistCandidateApply;
using IAdmChecklistStep = quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistStep;
using IAdmChecklistStepSort = quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistStepSort;
using IAdmChecklistItem = quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistItem;
using clConn.nConn;
using System.Data.Common;
using clEnum;
#endregion

namespace quateBex.nProvider
{
    [ExcludeFromCodeCoverage()]
    public abstract partial class cSqlDataProviderBase 
            : IDbDataProviderForAdvisory
        , IDbDataProviderForAdmProfileSettings
        , IDbDataProviderForBackgroundJobs
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForEnrollment
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForIntermediateLM
        , IDbDataProviderForLti
        , IDbDataProviderForConnectRE
        , IDbDataProviderForMedical
        , IDbDataProviderForProspectChecklist
        , IDbDataProviderForSchedule
        , IDbDataProviderForSchoolForm
        , IDbDataProviderForPaymentServices
        , IDbDataProviderForSmartTuition
        , IDbDataProviderForSsatb
        , IDbDataProviderForVenue
        , IDbDataProviderForFinancials
    {
        #region IDbDataProviderForAdvisory
        public abstract int SchoolId { get; }
        /// <summary>
        /// Every method here issues its command through this connection wrapper, and a derived
        /// class must set it before any call or each method throws a NullReferenceException.
        /// </summary>
        protected cDatabase _db;
        /// <summary>
        /// Kept beside _db for derived classes; none of the methods here read it.
        /// </summary>
        protected cDatabase _dbReadOnly;

        /// <summary>
        /// Lists advisors for the current school and one school year. loggedInUserId is accepted
        /// for the interface but is not sent to the procedure.
        /// </summary>
        public IDataReader AdvisorList(int loggedInUserId
            , string schoolYearLabel)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.advisors_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);

                // The command is disposed when the using block ends, but the reader is handed to
                // the caller, who owns it and must close it when done reading.
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion IDbDataProviderForAdvisory

        #region IDbDataProviderForAdmProfileSettings

        /// <summary>
        /// Reads the profile settings of one setting type for the current school and returns them
        /// as an open reader that the caller closes.
        /// </summary>
        public IDataReader AdmProfileSettingTypeListGet(int settingTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_profile_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@setting_type_id", DbType.Int32, settingTypeId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Replaces the settings of one setting type with the contents of settingTypeXml and
        /// records both the acting user and the master user as separate audit parameters.
        /// </summary>
        public void AdmProfileSettingTypeListUpdate(int settingTypeId
            , string settingTypeXml
            , int userId
            , int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_profile_settings_manage"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@setting_type_id", DbType.Int32, settingTypeId);
                // Typed as DbType.Xml, unlike the String-typed XML parameters used by the
                // checklist procedures, so the value must be well-formed XML or the call fails
                // when the server parses it.
                _db.AddInParameter(cmd, "@setting_type_xml", DbType.Xml, settingTypeXml);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region IDbDataProviderForBackgroundJobs

        /// <summary>
        /// Lists per-school background jobs whose job type is in the whitelist. No school id is
        /// sent, so the filter rests only on the job types.
        /// </summary>
        public IDataReader BackgroundJobsPerSchoolList(List<cEnum.BackgroundJobs> whitelist)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.background_jobs_per_school_list"))
            {
                 // Enum members are cast to their integer values and comma-joined, e.g. two
                 // members with values 3 and 7 become "3,7". An empty list sends an empty string,
                 // and a null list throws ArgumentNullException inside Select before any command
                 // runs.
                 _db.AddInParameter(cmd, "@whitelist", System.Data.DbType.String, string.Join(",", whitelist.Select(s => (int)s)));
                return _db.ExecuteReader(cmd);
            }
        }

        public int BackgroundJobsPerSchoolSave(int loggedInUserId
            , IBackgroundJob job)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.background_jobs_per_school_save"))
            {
                _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, SchoolId);
                // In-out parameter: it carries the job's current id in and the stored row's id
                // back out.
                _db.AddInOutParameter(cmd, "@id", System.Data.DbType.Int32, job.Id);
                _db.AddInParameter(cmd, "@job_id", System.Data.DbType.Int32, job.JobId);
                _db.AddInParameter(cmd, "@log_level", System.Data.DbType.Int32, job.LogLevel);
                _db.AddInParameter(cmd, "@message_queue_id", System.Data.DbType.String, job.MessageQueueId);
                _db.AddInParameter(cmd, "@enabled", System.Data.DbType.Boolean, job.Enabled);
                _db.AddInParameter(cmd, "@last_success", System.Data.DbType.DateTime, job.LastSuccess);
                _db.AddInParameter(cmd, "@last_run", System.Data.DbType.DateTime, job.LastRun);
                _db.AddInParameter(cmd, "@last_queued", System.Data.DbType.DateTime, job.LastQueued);
             
                _db.ExecuteNonQuery(cmd);
                // Output values are only filled once the command has run, so this read must stay
                // after ExecuteNonQuery.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        /// <summary>
        /// Same comma-joined whitelist as the per-school list, e.g. a single member with value 5
        /// sends "5", but the rows come from the all-school job procedure.
        /// </summary>
        public IDataReader BackgroundJobsAllSchoolList(List<cEnum.BackgroundJobs> whitelist)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.background_jobs_all_school_list"))
            {
                _db.AddInParameter(cmd, "@whitelist", DbType.String, string.Join(",", whitelist.Select(s => (int)s)));
                return _db.ExecuteReader(cmd);
            }
        }

        public int BackgroundJobsAllSchoolSave(int loggedInUserId
            , IBackgroundJob job)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.background_jobs_all_school_save"))
            {
                _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", System.Data.DbType.Int32, job.Id);
                _db.AddInParameter(cmd, "@job_id", System.Data.DbType.Int32, job.JobId);
                _db.AddInParameter(cmd, "@message_queue_id", System.Data.DbType.String, job.MessageQueueId);
                _db.AddInParameter(cmd, "@last_success", System.Data.DbType.DateTime, job.LastSuccess);
                _db.AddInParameter(cmd, "@last_run", System.Data.DbType.DateTime, job.LastRun);
                _db.AddInParameter(cmd, "@last_queued", System.Data.DbType.DateTime, job.LastQueued);
                
                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        public void BackgroundJobsAllSchoolUpdateLastRun(int loggedInUserId, IBackgroundJob job)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.background_jobs_all_school_last_run_update"))
            {
                _db.AddInParameter(cmd, "@id", DbType.Int32, job.Id);
                _db.AddInParameter(cmd, "@last_run", DbType.DateTime, job.LastRun);
                
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region IDbDataProviderForFinancials

        /// <summary>
        /// Returns the rows for fee generation. Only lastRun reaches the procedure; homeDatebase
        /// and jobId are accepted but never sent.
        /// </summary>
        public IDataReader Finacials_FeesGenerator(int homeDatebase, int jobId, DateTime lastRun)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.background_service_fees_generator"))
            {
                _db.AddInParameter(cmd, "@last_run", DbType.DateTime, cNull.GetNull(lastRun));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads pending financial notification data for the background service, passing only
        /// lastRun through cNull.GetNull; the database and job arguments are not sent.
        /// </summary>
        public IDataReader FinancialNotificationGeneratorGet(int homeDatabase, int jobId, DateTime lastRun)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.background_service_financial_notif_generator_get"))
            {
                _db.AddInParameter(cmd, "@last_run", DbType.DateTime, cNull.GetNull(lastRun));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Generates financial notifications for the current school and records the acting user as
        /// last modifier.
        /// </summary>
        public void FinancialNotificationGenerate(int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.financial_notif_generate"))
            {
                // ADO.NET counts CommandTimeout in seconds, so this waits up to five minutes
                // instead of the 30-second default before the call fails with a timeout.
                cmd.CommandTimeout = 300;
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region IBackgroundserviceFinancialsDAL


        /// <summary>
        /// Generic all-school job read. Unlike the financial readers it forwards the home database
        /// and job id together with lastRun, so one procedure can serve different jobs.
        /// </summary>
        public IDataReader GenericAllSchool(int homeDatebase, int jobId, DateTime lastRun)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.background_jobs_all_schools_get_generic"))
            {
                _db.AddInParameter(cmd, "@last_run", DbType.DateTime, cNull.GetNull(lastRun));
                _db.AddInParameter(cmd, "@home_database", DbType.Int32, homeDatebase);
                _db.AddInParameter(cmd, "@job_id", DbType.Int32, jobId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion IBackgroundserviceFinancialsDAL

        #region IDbDataProviderForAdmChecklist
        /*
        * Listing
        */
        public IDataReader AdmChecklistListGet(int? checklistId, string searchText, bool? inactive)
        {
            // Lists checklists for the current school, optionally narrowed to one checklist id, a
            // search text and an inactive flag.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_get"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // This and every other onboard flag in this region is fixed at 1, so callers
                // cannot choose a different value.
                _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, cNull.GetNull(checklistId));
                _db.AddInParameter(cmd, "@search_text", DbType.String, cNull.GetNull(searchText));
                // A null inactive leaves the parameter off the command altogether, so the
                // procedure's own handling of a missing @inactive applies instead of a sent false.
                if (inactive != null)
                {
                    _db.AddInParameter(cmd, "@inactive", DbType.Boolean, inactive.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }
        /// <summary>
        /// Copies an existing checklist under the new name and sort order held by the passed object
        /// and returns the id of the copy.
        /// </summary>
        public int AdmChecklistCopy(IAdmChecklist checklist, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_copy"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklist.ChecklistId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklist.Name);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklist.SortOrder));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // Size 4 is the byte width of an Int32 output value.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // Convert.ToInt32 throws InvalidCastException if the procedure leaves @return_id
                // as DBNull, so a save that yields no id fails here rather than returning zero.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
        /*
         * ChecklistSetting
         */
        public int AdmChecklistSave(IAdmChecklist checklist)
        {
            // Saves one checklist's own settings and returns its id from @return_id.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_save"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // A checklist with no id yet is sent as 0.
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklist.ChecklistId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklist.Name);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklist.SortOrder));
                // Checklist XML, years and grades are always sent as DBNull and @update_prospects
                // as false, so saving from here never pushes the change out to candidates.
                _db.AddInParameter(cmd, "@checklist_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklist.last_modify_user_id);
                _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@years_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@grades_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, checklist.InactiveInd);

                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
        public void AdmChecklistDelete(IAdmChecklist checklist, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_delete"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklist.ChecklistId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads the current school's admission status types as a reader that the caller must
        /// close.
        /// </summary>
        public IDataReader AdmChecklistStatusListGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_status_types_get"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves the whole status-type list from one XML document, typed as DbType.Xml like the
        /// profile settings, with the acting user recorded.
        /// </summary>
        public void AdmChecklistStatusListUpdate(string typesXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_status_types_save"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, typesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);

            }
        }

        /*
         * checklist steps
         */

        public int AdmChecklistStepSave(IAdmChecklistStep checklistStep, IAdmChecklistCandidateApply applyOptions)
        {
            // Saves one checklist step and returns its id. A step with no id is sent as 0, and
            // nullable values such as sort order and new status type pass through cNull.GetNull.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_step_save"))
            {
                /*
         * in params
         */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistStep.ChecklistStepId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistStep.ChecklistId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklistStep.ChecklistStepDesc);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklistStep.SortOrder));
                _db.AddInParameter(cmd, "@status_change", DbType.Int32, cNull.GetNull(checklistStep.StatusChange));
                _db.AddInParameter(cmd, "@new_status_type_id", DbType.Int32, cNull.GetNull(checklistStep.NewStatusTypeId));
                _db.AddInParameter(cmd, "@required", DbType.Boolean, checklistStep.Required);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklistStep.last_modify_user_id);

                // The three candidate parameters go together: when ApplyToCandidates is false none
                // are added, rather than sending false with empty years and grades.
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                // @status_update is always false and the onboard flag always 1 for steps saved
                // here.
                _db.AddInParameter(cmd, "@status_update", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);

                _db.AddOutParameter(cmd, "@return_id", System.Data.DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        /// <summary>
        /// Returns all result sets of the details procedure for one checklist, optionally narrowed
        /// to one step. They are loaded into a DataSet, so no reader is left open after the method
        /// returns.
        /// </summary>
        public DataSet AdmChecklistDetailsGet(int checklistId, int? checklistStepId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_details_get"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, cNull.GetNull(checklistStepId));
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Removes one step by sending a DBNull checklist id with the step id, optionally applying
        /// the change to candidates in the chosen years and grades.
        /// </summary>
        public void AdmChecklistStepDelete(IAdmChecklistStep checklistStep, IAdmChecklistCandidateApply applyOptions,
            int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_delete"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, DBNull.Value);
                // Reading .Value throws InvalidOperationException when ChecklistStepId is null, so
                // the step must already have an id before it can be deleted.
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistStep.ChecklistStepId.Value);
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Saves a new ordering of steps and items for one checklist from SortXml.
        /// </summary>
        public void AdmChecklistStepItemSortSave(IAdmChecklistStepSort checklistSort)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_step_item_sort"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistSort.ChecklistId);
                _db.AddInParameter(cmd, "@step_item_xml", DbType.String, checklistSort.SortXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklistSort.last_modify_user_id);
                // Here @update_prospects is always sent, true or false, while years and grades are
                // added only when it is true; CandidateApplyOptions must not be null or this line
                // throws.
                _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean,
                    checklistSort.CandidateApplyOptions.ApplyToCandidates);
                if (checklistSort.CandidateApplyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, checklistSort.CandidateApplyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, checklistSort.CandidateApplyOptions.GradesXML);
                }
                _db.ExecuteNonQuery(cmd);
            }
        }

       
        /*
         * checklist items
         */
        public IDataReader AdmChecklistItemGet(int checklistId, int checklistStepId, int? checklistItemId)
        {
             // Reads the items of one step, or a single item when checklistItemId is given, as a
             // reader the caller closes.
             using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_item_get"))
             {
                 /*
                  * in params
                  */
                 _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                 _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistId);
                 _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistStepId);
                 _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(checklistItemId));
                 return _db.ExecuteReader(cmd);
             }                
        }
        
        /// <summary>
        /// Inserts or updates one checklist item with its due date, reminders, publishing, upload,
        /// family notice and recommendation settings, and returns its id. A new item with no id is
        /// sent as 0.
        /// </summary>
        public int AdmChecklistItemSave(IAdmChecklistItem checklistItem, IAdmChecklistCandidateApply applyOptions)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_item_save"))
            {
                /*
         * in params
         */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistItem.ChecklistStepId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, checklistItem.ChecklistItemId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklistItem.ChecklistItemDesc);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklistItem.SortOrder));
                _db.AddInParameter(cmd, "@date_due", DbType.Date, cNull.GetNull(checklistItem.DateDue));
                _db.AddInParameter(cmd, "@reminder_type_id", DbType.Int32, cNull.GetNull(checklistItem.ReminderTypeId));
                _db.AddInParameter(cmd, "@reminder_days", DbType.Int32, checklistItem.ReminderDays);
                _db.AddInParameter(cmd, "@data_collection_type_id", DbType.Int32, checklistItem.DataCollectionTypeId);
                _db.AddInParameter(cmd, "@delivery_method_type_id", DbType.Int32, checklistItem.DeliveryMethodTypeId);
                _db.AddInParameter(cmd, "@required_ind", DbType.Boolean, checklistItem.Required);
                _db.AddInParameter(cmd, "@deleted", DbType.Boolean, checklistItem.Deleted);
                _db.AddInParameter(cmd, "@user_id_responsible", DbType.Int32, checklistItem.UserIdResponsible);
                _db.AddInParameter(cmd, "@adm_checklist_type_id", DbType.Int32, checklistItem.AdmChecklistTypeId);
                _db.AddInParameter(cmd, "@external_description", DbType.String, cNull.GetNull(checklistItem.ExternalDesc));
                _db.AddInParameter(cmd, "@publish", DbType.Boolean, checklistItem.Publish);
                _db.AddInParameter(cmd, "@publish_description", DbType.String, cNull.GetNull(checklistItem.PublishDesc));
                _db.AddInParameter(cmd, "@publish_link", DbType.String, cNull.GetNull(checklistItem.PublishLink));
                _db.AddInParameter(cmd, "@publish_to_checklist", DbType.Boolean, checklistItem.PublishToChecklist);
                // AttachmentFile itself is dereferenced without a check, so it must be set even
                // when there is no attachment; only its Attachment value is passed through
                // cNull.GetNull.
                _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(checklistItem.AttachmentFile.Attachment));
                _db.AddInParameter(cmd, "@allow_upload", DbType.Boolean, checklistItem.AllowUpload);
                _db.AddInParameter(cmd, "@family_notification", DbType.Boolean, checklistItem.FamilyNotification);
                _db.AddInParameter(cmd, "@family_reminder_type_id", DbType.Int32, checklistItem.FamilyReminderTypeId);

                // With no family reminder days the parameter is left off, so the procedure handles
                // a missing value by its own rules.
                if (checklistItem.FamilyReminderDays != null)
                {
                    _db.AddInParameter(cmd, "@family_reminder_days", DbType.Int32, checklistItem.FamilyReminderDays.Value);
                }

                _db.AddInParameter(cmd, "@recommend_ind", DbType.Boolean, checklistItem.RecommendInd);
                _db.AddInParameter(cmd, "@recommend_type_id", DbType.Int32, checklistItem.RecommendTypeId);
                _db.AddInParameter(cmd, "@recommend_recipient_label", DbType.String, checklistItem.RecommendRecipientLabel);
                _db.AddInParameter(cmd, "@recommend_subject", DbType.String, checklistItem.RecommendEmailSubject);
                _db.AddInParameter(cmd, "@recommend_email_text", DbType.String, checklistItem.RecommendEmailText);
                _db.AddInParameter(cmd, "@recommend_page_text", DbType.String, checklistItem.RecommendPageText);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklistItem.last_modify_user_id);
                _db.AddInParameter(cmd, "@decision_auto_waive_ind", DbType.Boolean, checklistItem.DecisionAutoWaive);
                // Applies the saved item to candidates in the chosen years and grades only when
                // asked; otherwise none of the three parameters are sent.
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                _db.AddOutParameter(cmd, "@return_id", System.Data.DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        /// <summary>
        /// Deletes one item by id and, when requested, carries the change to candidates in the
        /// given years and grades.
        /// </summary>
        public void AdmChecklistItemDelete(IAdmChecklistItem checklistItem
            , IAdmChecklistCandidateApply applyOptions
            , int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_item_delete"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // An item with no id is sent as 0.
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, checklistItem.ChecklistItemId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                _db.ExecuteNonQuery(cmd);

            }
        }


        /*
         * item category
         * */
        public IDataReader AdmChecklistItemCategoryListGet()
        {
            // Lists the item categories defined for the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_item_category_list_get"))
            {
                /*
                 * in params
                 */
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads which items belong to which category, for one checklist or, when checklistId is
        /// null, without the checklist parameter at all.
        /// </summary>
        public IDataReader AdmChecklistItemCategoryIndexGet(int? checklistId)
        {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_item_category_index_get"))
                {
                    /*
                     * in params
                     */
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    if (checklistId != null)
                    {
                        _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistId.Value); 
                    }                    
                    return _db.ExecuteReader(cmd);
                }                
        }
        
        /// <summary>
        /// Saves categories and the item-to-category index in one call, each passed as a
        /// String-typed XML document, with the acting user recorded.
        /// </summary>
        public void AdmChecklistItemCategoryIndexUpdate(string categoryXml, string indexXml,int loggedInUserId)
        {
             using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_item_category_save"))
             {
                 /*
                  * in params
                  */
                 _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                 _db.AddInParameter(cmd, "@category_xml", DbType.String, categoryXml);
                 _db.AddInParameter(cmd, "@items_xml", DbType.String, indexXml);
                 _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                
                 _db.ExecuteNonQuery(cmd);
             }
        }

        #endregion IDbDataProviderForAdmChecklist

        #region IDbDataProviderForEnrollment

        /// <summary>
        /// Reads one student's enrollment for a school year at the current school and returns it as
        /// an open reader owned by the caller.
        /// </summary>
        public IDataReader StudentEnrollmentList(string schoolYearLabel, int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_enrollment_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
    }
}
