/*
 * Maps calls from the application layer onto stored procedures, one method per procedure, through
 * the Enterprise Library Database object held in _db. Each method builds a stored procedure
 * command and adds the provider instance's SchoolId and the caller's values as typed parameters.
 * It then runs the command and returns an open IDataReader, a fully loaded DataSet, a scalar, an
 * output parameter value or nothing. The methods share only _db and SchoolId, so any of them can
 * be called on its own and in any order. Readers are handed back still open, and the caller must
 * consume and dispose them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nBusObjInterfaces.nAdmissionsTest;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nLearningProfile;
using quateBex.nBusObjInterfaces.nAward;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using quateBex.nBusObjInterfaces.nInterests;

namespace quateBex
{
    public partial class cSqlDataProvider :
         IDbDataProvider,
         IDbDataProviderForAthletics,
         IDbDataProviderForAuthorization,
         IDbDataProviderForCalendar,
         IDbDataProviderForAddress,
         IDbDataProviderForEducation,
         IDbDataProviderForEmergencyContact,
         IDbDataProviderForMedia,
         IDbDataProviderForOccupation,
         IDbDataProviderForPhone,
         IDbDataProviderForRelationship,
         IDbDataProviderForRole,
         IDbDataProviderForSchoolInfo,
         IDbDataProviderForSecurity,
         IDbDataProviderForUser,
         IDbDataProviderForVendor,
         IDbDataProviderForCM,
         IDbDataProviderForCMPhoto,
         IDbDataProviderForAudio,
         IDbDataProviderForVideo,
         IDbDataProviderForPoll,
         IDbDataProviderForTrivia,
         IDbDataProviderForListManager,
         IDbDataProviderForPushpage,
         IDbDataProviderForStyle,
         IDbDataProviderForUserFiles,
         IDbDataProviderForGroups,
         IDbDataProviderForNotification,
         IDbDataProviderForSearch,
         IDbDataProviderForAssignment,
         IDbDataProviderForPortal,
         IDbDataProviderForPerformanceHistory,
         IDbDataProviderForMessagePodium,
         IDbDataProviderForMessage,
         IDbDataProviderForText,
         IDbDataProviderForNews,
         IDbDataProviderForEvents,
         IDbDataProviderForMobile,
         IDbDataProviderForSchedule,
         IDbDataProviderForAnnouncement,
         IDbDataProviderForFormsCommerce,
         IDbDataProviderForDirectory,
         IDbDataProviderForAttendance,
         IDbDataProviderForLink,
         IDbDataProviderForDownload,
         IDbDataProviderForImpersonate,
         IDbDataProviderForWhConsole,
         IDbDataProviderForP3Engine,
         IDbDataProviderForGradeBook,
         IDbDataProviderForReport,
         IDbDataProviderForDV,
         IDbDataProviderForAssignmentType,
         IDbDataProviderForGrading,
         IDbDataProviderForDataDirect,
         IDbDataProviderForSyllabus,
         IDbDataProviderForGradingRubric,
         IDbDataProviderForExpectations,
         IDbDataProviderForNewsComment,
         IDbDataProviderForTopic,
         IDbDataProviderForBroadcast,
         IDbDataProviderForOfficialNote,
         IDbDataProviderForWidget,
         IDbDataProviderForPageEngine,
         IDbDataProviderForDiscussion, 
         IDbDataProviderForAdmissions,
         IDbDataProviderForRssReader,
         IDbDataProviderForGuidedTour,
         IDbDataProviderForOnlineSignup,
         IDbDataProviderForOnlineApplication,
         IDbDataProviderForList,
         IDbDataProviderForFaq,
         IDbDataProviderForOffer,
         IDbDataProviderForContent,
         IDbDataProviderForFormContentType,
         IDbDataProviderForAffinity,
         IDbDataProviderForAnnualFund,
         IDbDataProviderForBusinessIndex,
         IDbDataProviderForSchool,         
         IDbDataProviderForResourceBoard,
         IDbDataProviderForEmergencyBulletin,
         IDbDataProviderForPlayingField,
         IDbDataProviderForMonitorTeam,
         IDbDataProviderForEnrollment,
         IDbDataProviderForIntermediateLM,
         IDbDataProviderForLearningProfile,
         IDbDataProviderForAssessnent,
         IDbDataProviderForEnrollmentContract,
         IDbDataProviderForAward,
         IDbDataProviderForAdmissionsTest,
         IDbDataProviderForScheduleMaker,
         IDbDataProviderForDuplicateUsers,
         IDbDataProviderForLogging,
         IDbDataProviderForBulletinBoard,
         IDbDataProviderForAppTester,
         IDbDataProviderForAdmChecklist,
         IDbDataProviderForInquiry,
         IDbDataProviderForPeopleFinder,
         IDbDataProviderForAssignmentCenter,
         IDbDataProviderForGroupPageAccess,
         IDbDataProviderForScoreboardSettings,
         IDbDataProviderForTestScores,
         IDbDataProviderForInterests,
         IDbDataProviderForProspectChecklist, 
         IDbDataProviderPreferenceSetting,
         IDbDataProviderForAdmProcessFile,
         IDbDataProviderForEEConnect,
        IDbDataProviderForAdmNeedsChecklist,
         IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical,
        IDbDataProviderForTransferSchool
        
    {
        #region OnlineApplication
        /// <summary>
        /// Online application setting module call this to get application form sections information in the given school.
        /// Call the stored procedure "dbo.si_oa_section_get".
        /// </summary>
        /// <param name="applicationFormId">The form Id that target section to get it's information</param>
        /// <param name="applicationSectionId">The section's Id that information is being retrieving</param>
        /// <returns>An IDataReader with section information </returns>
        public IDataReader ApplicationSectionGet(int applicationFormId, int? applicationSectionId, int? keyId, int? loggedInUserId)
        {
            // Disposing the command at the end of this using block does not close the returned
            // reader. With the Enterprise Library, the reader keeps its connection open until the
            // caller closes or disposes it, and the same holds for every reader-returning method
            // here.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_get"))
            {
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(sqlComm, "@oa_section_id", DbType.Int32, applicationSectionId);
                // SchoolId comes from the provider instance and not from the arguments, so callers
                // cannot pick the school for any procedure in this class.
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                // keyId is sent as @form_target_id, the same parameter that
                // ApplicationSectionItemGet fills from its own keyId.
                _db.AddInParameter(sqlComm, "@form_target_id", DbType.Int32, keyId);
                // The user parameter is added only when a value is given. For example,
                // loggedInUserId null sends four parameters and leaves @last_modify_user_id to the
                // procedure's default, while 42 sends a fifth parameter with the value 42.
                if (loggedInUserId.HasValue)
                {
                    _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, loggedInUserId.Value);
                }
                // Returns the open reader with the section rows; the caller must read it and then
                // dispose it to free the connection.
                return _db.ExecuteReader(sqlComm);
            }
        }

        /// <summary>
        /// Save Application form settings. Call the stored procedure "dbo.si_oa_section_save".
        /// </summary>
        /// <param name="section">The IApplicationSection object to be saved. (in nOnlineApplication)</param>
        /// <returns>The value of the output parameter "@new_id".</returns>
        public int ApplicationSectionSave(IApplicationSection section)
        {
            // The saved section's id comes back through the @new_id output parameter instead of
            // through a result set, which is why ExecuteNonQuery is enough here.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_save"))
            {
                _db.AddInParameter(sqlComm, "@oa_section_id", DbType.Int32, section.ApplicationSectionId);
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, section.ApplicationFormId);
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                // Position is sent as DbType.Byte, so it must fit in 0 to 255. Position and name
                // go through the cNull helpers, while both ids are passed as they are.
                _db.AddInParameter(sqlComm, "@section_position", DbType.Byte, cNull.GetNull_Obsolete<byte>(section.Position));
                _db.AddInParameter(sqlComm, "@description", DbType.String, cNull.GetNull(section.Name));

                // The output parameter must be declared before execution so the procedure has
                // somewhere to write; a size of 4 matches a four-byte Int32.
                _db.AddOutParameter(sqlComm, "@new_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(sqlComm);
                // The output value can only be read after ExecuteNonQuery has run. Convert.ToInt32
                // throws if the procedure leaves @new_id as DBNull.
                return Convert.ToInt32(_db.GetParameterValue(sqlComm, "@new_id"));
            }
        }

        /// <summary>
        /// Delete Online application section. Call the stored procedure "dbo.si_oa_section_delete".
        /// </summary>
        /// <param name="applicationFormId">Online application form id. (in database AO_APPLICATION_FORM)</param>
        /// <param name="applicationSectionId">Online application section id. (in database AO_APPLICATION_SECTION)</param>
        /// <param name="deleteSectionItems">When delete section, if also delete the items under this section or not.</param>
        public void ApplicationSectionDelete(int applicationFormId, int applicationSectionId, bool deleteSectionItems)
        {
            // Sends the form id, the section id and the school id together, so a delete always
            // names both the form and the section.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_delete"))
            {
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(sqlComm, "@oa_section_id", DbType.Int32, applicationSectionId);
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                // The flag is passed through unchanged; whether the items under the section are
                // also removed depends on this flag being true and on what the procedure does with
                // it.
                _db.AddInParameter(sqlComm, "@delete_section_items", DbType.Boolean, deleteSectionItems);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        /// <summary>
        /// This method is used to call the stored procedure "dbo.si_oa_section_validate".
        /// </summary>
        public IDataReader ApplicationSectionValidate(int applicationId, bool? submit, int loggedInUserId)
        {
            // Validates one filled-in application rather than a form definition: it takes an
            // application id, not a form id, and returns the results as a reader.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_validate"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_id", DbType.Int32, applicationId);
                // submit is nullable, so a caller can validate without stating a submit choice.
                // True, false and no value all reach the procedure through cNull.GetNull_Obsolete.
                _db.AddInParameter(sqlComm, "@submit", DbType.Boolean, cNull.GetNull_Obsolete<bool>(submit));
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(sqlComm);
            }
        }
        /// <summary>
        /// This method is used to call the stored procedure "dbo.em_user_contract_validate".
        /// </summary>
        public IDataReader ContractSectionValidate(int applicationId, bool? submit, int loggedInUserId)
        {
            // Builds exactly the same four parameters as ApplicationSectionValidate, including
            // @oa_application_id, but runs the contract validation procedure instead. Both
            // validations therefore share one calling shape and one result handling path.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.em_user_contract_validate"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_id", DbType.Int32, applicationId);
                _db.AddInParameter(sqlComm, "@submit", DbType.Boolean, cNull.GetNull_Obsolete<bool>(submit));
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(sqlComm);
            }
        }
        /// <summary>
        /// call this to get field element information. call a stored procedure "dbo.si_oa_block_library_get"
        /// </summary>
        public IDataReader ApplicationFormFieldElementGet(int? applicationFormId, int formType)
        {
            // applicationFormId may be null and is passed as given without a cNull wrapper.
            // formType is always required.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_block_library_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(sqlComm, "@form_type", DbType.Int32, formType);
                return _db.ExecuteReader(sqlComm);
            }
        }

        /// <summary>
        /// call this to get field block item information. call a stored procedure "dbo.si_oa_field_block_item_get"
        /// </summary>
        public IDataReader ApplicationFieldBlockGet(int sectionItemId, int? FieldElementItemId)
        {
            // sectionItemId is always sent. FieldElementItemId is optional and passed as given, so
            // a caller can name one field block item or leave it out.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_field_block_item_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_section_item_id", DbType.Int32, sectionItemId);
                _db.AddInParameter(sqlComm, "@oa_field_block_item_id", DbType.Int32, FieldElementItemId);
                return _db.ExecuteReader(sqlComm);
            }
        }

        /// <summary>
        /// save application form field block settings. call a stored procedure "dbo.si_oa_section_block_save"
        /// </summary>
        /// <param name="fieldElementItem">IFieldElementItem, a class that contains field and element information</param>
        public int ApplicationFieldBlockItemSave(IFieldElementItem fieldElementItem)
        {
            // Builds one save from the two halves of IFieldElementItem: FieldItem supplies the f_
            // parameters and ElementItem supplies the el_ parameters.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_block_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                // The block item id, element id and section item id go through
                // cNull.GetNull_Obsolete. The display and setting strings are passed unchanged.
                _db.AddInParameter(sqlComm, "@oa_field_block_item_id", DbType.Int32, cNull.GetNull_Obsolete<int>(fieldElementItem.FieldElementItemId));
                _db.AddInParameter(sqlComm, "@f_required", DbType.Boolean, fieldElementItem.FieldItem.Required);
                _db.AddInParameter(sqlComm, "@f_visible", DbType.Boolean, fieldElementItem.FieldItem.Visible);
                _db.AddInParameter(sqlComm, "@f_display_as", DbType.String, fieldElementItem.FieldItem.DisplayAs);
                _db.AddInParameter(sqlComm, "@el_display_as", DbType.String, fieldElementItem.ElementItem.DisplayAs);
                _db.AddInParameter(sqlComm, "@el_setting_1", DbType.String, fieldElementItem.ElementItem.Setting1);
                _db.AddInParameter(sqlComm, "@el_setting_2", DbType.String, fieldElementItem.ElementItem.Setting2);
                _db.AddInParameter(sqlComm, "@f_setting_1", DbType.String, fieldElementItem.FieldItem.Setting1);
                _db.AddInParameter(sqlComm, "@f_setting_2", DbType.String, fieldElementItem.FieldItem.Setting2);
                // The modifying user is read from the item itself and not from a method argument,
                // so the caller must set last_modify_user_id before saving.
                _db.AddInParameter(sqlComm, "@last_modify_user_Id", DbType.Int32, fieldElementItem.last_modify_user_id);
                _db.AddInParameter(sqlComm, "@oa_element_id", DbType.Int32, cNull.GetNull_Obsolete<int>(fieldElementItem.ElementItem.Id));
                _db.AddInParameter(sqlComm, "@oa_section_item_id", DbType.Int32, cNull.GetNull_Obsolete<int>(fieldElementItem.SectionItemId));
                // AttachmentFile is read from ElementItem without a null check. The caller must
                // therefore supply both ElementItem and an AttachmentFile object even when there
                // is no attachment, or a NullReferenceException is thrown before the command runs.
                _db.AddInParameter(sqlComm, "@attachment", DbType.String, cNull.GetNull(fieldElementItem.ElementItem.AttachmentFile.Attachment));
                // The lookup XML is built and sent only when drop-down selection is allowed.
                // Otherwise @lookup_xml is left out and the procedure's own default applies.
                if (fieldElementItem.FieldItem.AllowDdlbSelection)
                {
                    _db.AddInParameter(sqlComm, "@lookup_xml", DbType.String, cNull.GetNull(fieldElementItem.FieldItem.GetLookUpXml()));
                }
                // ExecuteScalar returns the first column of the first row. The direct (int) cast
                // needs that value to be a non-null Int32, so the procedure must end by selecting
                // an integer.
                return (int)_db.ExecuteScalar(sqlComm);
            }
        }

        /// <summary>
        /// delete field block item. call a stored procedure "dbo.si_oa_field_block_item_delete"
        /// </summary>
        public void ApplicationFieldBlockItemDelete(int FieldElementItemId)
        {
            // Deletes a field block item by its id and the school id alone; unlike the save, no
            // user id is sent.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_field_block_item_delete"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_field_block_item_id", DbType.Int32, FieldElementItemId);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        /// <summary>
        /// call this to get application form element information from the given type. call a stored procedure "dbo.si_oa_element_library_get"
        /// </summary>
        public IDataReader ApplicationFormElementGet(int formType)
        {
            // Lists the element library for one form type. Unlike ApplicationFormFieldElementGet,
            // it takes no form id, so the result does not depend on a particular form.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_element_library_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@form_type", DbType.Int32, formType);
                return _db.ExecuteReader(sqlComm);
            }
        }

        /// <summary>
        /// Get application for input in this student context
        /// </summary>
        /// <param name="reconcileType">application data information</param>
        public IDataReader ApplicationGet(int? applicationDataId, bool? handledInd, int loggedInUserId, int? reconcileType)
        {
            // Reads applications with their handled state. applicationDataId and handledInd may be
            // null and go through cNull.GetNull, while the viewer id is always sent.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.oa_application_handle_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_id", DbType.Int32, cNull.GetNull(applicationDataId));
                _db.AddInParameter(sqlComm, "@handled_ind", DbType.Boolean, cNull.GetNull(handledInd));
                _db.AddInParameter(sqlComm, "@viewer_user_id", DbType.Int32, loggedInUserId);
                // reconcileType is added only when it has a value. For example, 2 sends
                // @reconcile_type = 2, while null sends no such parameter at all.
                if (reconcileType.HasValue)
                {
                    _db.AddInParameter(sqlComm, "@reconcile_type", DbType.Int32, reconcileType.Value);
                }
                return _db.ExecuteReader(sqlComm);
            }
        }

        /// <summary>
        /// update application data
        /// </summary>
        /// <param name="applicationDataId">Application data id</param>
        /// <param name="handledInd">Application was handled or not</param>
        public int ApplicationSave(int applicationDataId, bool handledInd)
        {
            // Writes only the handled flag of one application; no user id or other field is sent.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.oa_application_handle_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_id", DbType.Int32, applicationDataId);
                _db.AddInParameter(sqlComm, "@handled_ind", DbType.Boolean, handledInd);
                _db.ExecuteNonQuery(sqlComm);
                // Returns the id that was passed in, unchanged. Nothing is read back from the
                // procedure, so the return value says nothing about whether a row was changed.
                return applicationDataId;
            }
        }
        /// <summary>
        /// This method is used to save field element position in the given form id
        /// Call a stored procedure "dbo.si_oa_position_save"
        /// </summary>
        /// <param name="applicationFormId">application form id in question</param>
        /// <param name="postionXml">position xml</param>
        /// <param name="tableName">tablename of the content that needs to be 'save re-positioned within'</param>
        public void ApplicationFormPositionSave(int applicationFormId, string postionXml, string tableName)
        {
            // Saves many positions in one call: they arrive as one XML string, and tableName tells
            // the procedure which kind of content the positions belong to.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_position_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, applicationFormId);
                // Sent as DbType.Xml, so the string must be well-formed XML for the server to
                // accept the parameter.
                _db.AddInParameter(sqlComm, "@xml", DbType.Xml, postionXml);
                _db.AddInParameter(sqlComm, "@table_name", DbType.String, tableName);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        /// <summary>
        /// Get all section items in the given section. call a stored procedure, "dbo.si_oa_section_item_get"
        /// </summary>
        /// <param name="sectionId">section id if any</param>
        public DataSet ApplicationSectionItemGet(int applicationFormId, int? sectionId, int? sectionItemId, int? keyId)
        {
            // Returns a DataSet instead of a reader. All result sets are loaded into memory and
            // the connection is released before the method returns, so the caller has nothing to
            // dispose on the connection side.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_item_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                // Section, section item and form target are optional filters wrapped in
                // cNull.GetNull; the form id is always required.
                _db.AddInParameter(sqlComm, "@oa_section_id", DbType.Int32, cNull.GetNull(sectionId));
                _db.AddInParameter(sqlComm, "@oa_section_item_id", DbType.Int32, cNull.GetNull(sectionItemId));
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(sqlComm, "@form_target_id", DbType.Int32, cNull.GetNull(keyId));
                return _db.ExecuteDataSet(sqlComm);
            }
        }

        /// <summary>
        /// Save application form section items. Call the stored procedure "dbo.si_oa_section_item_save".
        /// </summary>
        /// <param name="data">ISectionItem object (in nOnlineApplication)</param>
        public int ApplicationSectionItemSave(ISectionItem data)
        {
            // Sends the section id, the element id and the field block id together with their
            // settings. The int read from ExecuteScalar is returned.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_item_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_section_id", DbType.Int32, data.ApplicationSectionId);
                _db.AddInParameter(sqlComm, "@oa_element_id", DbType.Int32, cNull.GetNull_Obsolete<int>(data.ElementItem.Id));
                _db.AddInParameter(sqlComm, "@oa_block_id", DbType.Int32, cNull.GetNull_Obsolete<int>(data.FieldBlockItem.Id));
                // The element id, block id and block instance count go through
                // cNull.GetNull_Obsolete, while the section item id itself is sent unchanged.
                _db.AddInParameter(sqlComm, "@oa_block_instances", DbType.Int32, cNull.GetNull_Obsolete<int>(data.SectionBlockInstances));
                _db.AddInParameter(sqlComm, "@oa_section_item_id", DbType.Int32, data.SectionItemId);
                _db.AddInParameter(sqlComm, "@last_modify_user_Id", DbType.Int32, data.last_modify_user_id);
                _db.AddInParameter(sqlComm, "@fb_setting_1", DbType.String, data.FieldBlockItem.FieldBlockSetting1);
                _db.AddInParameter(sqlComm, "@fb_setting_2", DbType.String, data.FieldBlockItem.FieldBlockSetting2);
                _db.AddInParameter(sqlComm, "@el_setting_1", DbType.String, data.ElementItem.Setting1);
                _db.AddInParameter(sqlComm, "@el_setting_2", DbType.String, data.ElementItem.Setting2);
                // As with field block items, ElementItem and its AttachmentFile must both be set
                // because Attachment is read directly. FieldBlockItem must also be set, since its
                // Id and settings are read above.
                _db.AddInParameter(sqlComm, "@attachment", DbType.String, cNull.GetNull(data.ElementItem.AttachmentFile.Attachment));
                _db.AddInParameter(sqlComm, "@el_display_as", DbType.String, data.ElementItem.DisplayAs);
                _db.AddInParameter(sqlComm, "@append_block_name", DbType.String, data.AppendBlockName);
                _db.AddInParameter(sqlComm, "@allow_add_another", DbType.Boolean, data.AllowAddAnother);
                // The (int) cast needs the first value the procedure returns to be a non-null
                // integer; anything else throws here.
                return (int)_db.ExecuteScalar(sqlComm);
            }
        }

        /// <summary>
        /// Delete section items. call a stored procedure, "dbo.si_oa_section_item_delete"
        /// </summary>
        /// <param name="sectionItemId"> id of the targeted section item</param>
        public void ApplicationSectionItemDelete(int sectionItemId)
        {
            // Deletes one section item by id within the school; it takes neither a form id nor a
            // user id.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_oa_section_item_delete"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_section_item_id", DbType.Int32, sectionItemId);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        /// <summary>
        /// Get online application form style information
        /// </summary>
        /// <param name="formId">form id</param>
        /// <param name="defaultInd">whether called by default form</param>
        public DataSet FormStyleGet(int? formId, bool defaultInd)
        {
            // Reads style settings as a DataSet. formId may be null through cNull.GetNull, and
            // defaultInd is always sent.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.oa_style_form_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, cNull.GetNull(formId));
                _db.AddInParameter(sqlComm, "@default_ind", DbType.Int32, defaultInd);
                return _db.ExecuteDataSet(sqlComm);
            }
        }

        /// <summary>
        /// save form style property
        /// </summary>
        /// <param name="prop">form style property</param>
        public int FormStylePropertySave(IFormStyleProperty prop)
        {
            // Saves one style property value for one form, element and property, and reads the
            // resulting id from the @return_id output parameter.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.oa_style_form_property_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_style_form_id", DbType.Int32, prop.StyleFormId);
                _db.AddInParameter(sqlComm, "@oa_application_form_id", DbType.Int32, prop.FormId);
                _db.AddInParameter(sqlComm, "@oa_style_element_id", DbType.Int32, prop.StyleElementId);
                _db.AddInParameter(sqlComm, "@oa_style_property_id", DbType.Int32, prop.StylePropertyId);
                _db.AddInParameter(sqlComm, "@property_value", DbType.String, prop.PropertyValue);
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, prop.last_modify_user_id);
                // The output parameter must be declared before execution; its size of 4 matches an
                // Int32.
                _db.AddOutParameter(sqlComm, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(sqlComm);
                // Convert.ToInt32 turns the boxed output into an int; a DBNull output would make
                // it throw.
                return System.Convert.ToInt32(_db.GetParameterValue(sqlComm, "@return_id"));
            }
        }

        /// <summary>
        /// delete form style property
        /// </summary>
        /// <param name="prop">form style property</param>
        /// <returns>list of the default property in the style form</returns>
        public IDataReader FormStylePropertyDelete(IFormStyleProperty prop)
        {
            // Only StyleFormId and last_modify_user_id are taken from prop. FormId,
            // StyleElementId, StylePropertyId and PropertyValue are not sent.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.oa_style_form_property_delete"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@oa_style_form_id", DbType.Int32, prop.StyleFormId);
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, prop.last_modify_user_id);
                // Uses ExecuteReader rather than ExecuteNonQuery because the procedure returns
                // rows after deleting. The caller must read and dispose that reader.
                return _db.ExecuteReader(sqlComm);
            }
        }
        #endregion

        #region RSS READER internal scripts
        /// <summary>
        /// Save rss reader details.
        /// </summary>
        /// <param name="readerId">reader id</param>
        /// <param name="url">url of the information resource</param>
        /// <param name="numberOfItems">number of items to display</param>
        /// <param name="contextLabelId">entity label</param>
        /// <param name="contextValue">entity key</param>
        public void RssReaderSave(int loggedInUserId, int readerId, string url, int numberOfItems, int contextLabelId, int contextValue)
        {
            // Keys the reader by the entity given as contextLabelId and contextValue, and records
            // loggedInUserId as the modifying user.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.rss_reader_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@rss_reader_id", DbType.Int32, readerId);
                _db.AddInParameter(sqlComm, "@rss_url", DbType.String, url);
                _db.AddInParameter(sqlComm, "@num_items", DbType.Int32, numberOfItems);
                _db.AddInParameter(sqlComm, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(sqlComm, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        /// <summary>
        /// Get reader settings.
        /// </summary>
        /// <param name="contextLabelId">label of entity</param>
        /// <param name="contextValue">key of entity</param>
        /// <returns>Reader object</returns>
        public IDataReader RssReaderGet(int contextLabelId, int contextValue)
        {
            // Looks readers up by entity rather than by reader id, using the same label and value
            // pair that RssReaderSave writes.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.rss_reader_get"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(sqlComm, "@context_value", DbType.Int32, contextValue);
                return _db.ExecuteReader(sqlComm);
            }
        }

        /// <summary>
        /// Delete a reader.
        /// </summary>
        /// <param name="readerId">reader to delete</param>
        public void RssReaderDelete(int loggedInUserId, int readerId)
        {
            // Deletes by reader id and records the deleting user in @last_modify_user_id.
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.rss_reader_delete"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@rss_reader_id", DbType.Int32, readerId);
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        // Runs dbo.vRSSLink with three feed type flags and the user id, and returns every result
        // set as a DataSet. For example, rssInd true with iCalInd and podcastInd false sends
        // @rss_ind as true and the other two flags as false.
        public DataSet RssEnabledLinks(bool rssInd, bool iCalInd, bool podcastInd, int loggedInUserId)
        {
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.vRSSLink"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@rss_ind", DbType.Boolean, rssInd);
                _db.AddInParameter(sqlComm, "@ical_ind", DbType.Boolean, iCalInd);
                _db.AddInParameter(sqlComm, "@pcast_ind", DbType.Boolean, podcastInd);
                _db.AddInParameter(sqlComm, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteDataSet(sqlComm);
            }
        }
        #endregion

        #region Guided Tour

        // Stores a user's choice for one guided tour. optionValue is passed through as a plain
        // integer, and its meaning is settled by the procedure.
        public void GuidedTourUpdateUserPreference(int userId, int optionValue, int guidedTourId)
        {
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.guided_tour_user_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(sqlComm, "@opt_value", DbType.Int32, optionValue);
                _db.AddInParameter(sqlComm, "@guided_tour_id", DbType.Int32, guidedTourId);
                _db.ExecuteNonQuery(sqlComm);
            }
        }

        // Turns the scalar from dbo.guided_tour_display_list into a bool: a result of 1 gives
        // true, and any other integer, such as 0 or 2, gives false.
        public bool GuidedTourUserPreferenceGet(int userId)
        {
            // Starts as false, so every result other than 1 leaves the answer false.
            bool preference = false;
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.guided_tour_display_list"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlComm, "@user_id", DbType.Int32, userId);
                // The (int) cast needs a non-null integer in the first column of the first row; no
                // row or a DBNull value would make the cast throw.
                int result = (int)_db.ExecuteScalar(sqlComm);
                if (result == 1)
                {
                    preference = true;
                }
            }
            return preference;
        }

        #endregion

        #region Online Signup

        // Saves the order of one student's signup requests. requestOrder is sent as text, and
        // masterUserId is recorded as the modifying user.
        public void OnlineSignupSelectionOrderSave(int studentUserId, string requestOrder, int masterUserId)
        {
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_os_selection_order_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(sqlComm, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(sqlComm, "@request_order", DbType.String, requestOrder);
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(sqlComm);
            }
        }
        // studentUserId and leadSectionId arrive as strings and are sent as DbType.String, unlike
        // the Int32 student id of OnlineSignupSelectionOrderSave. bulkType is passed through as an
        // integer.
        public void OnlineSignupRecommendBulkSave(string studentUserId, 
                                                    string leadSectionId,
                                                    int loggedInUserId, 
                                                    int masterUserId,
                                                    int bulkType)
        {
            using (DbCommand sqlComm = _db.GetStoredProcCommand("dbo.si_os_recommend_bulk_save"))
            {
                _db.AddInParameter(sqlComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(sqlComm, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(sqlComm, "@lead_section_id", DbType.String, leadSectionId);
                // Two user ids travel separately: loggedInUserId goes to @viewer_id and
                // masterUserId to @last_modify_user_id, so they may hold different users.
                _db.AddInParameter(sqlComm, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(sqlComm, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(sqlComm, "@bulk_type", DbType.Int32, bulkType);
                _db.ExecuteNonQuery(sqlComm);
            }
        }
        #endregion
 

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
    }
}
