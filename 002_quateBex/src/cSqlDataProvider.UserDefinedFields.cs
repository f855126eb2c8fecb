/*
 * Wraps stored procedure calls for registration checks, athletics and dorm group lists, custom
 * (user-defined) fields with their lookup tables and stored values, and student conduct setup,
 * infractions, consequences and reports. Every method builds a command from the shared _db
 * database object and always adds the provider's SchoolId as @school_id, so each call is scoped to
 * one school. It then adds the caller's values by parameter name and runs the command in one of
 * three ways. Read methods hand back an open IDataReader that the caller must consume and dispose.
 * Save and delete methods use ExecuteNonQuery or ExecuteScalar. Entity objects supply their ids,
 * XML lists and last_modify_user_id, which are copied straight into parameters, and the procedures
 * decide what is stored or returned.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nProvider;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nMonitorTeam;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nDirectory;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nP3Engine;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nBusObjInterfaces.nBroadcast;
using quateBex.nBusObjInterfaces.nOfficialNote;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nIntermediateLM;
using quateBex.nBusObjInterfaces.nLearningProfile;
using quateBex.nBusObjInterfaces.nAward;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nAdmissionsTest;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using quateBex.nBusObjInterfaces.nInterests;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nGoogleApi;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nBusObjInterfaces.nCustomFields;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nBusObjInterfaces.nConduct;
using quateBex.nBusObjInterfaces.nSsatb;

namespace quateBex
{
    /// <summary>
    /// Sql Server Implementation of Database provider; for use with all the IDataProviders.
    /// </summary>
    public partial class cSqlDataProvider : cSqlDataProviderBase
        , IDbDataProvider
        , IDbDataProviderForAthletics
        , IDbDataProviderForAuthorization
        , IDbDataProviderForCalendar
        , IDbDataProviderForAddress
        , IDbDataProviderForEducation
        , IDbDataProviderForEmergencyContact
        , IDbDataProviderForMedia
        , IDbDataProviderForOccupation
        , IDbDataProviderForPhone
        , IDbDataProviderForRelationship
        , IDbDataProviderForRole
        , IDbDataProviderForSchoolInfo
        , IDbDataProviderForSecurity
        , IDbDataProviderForUser
        , IDbDataProviderForVendor
        , IDbDataProviderForCM
        , IDbDataProviderForCMPhoto
        , IDbDataProviderForAudio
        , IDbDataProviderForVideo
        , IDbDataProviderForPoll
        , IDbDataProviderForTrivia
        , IDbDataProviderForListManager
        , IDbDataProviderForPushpage
        , IDbDataProviderForStyle
        , IDbDataProviderForUserFiles
        , IDbDataProviderForGroups
        , IDbDataProviderForNotification
        , IDbDataProviderForSearch
        , IDbDataProviderForAssignment
        , IDbDataProviderForPortal
        , IDbDataProviderForPerformanceHistory
        , IDbDataProviderForMessagePodium
        , IDbDataProviderForMessage
        , IDbDataProviderForText
        , IDbDataProviderForNews
        , IDbDataProviderForEvents
        , IDbDataProviderForMobile
        , IDbDataProviderForSchedule
        , IDbDataProviderForAnnouncement
        , IDbDataProviderForFormsCommerce
        , IDbDataProviderForDirectory
        , IDbDataProviderForAttendance
        , IDbDataProviderForLink
        , IDbDataProviderForDownload
        , IDbDataProviderForImpersonate
        , IDbDataProviderForWhConsole
        , IDbDataProviderForP3Engine
        , IDbDataProviderForGradeBook
        , IDbDataProviderForReport
        , IDbDataProviderForDV
        , IDbDataProviderForAssignmentType
        , IDbDataProviderForGrading
        , IDbDataProviderForDataDirect
        , IDbDataProviderForSyllabus
        , IDbDataProviderForGradingRubric
        , IDbDataProviderForExpectations
        , IDbDataProviderForNewsComment
        , IDbDataProviderForTopic
        , IDbDataProviderForBroadcast
        , IDbDataProviderForOfficialNote
        , IDbDataProviderForWidget
        , IDbDataProviderForPageEngine
        , IDbDataProviderForDiscussion
        , IDbDataProviderForAdmissions
        , IDbDataProviderForRssReader
        , IDbDataProviderForGuidedTour
        , IDbDataProviderForOnlineSignup
        , IDbDataProviderForOnlineApplication
        , IDbDataProviderForList
        , IDbDataProviderForFaq
        , IDbDataProviderForOffer
        , IDbDataProviderForContent
        , IDbDataProviderForFormContentType
        , IDbDataProviderForAffinity
        , IDbDataProviderForAnnualFund
        , IDbDataProviderForBusinessIndex
        , IDbDataProviderForSchool
        , IDbDataProviderForResourceBoard
        , IDbDataProviderForEmergencyBulletin
        , IDbDataProviderForPlayingField
        , IDbDataProviderForMonitorTeam
        , IDbDataProviderForEnrollment
        , IDbDataProviderForIntermediateLM
        , IDbDataProviderForLearningProfile
        , IDbDataProviderForAssessment
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward
        , IDbDataProviderForAdmissionsTest
        , IDbDataProviderForScheduleMaker
        , IDbDataProviderForDuplicateUsers
        , IDbDataProviderForLogging
        , IDbDataProviderForBulletinBoard
        , IDbDataProviderForAppTester
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder
        , IDbDataProviderForAssignmentCenter
        , IDbDataProviderForGroupPageAccess
        , IDbDataProviderForScoreboardSettings
        , IDbDataProviderForTestScores
        , IDbDataProviderForInterests
        , IDbDataProviderForProspectChecklist
        , IDbDataProviderPreferenceSetting
        , IDbDataProviderForAdmProcessFile
        , IDbDataProviderForEEConnect
        , IDbDataProviderForAdmNeedsChecklist
        , IDbDataProviderForVenue
        , IDbDataProviderForSchoolForm
        , IDbDataProviderForMedical
        , IDbDataProviderForTransferSchool
        , IDbDataProviderForGoogleApi
        , IDbDataProviderForPersonnelTypes
        , IDbDataProviderForRegister
        , IDbDataProviderForDorm
        , IDbDataProviderForFinancials
        , IDbDataProviderForPaymentServices
        , IDbDataProviderForCustomFields
        , IDbDataProviderForLti
        , IDbDataProviderForConduct
        , IDbDataProviderForFilterableViews
        , IDbDataProviderForAdvisory
        , IDbDataProviderForConnectRE
        , IDbDataProviderForBackgroundJobs
        , IDbDataProviderForAdmProfileSettings
        , IDbDataProviderForSmartTuition
        , IDbDataProviderForSsatb
    {
        // Answers whether the student given by UserId has registration rows in the current school.
        // The answer rests entirely on the single value the procedure returns, and because the
        // call is scalar, no reader or connection is left open for the caller.
        public Boolean HasRegistartionRows( Int32 UserId )
        {
            using( var cmd = _db.GetStoredProcCommand( "dbo.pd_registration_student_grade_previous_and_current" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@student_user_id", DbType.Int32, UserId );

                // Convert.ToBoolean gives true for any nonzero number, for example 1 or 3, and
                // false for 0. An empty result set makes ExecuteScalar return null, which converts
                // to false. A NULL in the first cell arrives as DBNull and throws
                // InvalidCastException, so whenever the procedure returns a row, its first value
                // must be non-null.
                return Convert.ToBoolean( _db.ExecuteScalar( cmd ) );
            }
        }

        // The call asks for the user's groups by association, and which rows come back is decided
        // wholly by the procedure. Like every reader method here, the result is an open reader
        // over a live connection.
        public IDataReader AthleticsEnrollmentGetByUserId( int userId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_groups_by_association_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@user_id", DbType.Int32, userId );
                // Disposing the command at the end of the using block does not close the reader
                // returned here. The caller owns that reader and must dispose it, for example in
                // its own using block, to release the connection.
                return _db.ExecuteReader( cmd );
            }
        }
        // Lists dorm groups for one school year, narrowed by a room filter and a level number. The
        // parameters are added in a different order from the method signature, with modifyUserId
        // last. That is harmless because stored procedure parameters bind by name, so anyone
        // adding a parameter must match the procedure's parameter name, not a position.
        public IDataReader DormsGet( string schoolYear, string filter, int modifyUserId, int levelNum )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.dorm_groups_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // The school year goes in as its text label under @school_year_label, not as a
                // numeric id.
                _db.AddInParameter( cmd, "@school_year_label", DbType.String, schoolYear );
                _db.AddInParameter( cmd, "@room_filter", DbType.String, filter );
                _db.AddInParameter( cmd, "@level_num", DbType.Int32, levelNum );
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, modifyUserId );
                return _db.ExecuteReader( cmd );
            }
        }
        // Lists every custom-field lookup table for the current school, with no other filter.
        public IDataReader UserDefinedTableList()
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_tables_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                return _db.ExecuteReader( cmd );
            }
        }
        // Creates or updates one lookup table in a single call. The id, name, abbreviation flag
        // and full value list travel together, and the values go as one XML document from
        // ValuesXml rather than one call per value.
        public Int32 UserDefinedTableSave( IUserDefinedTable table )
        {
            using( var cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_table_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // An id of 0 or below marks a new table and is sent as NULL. For example, TableId
                // 0 or -1 both reach @table_id as NULL, while TableId 12 is sent as 12.
                if( table.TableId <= 0 )
                {
                    _db.AddInParameter( cmd, "@table_id", DbType.Int32, DBNull.Value );
                }
                else
                {
                    _db.AddInParameter( cmd, "@table_id", DbType.Int32, table.TableId );
                }
                _db.AddInParameter( cmd, "@table_name", DbType.String, table.TableName );
                _db.AddInParameter( cmd, "@use_abbreviation", DbType.Boolean, table.UseAbbreviations );
                _db.AddInParameter( cmd, "@value_xml", DbType.Xml, table.ValuesXml );
                // last_modify_user_id is nullable and is unwrapped with .Value, so the caller must
                // set it first. An unset value throws InvalidOperationException before anything
                // reaches the database.
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, table.last_modify_user_id.Value );

                _db.ExecuteScalar( cmd );
            }
            // Returns 0 in every case, whatever scalar the procedure produced. A caller that needs
            // a newly created table's id has to read it back through UserDefinedTableList.
            return 0;
        }
        // Deletes a lookup table using only its id; no other property of the table object is sent.
        // The id goes in as @udf_table_id, a different parameter name from the @table_id used by
        // the save and value-list calls.
        public void UserDefinedTableDelete( IUserDefinedTable table )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_table_delete" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@udf_table_id", DbType.Int32, table.TableId );

                _db.ExecuteNonQuery( cmd );
            }
        }
        // Runs the value cleanup for one lookup table, sending replaceWithValue as
        // @replacement_value. The XML sent is whatever ValuesXml holds in memory at call time, the
        // same property UserDefinedTableSave sends, not a list read back from the database.
        public void UserDefinedTableCleanup( IUserDefinedTable table, int replaceWithValue )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_table_values_cleanup" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@udf_table_id", DbType.Int32, table.TableId );
                _db.AddInParameter( cmd, "@value_in_xml", DbType.Xml, table.ValuesXml );
                _db.AddInParameter( cmd, "@replacement_value", DbType.Int32, replaceWithValue );

                _db.ExecuteNonQuery( cmd );
            }
        }
        // Reads the values of one lookup table. The id is sent as @table_id here, while the delete
        // and cleanup calls send it as @udf_table_id.
        public IDataReader UserDefinedTableValueList( int tableId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_table_values_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@table_id", DbType.Int32, tableId );

                return _db.ExecuteReader( cmd );
            }
        }
        // Lists all custom field definitions for the school with no location filter.
        // UserDefinedFieldsByLocation takes a location index id to narrow its list.
        public IDataReader UserDefinedFieldList()
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_fields_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                return _db.ExecuteReader( cmd );
            }
        }
        // Lists the custom field locations recorded for the current school.
        public IDataReader UserDefinedLocationsGet()
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_locations_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );

                return _db.ExecuteReader( cmd );
            }
        }
        // Creates or updates one custom field and, in the same call, sends its lookup table's
        // name, abbreviation flag and value XML taken from the table argument. The table id sent
        // is field.TableId, not table.TableId, so the field decides which table it points at while
        // the table object supplies only name, flag and values.
        public Int32 UserDefinedFieldSave( IUserDefinedField field, IUserDefinedTable table )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // Only an id of exactly 0 counts as new and is sent as NULL. A negative FieldId
                // such as -1 is sent as -1, unlike the table id check just below, which treats 0
                // and below as new.
                if( field.FieldId == 0 )
                {
                    _db.AddInParameter( cmd, "@udf_field_id", DbType.Int32, DBNull.Value );
                }
                else
                {
                    _db.AddInParameter( cmd, "@udf_field_id", DbType.Int32, field.FieldId );
                }
                _db.AddInParameter( cmd, "@udf_data_type_id", DbType.Int32, field.DataTypeId );
                _db.AddInParameter( cmd, "@udf_location_index_id", DbType.Int32, field.LocationIndexId );
                // A field with TableId 0 or below is sent with a NULL table id; for example,
                // TableId 0 sends NULL while TableId 5 sends 5. The table's name, abbreviation
                // flag and values are still sent either way.
                if( field.TableId <= 0 )
                {
                    _db.AddInParameter( cmd, "@udf_table_id", DbType.Int32, DBNull.Value );
                }
                else
                {
                    _db.AddInParameter( cmd, "@udf_table_id", DbType.Int32, field.TableId );
                }
                // The table name and value XML pass through cNull.GetNull here, while
                // UserDefinedTableSave sends the same properties directly.
                _db.AddInParameter( cmd, "@udf_table_name", DbType.String, cNull.GetNull( table.TableName ) );
                _db.AddInParameter( cmd, "@use_abbreviation", DbType.Boolean, table.UseAbbreviations );
                _db.AddInParameter( cmd, "@value_xml", DbType.Xml, cNull.GetNull( table.ValuesXml ) );
                _db.AddInParameter( cmd, "@field_name", DbType.String, field.FieldName );
                _db.AddInParameter( cmd, "@status", DbType.Boolean, field.Active );
                _db.AddInParameter( cmd, "@unique_ind", DbType.Boolean, field.Unique );
                _db.AddInParameter( cmd, "@required_ind", DbType.Boolean, field.Required );
                // .Value requires last_modify_user_id to be set; a null value throws
                // InvalidOperationException before the command runs.
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, field.last_modify_user_id.Value );

                _db.ExecuteNonQuery( cmd );
            }
            // Always returns 0; the procedure runs through ExecuteNonQuery, so no id is read back
            // for a new field.
            return 0;
        }
        // Deletes a custom field using only FieldId; the rest of the field object is not sent.
        public void UserDefinedFieldDelete( IUserDefinedField field )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_delete" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@udf_field_id", DbType.Int32, field.FieldId );

                _db.ExecuteNonQuery( cmd );
            }
        }
        // Lists the custom fields assigned to one location index for the current school.
        public IDataReader UserDefinedFieldsByLocation( int locationIndexId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_fields_by_loc_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@location_index_id", DbType.Int32, locationIndexId );

                return _db.ExecuteReader( cmd );
            }
        }
        // Reads the stored custom field values for one usage at one location.
        // UserDefinedFieldDataSave writes under the same pair of locationIndexId and usageId, so a
        // read after a save with the same pair targets the same values.
        public IDataReader UserDefinedFieldDataGet( int locationIndexId, int usageId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_usage_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@location_index_id", DbType.Int32, locationIndexId );
                _db.AddInParameter( cmd, "@usage_id", DbType.Int32, usageId );

                return _db.ExecuteReader( cmd );
            }
        }
        // Writes all custom field values for one location and usage in a single call, carried
        // together in fieldsXML. The string is typed as XML, so it must be well-formed or SQL
        // Server rejects the parameter.
        public void UserDefinedFieldDataSave( int locationIndexId, int usageId, string fieldsXML, int lastModifyUserId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_defined_field_usage_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@location_index_id", DbType.Int32, locationIndexId );
                _db.AddInParameter( cmd, "@usage_id", DbType.Int32, usageId );
                _db.AddInParameter( cmd, "@fields_xml", DbType.Xml, fieldsXML );
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId );

                _db.ExecuteNonQuery( cmd );
            }
        }
        /// <summary>
        /// Gets the conduct list 
        /// </summary>
        /// <param name="levelNum"></param>
        /// <returns>conducts</returns>
        public IDataReader ConductSetupGet( Int32 levelNum )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_setup_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // Setup is read per level number; ConductSetupSave stores its setting under the
                // same @level_num.
                _db.AddInParameter( cmd, "@level_num", DbType.Int32, levelNum );
                return _db.ExecuteReader( cmd );
            }
        }
        /// <summary>
        /// save the conduct settings
        /// </summary>
        /// <param name="conductSave"></param>
        /// <returns></returns>
        public Int32 ConductSetupSave( IConductSetup conductSave )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_setup_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@level_num", DbType.Int32, conductSave.LevelNum );
                _db.AddInParameter( cmd, "@use_points_ind", DbType.Boolean, conductSave.UsePointsInd );
                // The acting user comes from LastModifiedUserId on this object, a differently
                // named property from the last_modify_user_id that the other conduct objects use.
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, conductSave.LastModifiedUserId );
                _db.ExecuteNonQuery( cmd );
                // Returns 0 in every case; nothing is read back from the procedure.
                return 0;

            }
        }
        /// <summary>
        /// gets the list of roles with access to reporting a specific infraction.
        /// </summary>
        /// <param name="infractionId"></param>
        /// <param name="reportedInfractionId"></param>
        /// <returns></returns>
        public IDataReader ConductInfractionAccessGroupGet( Int32? infractionId, Int32? reportedInfractionId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_infraction_access_group_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // Both ids are nullable and are added as given, so a caller can supply one and
                // leave the other null; which one drives the lookup is decided by the procedure.
                _db.AddInParameter( cmd, "@infraction_id", DbType.Int32, infractionId );
                _db.AddInParameter( cmd, "@reported_infraction_id", DbType.Int32, reportedInfractionId );
                return _db.ExecuteReader( cmd );
            }
        }
        /// <summary>
        /// Gets the conduct infraction list 
        /// </summary>
        /// <param name="levelNum"></param>
        /// <param name="gradeLevel"></param>
        /// <returns></returns>
        public IDataReader ConductInfractionList( Int32? levelNum, Int32? gradeLevel )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_infraction_get " ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@level_num", DbType.Int32, levelNum );
                // Both filters are nullable. The grade filter is sent under @grade_id even though
                // the argument is named gradeLevel.
                _db.AddInParameter( cmd, "@grade_id", DbType.Int32, gradeLevel );
                return _db.ExecuteReader( cmd );
            }
        }
        /// <summary>
        /// saves the infraction
        /// </summary>
        /// <param name="infraction"></param>
        /// <returns></returns>
        public Int32 ConductInfractionSave( IInfraction infraction )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_infraction_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // The infraction id is added only when it is positive. For a new infraction such
                // as InfractionId 0, the parameter is left off entirely and the procedure's own
                // default for @infraction_id applies, unlike the custom-field saves, which send an
                // explicit NULL.
                if( infraction.InfractionId > 0 )
                {
                    _db.AddInParameter( cmd, "@infraction_id", DbType.Int32, infraction.InfractionId );
                }
                _db.AddInParameter( cmd, "@description", DbType.String, infraction.Description );
                _db.AddInParameter( cmd, "@sort_order", DbType.Int32, infraction.SortOrder );
                _db.AddInParameter( cmd, "@approval_required", DbType.Boolean, infraction.ApprovalRequired );
                _db.AddInParameter( cmd, "@inactive", DbType.Boolean, infraction.Inactive );
                // Grade levels, access groups and, further down, consequences are each sent as one
                // XML document, so all three lists travel in the same call as the infraction's
                // description, order, flags and points.
                _db.AddInParameter( cmd, "@grade_level", DbType.Xml, infraction.GradeLevelXml );
                _db.AddInParameter( cmd, "@access_group", DbType.Xml, infraction.AccessGroupXml );
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, infraction.last_modify_user_id );
                _db.AddInParameter( cmd, "@points", DbType.Int32, infraction.Points );
                _db.AddInParameter( cmd, "@consequence", DbType.Xml, infraction.ConsequenceListXml );
                _db.AddInParameter( cmd, "@faculty_access_ind", DbType.Boolean, infraction.FacultyAccessInd );
                _db.ExecuteNonQuery( cmd );
                // Returns 0 in every case; a new infraction's id is not read back.
                return 0;

            }
        }

        /// <summary>
        /// deletes the infraction
        /// </summary>
        /// <param name="infraction"></param>
        /// <returns></returns>
        public Int32 ConductInfractionDelete( IInfraction infraction )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_infraction_delete" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@infraction_id", DbType.Int32, infraction.InfractionId );
                // The acting user is sent along with the infraction id.
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, infraction.last_modify_user_id );
                _db.ExecuteNonQuery( cmd );
                return 0;

            }
        }
        /// <summary>
        /// gets the list of consequences
        /// </summary>
        /// <returns></returns>
        public IDataReader ConsequenceList()
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_consequence_get " ) )
            {
                // Lists consequences for the school with no further filter.
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                return _db.ExecuteReader( cmd );
            }
        }
        /// <summary>
        /// saves the consequence
        /// </summary>
        /// <param name="consequence"></param>
        /// <returns></returns>
        public Int32 ConsequenceSave( IConsequence consequence )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_consequence_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // ConsequenceId is sent exactly as given, with no mapping of 0 to NULL, so telling
                // a new consequence from an existing one is left to the procedure.
                _db.AddInParameter( cmd, "@consequence_id", DbType.Int32, consequence.ConsequenceId );
                _db.AddInParameter( cmd, "@description", DbType.String, consequence.Description );
                _db.AddInParameter( cmd, "@sort_order", DbType.Int32, consequence.SortOrder );
                _db.AddInParameter( cmd, "@inactive", DbType.Boolean, consequence.Inactive );
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, consequence.last_modify_user_id );
                // Unlike the infraction save, this returns the procedure's scalar converted with
                // Convert.ToInt32. An empty result set converts to 0, while a NULL first cell
                // throws InvalidCastException.
                return Convert.ToInt32( _db.ExecuteScalar( cmd ) );

            }
        }
        /// <summary>
        /// deletes the consequence record
        /// </summary>
        /// <param name="consequence"></param>
        /// <returns></returns>
        public Int32 ConsequenceDelete( IConsequence consequence )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_consequence_delete" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@consequence_id", DbType.Int32, consequence.ConsequenceId );
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, consequence.last_modify_user_id );
                _db.ExecuteNonQuery( cmd );
                // Returns 0 in every case; nothing is read back.
                return 0;

            }
        }
        /// <summary>
        /// gets the conduct infractions accessible by student and viewer
        /// </summary>
        /// <param name="student"></param>
        /// <param name="viewerId"></param>
        /// <returns></returns>
        public IDataReader ConductInfractionTypeGet( String student, Int32 viewerId )
        {
            using( var cmd = _db.GetStoredProcCommand( "dbo.si_conduct_report_infraction_type_get" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // The student is passed as a string rather than a user id and goes through
                // cNull.GetNull first. viewerId names who is looking, so the list depends on both
                // the student and the viewer.
                _db.AddInParameter( cmd, "@student", DbType.String, cNull.GetNull( student ) );
                _db.AddInParameter( cmd, "@viewer_id", DbType.Int32, viewerId );
                return _db.ExecuteReader( cmd );
            }
        }
        /// <summary>
        /// gets infraction list acccording to parameters
        /// </summary>
        /// <param name="infractionId"></param>
        /// <param name="reportedInfractionId"></param>
        /// <returns></returns>
        public IDataReader ConsequenceInfractionList( Int32? infractionId, Int32? reportedInfractionId )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_infraction_consequence_get " ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // Both ids are nullable and added as given, following the same pattern as
                // ConductInfractionAccessGroupGet.
                _db.AddInParameter( cmd, "@infraction_id", DbType.Int32, infractionId );
                _db.AddInParameter( cmd, "@reported_infraction_id", DbType.Int32, reportedInfractionId );
                return _db.ExecuteReader( cmd );
            }
        }
        /// <summary>
        /// saves the conduct infraction .
        /// </summary>
        /// <param name="infraction"></param>
        public Int32 ConductReportSave( IConductReport infraction )
        {
            using( var cmd = _db.GetStoredProcCommand( "dbo.si_conduct_report_infraction_save" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( cmd, "@infraction_id", DbType.Int32, infraction.InfractionId );
                // One report can cover several students, because StudentIdXml is sent under
                // @student_user_id typed as XML rather than as a single integer.
                _db.AddInParameter( cmd, "@student_user_id", DbType.Xml, infraction.StudentIdXml );
                _db.AddInParameter( cmd, "@occurred_on_date", DbType.Date, infraction.OccurredOnDate );
                // The date is always sent, but the time parameter is added only when a time is
                // known. With no time, the parameter is left off and the procedure's default for
                // @occurred_on_time applies.
                if( infraction.OccurredOnTime.HasValue )
                {
                    _db.AddInParameter( cmd, "@occurred_on_time", DbType.Time, infraction.OccurredOnTime );
                }
                _db.AddInParameter( cmd, "@external_description", DbType.String, infraction.DescriptionExternal );
                _db.AddInParameter( cmd, "@internal_description", DbType.String, infraction.DescriptionInternal );
                _db.AddInParameter( cmd, "@location", DbType.String, infraction.Location );
                _db.AddInParameter( cmd, "@draft_ind", DbType.Boolean, infraction.DraftInd );
                _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, infraction.last_modify_user_id );
                _db.AddInParameter( cmd, "@points", DbType.Int32, infraction.Points );
                // Returns the procedure's scalar converted with Convert.ToInt32. An empty result
                // gives 0, and a NULL first cell throws InvalidCastException.
                return Convert.ToInt32( _db.ExecuteScalar( cmd ) );
            }
        }

        /// <summary>
        /// updates the conduct infraction .
        /// </summary>
        /// <param name="infraction"></param>
        /// <returns></returns>
        public Int32 ConductReportedInfractionUpdate( IConductReport infraction )
        {
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_reported_infraction_update" ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // The edited record is found by ReportedInfractionId. InfractionId is also sent
                // further down, together with the status, the notes and the Send flag, so all of
                // these go in the same update call.
                _db.AddInParameter( cmd, "@reported_infraction_id", DbType.Int32, infraction.ReportedInfractionId );
                _db.AddInParameter( cmd, "@external_description", DbType.String, infraction.DescriptionExternal );
                _db.AddInParameter( cmd, "@points", DbType.Int32, infraction.Points );
                _db.AddInParameter( cmd, "@consequence", DbType.Xml, infraction.ConsequenceListXml );
                _db.AddInParameter( cmd, "@notes", DbType.String, infraction.Notes );
                _db.AddInParameter( cmd, "@location", DbType.String, infraction.Location );
                _db.AddInParameter( cmd, "@access_group", DbType.Xml, infraction.AccessGroupXml );
                _db.AddInParameter( cmd, "@status_ind", DbType.Int32, infraction.StatusInd );
                 _db.AddInParameter( cmd, "@last_modify_user_id", DbType.Int32, infraction.last_modify_user_id );
                _db.AddInParameter( cmd, "@occurred_on_date", DbType.Date, infraction.OccurredOnDate );
                // As in ConductReportSave, the time is sent only when present, and the procedure's
                // default covers its absence.
                if( infraction.OccurredOnTime.HasValue )
                {
                    _db.AddInParameter( cmd, "@occurred_on_time", DbType.Time, infraction.OccurredOnTime );
                }
                _db.AddInParameter( cmd, "@infraction_id", DbType.Int32, infraction.InfractionId );
                _db.AddInParameter( cmd, "@internal_description", DbType.String, infraction.DescriptionInternal );
                _db.AddInParameter( cmd, "@send", DbType.Boolean, infraction.Send );
                _db.ExecuteNonQuery( cmd );
                // Returns 0 in every case; nothing is read back from the update.
                return 0;

            }
        }

        /// <summary>
        /// gets the conduct infraction list for myday
        /// </summary>
        /// <param name="personaId"></param>
        /// <param name="lastModifiedUserId"></param>
        /// <returns></returns>
        public int ConductInfractionReportGet( int personaId, int lastModifiedUserId )
        {
            // The result is a single integer, not a list: the first column of the first row,
            // converted with Convert.ToInt32. An empty result gives 0, and a NULL first cell
            // throws InvalidCastException.
            using( DbCommand cmd = _db.GetStoredProcCommand( "dbo.si_conduct_reported_infraction_myday " ) )
            {
                _db.AddInParameter( cmd, "@school_id", DbType.Int32, SchoolId );
                // The lastModifiedUserId argument is sent as @viewer_id, so callers pass the
                // viewing user's id in it, paired with personaId sent as @viewer_persona_id.
                _db.AddInParameter( cmd, "@viewer_id", DbType.Int32, lastModifiedUserId );
                _db.AddInParameter( cmd, "@viewer_persona_id", DbType.Int32, personaId );
                return Convert.ToInt32( _db.ExecuteScalar( cmd ) );
            }
        }
    }
}
