/*
 * Binds the online application and enrollment form operations of the data provider to stored
 * procedures, one method per procedure. Each method builds a stored-procedure command, adds the
 * provider's SchoolId and the caller's arguments as named parameters, and runs it. Reads come back
 * either as an IDataReader, which the caller must read and dispose to release its connection, or
 * as a DataSet that is fully loaded before the method returns. Saves return an id, either through
 * an output parameter or as the first column of the first row the procedure selects, and deletes
 * return nothing. The methods share only the _db database object and SchoolId and impose no call
 * order of their own.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using quateBex.nBusObjInterfaces.nOnlineApplication;

using clEnum.nOnlineApplication;

namespace quateBex
{
    public partial class cSqlDataProvider : quateBex.nProvider.cSqlDataProviderBase, 
        quateBex.nDalInterfaces.IDbDataProvider, 
        quateBex.nDalInterfaces.IDbDataProviderForAthletics,
        quateBex.nDalInterfaces.IDbDataProviderForAuthorization,
        quateBex.nDalInterfaces.IDbDataProviderForCalendar,
        quateBex.nDalInterfaces.IDbDataProviderForAddress,
        quateBex.nDalInterfaces.IDbDataProviderForEducation,
        quateBex.nDalInterfaces.IDbDataProviderForEmergencyContact,
		quateBex.nDalInterfaces.IDbDataProviderForMedia,
        quateBex.nDalInterfaces.IDbDataProviderForOccupation,
        quateBex.nDalInterfaces.IDbDataProviderForPhone,
        quateBex.nDalInterfaces.IDbDataProviderForRelationship,
        quateBex.nDalInterfaces.IDbDataProviderForRole,
        quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo,
        quateBex.nDalInterfaces.IDbDataProviderForSecurity,
        quateBex.nDalInterfaces.IDbDataProviderForUser,
        quateBex.nDalInterfaces.IDbDataProviderForVendor,
        quateBex.nDalInterfaces.IDbDataProviderForCM,
        quateBex.nDalInterfaces.IDbDataProviderForCMPhoto,
        quateBex.nDalInterfaces.IDbDataProviderForAudio,
        quateBex.nDalInterfaces.IDbDataProviderForVideo,
        quateBex.nDalInterfaces.IDbDataProviderForPoll,
        quateBex.nDalInterfaces.IDbDataProviderForTrivia,
        quateBex.nDalInterfaces.IDbDataProviderForListManager, 
        quateBex.nDalInterfaces.IDbDataProviderForPushpage,
        quateBex.nDalInterfaces.IDbDataProviderForStyle,
        quateBex.nDalInterfaces.IDbDataProviderForUserFiles,
        quateBex.nDalInterfaces.IDbDataProviderForGroups,
        quateBex.nDalInterfaces.IDbDataProviderForNotification,
        quateBex.nDalInterfaces.IDbDataProviderForSearch,
        quateBex.nDalInterfaces.IDbDataProviderForAssignment,
        quateBex.nDalInterfaces.IDbDataProviderForPortal,
        quateBex.nDalInterfaces.IDbDataProviderForPerformanceHistory,
        quateBex.nDalInterfaces.IDbDataProviderForMessagePodium,
        quateBex.nDalInterfaces.IDbDataProviderForMessage,
        quateBex.nDalInterfaces.IDbDataProviderForText,
        quateBex.nDalInterfaces.IDbDataProviderForNews,
        quateBex.nDalInterfaces.IDbDataProviderForEvents,
        quateBex.nDalInterfaces.IDbDataProviderForMobile,
        quateBex.nDalInterfaces.IDbDataProviderForSchedule,
        quateBex.nDalInterfaces.IDbDataProviderForAnnouncement,
        quateBex.nDalInterfaces.IDbDataProviderForFormsCommerce,
        quateBex.nDalInterfaces.IDbDataProviderForDirectory,
        quateBex.nDalInterfaces.IDbDataProviderForAttendance,
        quateBex.nDalInterfaces.IDbDataProviderForLink,
        quateBex.nDalInterfaces.IDbDataProviderForDownload,
        quateBex.nDalInterfaces.IDbDataProviderForImpersonate,
        quateBex.nDalInterfaces.IDbDataProviderForWhConsole,
        quateBex.nDalInterfaces.IDbDataProviderForP3Engine,
        quateBex.nDalInterfaces.IDbDataProviderForGradeBook,
        quateBex.nDalInterfaces.IDbDataProviderForReport,
        quateBex.nDalInterfaces.IDbDataProviderForDV,
        quateBex.nDalInterfaces.IDbDataProviderForAssignmentType,
        quateBex.nDalInterfaces.IDbDataProviderForGrading,
        quateBex.nDalInterfaces.IDbDataProviderForDataDirect,
        quateBex.nDalInterfaces.IDbDataProviderForSyllabus,
        quateBex.nDalInterfaces.IDbDataProviderForGradingRubric,
        quateBex.nDalInterfaces.IDbDataProviderForExpectations,
        quateBex.nDalInterfaces.IDbDataProviderForNewsComment,
        quateBex.nDalInterfaces.IDbDataProviderForTopic,
        quateBex.nDalInterfaces.IDbDataProviderForBroadcast,
        quateBex.nDalInterfaces.IDbDataProviderForOfficialNote,
        quateBex.nDalInterfaces.IDbDataProviderForWidget,
        quateBex.nDalInterfaces.IDbDataProviderForPageEngine,
        quateBex.nDalInterfaces.IDbDataProviderForDiscussion,
        quateBex.nDalInterfaces.IDbDataProviderForAdmissions,
        quateBex.nDalInterfaces.IDbDataProviderForRssReader,
        quateBex.nDalInterfaces.IDbDataProviderForGuidedTour,
        quateBex.nDalInterfaces.IDbDataProviderForOnlineSignup,
        quateBex.nDalInterfaces.IDbDataProviderForOnlineApplication,
        quateBex.nDalInterfaces.IDbDataProviderForList,
        quateBex.nDalInterfaces.IDbDataProviderForFaq,
        quateBex.nDalInterfaces.IDbDataProviderForOffer,
        quateBex.nDalInterfaces.IDbDataProviderForContent,
        quateBex.nDalInterfaces.IDbDataProviderForFormContentType,
        quateBex.nDalInterfaces.IDbDataProviderForAffinity,
        quateBex.nDalInterfaces.IDbDataProviderForAnnualFund,
        quateBex.nDalInterfaces.IDbDataProviderForBusinessIndex,
        quateBex.nDalInterfaces.IDbDataProviderForSchool,
        quateBex.nDalInterfaces.IDbDataProviderForResourceBoard,
        quateBex.nDalInterfaces.IDbDataProviderForEmergencyBulletin,
        quateBex.nDalInterfaces.IDbDataProviderForPlayingField,
        quateBex.nDalInterfaces.IDbDataProviderForMonitorTeam,
        quateBex.nDalInterfaces.IDbDataProviderForEnrollment,
        quateBex.nDalInterfaces.IDbDataProviderForIntermediateLM,
        quateBex.nDalInterfaces.IDbDataProviderForLearningProfile,
        quateBex.nDalInterfaces.IDbDataProviderForAssessment,
        quateBex.nDalInterfaces.IDbDataProviderForEnrollmentContract,
        quateBex.nDalInterfaces.IDbDataProviderForAward,
        quateBex.nDalInterfaces.IDbDataProviderForAdmissionsTest,
        quateBex.nDalInterfaces.IDbDataProviderForScheduleMaker,
        quateBex.nDalInterfaces.IDbDataProviderForDuplicateUsers,
        quateBex.nDalInterfaces.IDbDataProviderForLogging,
        quateBex.nDalInterfaces.IDbDataProviderForBulletinBoard,
        quateBex.nDalInterfaces.IDbDataProviderForAppTester, 
        quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist,
        quateBex.nDalInterfaces.IDbDataProviderForInquiry,
        quateBex.nDalInterfaces.IDbDataProviderForPeopleFinder,
        quateBex.nDalInterfaces.IDbDataProviderForAssignmentCenter,
        quateBex.nDalInterfaces.IDbDataProviderForGroupPageAccess,
        quateBex.nDalInterfaces.IDbDataProviderForScoreboardSettings,
        quateBex.nDalInterfaces.IDbDataProviderForTestScores,
        quateBex.nDalInterfaces.IDbDataProviderForInterests,
        quateBex.nDalInterfaces.IDbDataProviderForProspectChecklist,
        quateBex.nDalInterfaces.IDbDataProviderPreferenceSetting,
        quateBex.nDalInterfaces.IDbDataProviderForAdmProcessFile,
        quateBex.nDalInterfaces.IDbDataProviderForEEConnect,
        quateBex.nDalInterfaces.IDbDataProviderForAdmNeedsChecklist,
        quateBex.nDalInterfaces.IDbDataProviderForVenue,
        quateBex.nDalInterfaces.IDbDataProviderForSchoolForm,
        quateBex.nDalInterfaces.IDbDataProviderForMedical,
        quateBex.nDalInterfaces.IDbDataProviderForTransferSchool,
        quateBex.nDalInterfaces.IDbDataProviderForGoogleApi,
        quateBex.nDalInterfaces.IDbDataProviderForPersonnelTypes,
        quateBex.nDalInterfaces.IDbDataProviderForRegister,
        quateBex.nDalInterfaces.IDbDataProviderForDorm,
        quateBex.nDalInterfaces.IDbDataProviderForFinancials,
        quateBex.nDalInterfaces.IDbDataProviderForPaymentServices,
        quateBex.nDalInterfaces.IDbDataProviderForCustomFields,
        quateBex.nDalInterfaces.IDbDataProviderForLti,
        quateBex.nDalInterfaces.IDbDataProviderForConduct,
        quateBex.nDalInterfaces.IDbDataProviderForFilterableViews,
        quateBex.nDalInterfaces.IDbDataProviderForAdvisory,
        quateBex.nDalInterfaces.IDbDataProviderForConnectRE,
        quateBex.nDalInterfaces.IDbDataProviderForBackgroundJobs,
        quateBex.nDalInterfaces.IDbDataProviderForAdmProfileSettings,
        quateBex.nDalInterfaces.IDbDataProviderForSmartTuition,
        quateBex.nDalInterfaces.IDbDataProviderForSsatb
        {
        #region Online Applicatioin

        #region Application data
        // Loads attachment rows into a DataSet, so the result is fully buffered and no reader is
        // left open when the method returns. The two ids go to different parameters: newId is
        // bound to @oa_application_form_id and applicationFormId is bound to @old_form_id.
        public DataSet ApplicationAttachmentsGet(int applicationFormId, int newId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_attachments_get"))
            {
                // SchoolId comes from the provider instance rather than from the arguments, so
                // every procedure in this region is called for whichever school that instance
                // holds.
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, newId);
                this._db.AddInParameter(cmd, "@old_form_id", DbType.Int32, applicationFormId);

                return this._db.ExecuteDataSet(cmd);
            }
        }


        // Removes one form by id for the current school. Nothing is returned, so the caller cannot
        // tell from this method whether a matching row existed.
        public void ApplicationFormDelete(int applicationFormId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_application_form_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);

                this._db.ExecuteNonQuery(cmd);
            }
        }

        // Hands a whole submitted form to the database in one call. Answers stay packed in formXml
        // and are taken apart inside the procedure, not here.
        public void ApplicationDataSubmit(int? loggedInUserId, int formId, string formXml, int? source, int? origin)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_application_submit"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@form_id", DbType.Int32, formId);
                // formXml is typed DbType.String rather than DbType.Xml, so it travels as plain
                // text and any XML parsing or validation happens in the procedure.
                this._db.AddInParameter(cmd, "@form_xml", DbType.String, formXml);
                this._db.AddInParameter(cmd, "@inquiry_source_id", System.Data.DbType.Int32, cNull.GetNull_Obsolete(source));
                this._db.AddInParameter(cmd, "@origin_id", System.Data.DbType.Int32, cNull.GetNull_Obsolete(origin));
                // When no user is logged in, the parameter is left off entirely rather than sent
                // as null. The procedure then uses its declared default for @last_modify_user_id,
                // and SQL Server rejects the call if the procedure declares none.
                if (loggedInUserId != null)
                {
                    this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32,  loggedInUserId.Value);
                }
                this._db.ExecuteNonQuery(cmd);
            }
        }


        // Returns the raw reader rather than a bool, so the caller decides what the rows mean. The
        // using block disposes only the command, so the caller must dispose the reader to close
        // the connection it holds.
        public IDataReader ApplicationHasActiveApp(int userId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_has_application_started"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

                return this._db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Application section

        // Fetches sections of a form. applicationSectionId and keyId are bound as given, while the
        // two optional user ids follow the omit-when-null rule. keyId is bound to @form_target_id.
        public IDataReader ApplicationSectionGet(int applicationFormId, int? applicationSectionId, int? keyId, int? loggedInUserId, int? masterUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_get"))
            {
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                this._db.AddInParameter(cmd, "@oa_section_id", DbType.Int32, applicationSectionId);
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@form_target_id", DbType.Int32, keyId);
                // Because of the omit-when-null rule, null and zero reach the procedure
                // differently. A zero is sent as a value, while a null leaves the procedure's
                // default in force.
                if (loggedInUserId != null)
                {
                    this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId.Value);
                }
                if (masterUserId != null)
                {
                    this._db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId.Value);
                }
                
                // The returned reader belongs to the caller, who must dispose it after reading
                // every section row.
                return this._db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates one section and reports its id through the @new_id output parameter.
        // ApplicationSectionId is passed through unchanged, so the procedure decides whether the
        // call inserts or updates.
        public int ApplicationSectionSave(IApplicationSection section)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_save"))
            {
                this._db.AddInParameter(cmd, "@oa_section_id", DbType.Int32, section.ApplicationSectionId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, section.ApplicationFormId);
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // Position is bound as a single byte, so only values from 0 to 255 fit. A larger
                // position cannot be converted to this parameter type when the command runs.
                this._db.AddInParameter(cmd, "@section_position", DbType.Byte, cNull.GetNull_Obsolete(section.Position));
                this._db.AddInParameter(cmd, "@description", DbType.String, cNull.GetNull(section.Name));
                // Size 4 is the byte width of an Int32. Output values become readable only after
                // ExecuteNonQuery has finished, which is why GetParameterValue is called after it.
                this._db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);
                this._db.ExecuteNonQuery(cmd);

                // If the procedure never assigns @new_id, the value comes back as DBNull and
                // Convert.ToInt32 throws InvalidCastException instead of returning an id.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@new_id"));
            }
        }

        // Deletes one section of a form. deleteSectionItems is forwarded as a flag, so the
        // procedure decides whether the section's items are removed with it.
        public void ApplicationSectionDelete(int applicationFormId, int applicationSectionId, bool deleteSectionItems)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_delete"))
            {
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                this._db.AddInParameter(cmd, "@oa_section_id", DbType.Int32, applicationSectionId);
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@delete_section_items", DbType.Boolean, deleteSectionItems);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        // Runs server-side validation for one application and returns the result rows as a reader,
        // which the caller must dispose. Unlike ApplicationSectionGet, both user ids are required
        // here and are always sent.
        public IDataReader ApplicationSectionValidate(int applicationId, bool? submit, int loggedInUserId, int masterUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_validate"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, applicationId);
                this._db.AddInParameter(cmd, "@submit", DbType.Boolean, cNull.GetNull_Obsolete(submit));
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId);
                return this._db.ExecuteReader(cmd);
            }
        }

        // Same call shape as ApplicationSectionValidate, but runs the enrollment contract
        // procedure and takes no master user id. The two argument lists differ only by
        // masterUserId.
        public IDataReader ContractSectionValidate(int applicationId, bool? submit, int loggedInUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.em_user_contract_validate"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, applicationId);
                this._db.AddInParameter(cmd, "@submit", DbType.Boolean, cNull.GetNull_Obsolete(submit));
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return this._db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Section body

        // Lists the field blocks available for a form type, optionally for one form. The caller
        // owns the returned reader.
        public IDataReader ApplicationFormFieldElementGet(int? applicationFormId, int formType)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_block_library_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                this._db.AddInParameter(cmd, "@form_type", DbType.Int32, formType);
                return this._db.ExecuteReader(cmd);
            }
        }

        // Reads the field block items of one section item. FieldElementItemId is optional and
        // bound as given. The caller must dispose the reader.
        public IDataReader ApplicationFieldBlockGet(int sectionItemId, int? FieldElementItemId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_field_block_item_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_section_item_id", DbType.Int32, sectionItemId);
                this._db.AddInParameter(cmd, "@oa_field_block_item_id", DbType.Int32, FieldElementItemId);
                
                return this._db.ExecuteReader(cmd);
            }
        }

        // Saves one field block item, combining settings from its FieldItem and its ElementItem,
        // and returns the id the procedure selects. FieldItem, ElementItem and
        // ElementItem.AttachmentFile must all be non-null. They are dereferenced while the
        // parameters are built, so a null one throws NullReferenceException before anything
        // reaches the database.
        public int ApplicationFieldBlockItemSave(IFieldElementItem fieldElementItem)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_block_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_field_block_item_id", DbType.Int32, cNull.GetNull_Obsolete(fieldElementItem.FieldElementItemId));
                // Required and Visible are plain bools sent without conversion, so they always
                // carry a value. OtherInd below passes through cNull.GetNull_Obsolete instead.
                this._db.AddInParameter(cmd, "@f_required", DbType.Boolean, fieldElementItem.FieldItem.Required);
                this._db.AddInParameter(cmd, "@f_visible", DbType.Boolean, fieldElementItem.FieldItem.Visible);
                this._db.AddInParameter(cmd, "@f_display_as", DbType.String, fieldElementItem.FieldItem.DisplayAs);
                this._db.AddInParameter(cmd, "@el_display_as", DbType.String, fieldElementItem.ElementItem.DisplayAs);
                this._db.AddInParameter(cmd, "@el_setting_1", DbType.String, fieldElementItem.ElementItem.Setting1);
                this._db.AddInParameter(cmd, "@el_setting_2", DbType.String, fieldElementItem.ElementItem.Setting2);
                this._db.AddInParameter(cmd, "@f_setting_1", DbType.String, fieldElementItem.FieldItem.Setting1);
                this._db.AddInParameter(cmd, "@f_setting_2", DbType.String, fieldElementItem.FieldItem.Setting2);
                this._db.AddInParameter(cmd, "@htmltype", DbType.String, fieldElementItem.FieldItem.UIType);
                this._db.AddInParameter(cmd, "@other_ind", DbType.Boolean, cNull.GetNull_Obsolete(fieldElementItem.FieldItem.OtherInd));
                this._db.AddInParameter(cmd, "@last_modify_user_Id", DbType.Int32, fieldElementItem.last_modify_user_id);
                this._db.AddInParameter(cmd, "@oa_element_id", DbType.Int32, cNull.GetNull_Obsolete(fieldElementItem.ElementItem.Id));
                this._db.AddInParameter(cmd, "@oa_section_item_id", DbType.Int32, cNull.GetNull_Obsolete(fieldElementItem.SectionItemId));
                this._db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(fieldElementItem.ElementItem.AttachmentFile.Attachment));
                // The lookup choices travel as one XML string built by FieldItem.GetLookUpXml. The
                // whole list goes in a single parameter rather than one call per choice.
                this._db.AddInParameter(cmd, "@lookup_xml", DbType.String, cNull.GetNull(fieldElementItem.FieldItem.GetLookUpXml()));
                // The cast unboxes the scalar directly, so it succeeds only when the procedure
                // selects an int. If no row is returned, ExecuteScalar gives null and the cast
                // throws NullReferenceException. A NULL value gives DBNull, and a decimal such as
                // a bare SCOPE_IDENTITY() result also fails; both throw InvalidCastException.
                int newId = (int)_db.ExecuteScalar(cmd);

                return newId;
            }
        }

        // Deletes one field block item by id for the current school. Nothing is returned.
        public void ApplicationFieldBlockItemDelete(int FieldElementItemId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_field_block_item_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_field_block_item_id", DbType.Int32, FieldElementItemId);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Element

        // Lists the element library for a form type. Unlike ApplicationFormFieldElementGet, it
        // takes no form id, so the result depends only on the school and the form type.
        public IDataReader ApplicationFormElementGet(int formType)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_element_library_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@form_type", DbType.Int32, formType);
                return this._db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Application

        // Lists applications for the viewing user. Each of the optional filters is added
        // only when it has a value, so a missing filter leaves the procedure's default in place
        // instead of sending null.
        public IDataReader ApplicationGet(int? applicationDataId, int loggedInUserId, int? reconcileFormType, int? reconcileType, int? paymentStatus)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_application_handle_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                if (applicationDataId != null)
                {
                    this._db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, applicationDataId.Value);
                }
                if (reconcileType != null)
                {
                    this._db.AddInParameter(cmd, "@reconcile_type", DbType.Int32, reconcileType.Value);
                }
                if (reconcileFormType != null)
                {
                    this._db.AddInParameter(cmd, "@reconcile_form_type", DbType.Int32, reconcileFormType.Value);
                }
                if (paymentStatus != null)
                {
                    this._db.AddInParameter(cmd, "@payment_status", DbType.Int32, paymentStatus.Value);
                }
                
                
                return this._db.ExecuteReader(cmd);
            }
        }

        // Sets the handled indicator on one application and returns the same id it was given. The
        // id is not read back from the database, so a nonexistent id still comes back unchanged.
        public int ApplicationSave(int applicationDataId, int handledInd)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_application_handle_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, applicationDataId);
                this._db.AddInParameter(cmd, "@handled_ind", DbType.Int32, handledInd);
                _db.ExecuteNonQuery(cmd);

                return applicationDataId;
            }
        }

        #endregion

        #region Positions

        // Stores a whole batch of positions in one round trip. postionXml is typed DbType.Xml, so
        // SQL Server converts it to xml and rejects malformed text before the procedure body runs.
        // tableName is sent as plain text.
        public void ApplicationFormPositionSave(int applicationFormId, string postionXml, string tableName)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_position_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                this._db.AddInParameter(cmd, "@xml", DbType.Xml, postionXml);
                this._db.AddInParameter(cmd, "@table_name", DbType.String, tableName);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Section Item

        // Looks up section items while a form is being designed. Every optional id goes through
        // cNull.GetNull and every parameter is always added, so the procedure receives each one
        // even when the caller has no value. A DataSet keeps every result set the procedure
        // returns, whereas a reader would need NextResult to reach them.
        public DataSet ApplicationSectionItemGet(int applicationFormId, int? sectionId, int? sectionItemId, int? fieldElementItemId, int? keyId, int? loggedInUserId, int? masterUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_item_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_section_id", DbType.Int32, cNull.GetNull(sectionId));
                this._db.AddInParameter(cmd, "@oa_section_item_id", DbType.Int32, cNull.GetNull(sectionItemId));
                this._db.AddInParameter(cmd, "@oa_field_block_item_id", DbType.Int32, cNull.GetNull(fieldElementItemId));
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                this._db.AddInParameter(cmd, "@form_target_id", DbType.Int32, cNull.GetNull(keyId));
                this._db.AddInParameter(cmd, "@viewer_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                this._db.AddInParameter(cmd, "@master_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                // ExecuteDataSet reads all rows before returning, so no connection stays open with
                // the caller.
                return this._db.ExecuteDataSet(cmd);
            }
        }

        // Overload for a filled-in application that calls the same procedure with a different
        // parameter set. It selects by @oa_application_id and @oa_block_id instead of form and
        // section ids, requires both user ids, and sends none of the form-level parameters used by
        // the other overload.
        public DataSet ApplicationSectionItemGet(int formDataId, int? blockId, int loggedInUserId, int masterUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_item_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, formDataId);
                this._db.AddInParameter(cmd, "@oa_block_id", DbType.Int32, cNull.GetNull(blockId));
                this._db.AddInParameter(cmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId);
                return this._db.ExecuteDataSet(cmd);
            }
        }

        // Saves a section item that can refer to an element, a field block, or both, and returns
        // the id the procedure selects. ElementItem, FieldBlockItem and ElementItem.AttachmentFile
        // must be non-null because their members are read unconditionally. The result is unboxed
        // under the same rules as in ApplicationFieldBlockItemSave.
        public int ApplicationSectionItemSave(ISectionItem data)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_item_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_section_id", DbType.Int32, data.ApplicationSectionId);
                this._db.AddInParameter(cmd, "@oa_element_id", DbType.Int32, cNull.GetNull_Obsolete(data.ElementItem.Id));
                this._db.AddInParameter(cmd, "@oa_block_id", DbType.Int32, cNull.GetNull_Obsolete(data.FieldBlockItem.Id));
                this._db.AddInParameter(cmd, "@oa_block_instances", DbType.Int32, cNull.GetNull_Obsolete(data.SectionBlockInstances));
                this._db.AddInParameter(cmd, "@oa_section_item_id", DbType.Int32, data.SectionItemId);
                this._db.AddInParameter(cmd, "@last_modify_user_Id", DbType.Int32, data.last_modify_user_id);
                this._db.AddInParameter(cmd, "@fb_setting_1", DbType.String, data.FieldBlockItem.FieldBlockSetting1);
                this._db.AddInParameter(cmd, "@fb_setting_2", DbType.String, data.FieldBlockItem.FieldBlockSetting2);
                this._db.AddInParameter(cmd, "@el_setting_1", DbType.String, data.ElementItem.Setting1);
                this._db.AddInParameter(cmd, "@el_setting_2", DbType.String, data.ElementItem.Setting2);
                this._db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(data.ElementItem.AttachmentFile.Attachment));
                this._db.AddInParameter(cmd, "@el_display_as", DbType.String, data.ElementItem.DisplayAs);
                this._db.AddInParameter(cmd, "@append_block_name", DbType.String, data.AppendBlockName);
                // AllowAddAnother is a plain bool, so it is always sent with a value.
                // SectionBlockInstances above may instead pass through cNull.GetNull_Obsolete.
                this._db.AddInParameter(cmd, "@allow_add_another", DbType.Boolean, data.AllowAddAnother);

                int newId = (int)_db.ExecuteScalar(cmd);
                        
                return newId;
            }
        }

        // Deletes one section item by id for the current school. Nothing is returned.
        public void ApplicationSectionItemDelete(int sectionItemId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.si_oa_section_item_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_section_item_id", DbType.Int32, sectionItemId);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        #endregion In Section Item

        #region Style

        // Reads the style settings for a form into a DataSet. formId may be null and goes through
        // cNull.GetNull, and defaultInd is always sent.
        public DataSet FormStyleGet(int? formId, bool defaultInd)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_style_form_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, cNull.GetNull(formId));
                this._db.AddInParameter(cmd, "@default_ind", DbType.Int32, defaultInd);
                return this._db.ExecuteDataSet(cmd);
            }
        }

        // Saves one style property value and reads the resulting id from @return_id after
        // execution. As in ApplicationSectionSave, Convert.ToInt32 throws InvalidCastException if
        // the output is left as DBNull.
        public int FormStylePropertySave(IFormStyleProperty prop)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_style_form_property_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_style_form_id", DbType.Int32, prop.StyleFormId);
                this._db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, prop.FormId);
                this._db.AddInParameter(cmd, "@oa_style_element_id", DbType.Int32, prop.StyleElementId);
                this._db.AddInParameter(cmd, "@oa_style_property_id", DbType.Int32, prop.StylePropertyId);
                this._db.AddInParameter(cmd, "@property_value", DbType.String, prop.PropertyValue);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, prop.last_modify_user_id);

                // Size 4 matches the Int32 output, as in ApplicationSectionSave.
                this._db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                this._db.ExecuteNonQuery(cmd);

                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Of the fields on prop, only StyleFormId and last_modify_user_id are sent, so the other
        // values on prop have no effect on the call. It returns a reader, so the caller must
        // dispose it even when no rows are expected; otherwise the connection stays open.
        public IDataReader FormStylePropertyDelete(IFormStyleProperty prop)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.oa_style_form_property_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@oa_style_form_id", DbType.Int32, prop.StyleFormId);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, prop.last_modify_user_id);

                return this._db.ExecuteReader(cmd);
            }
        }

        #endregion Style

        #endregion Application

    }
}
