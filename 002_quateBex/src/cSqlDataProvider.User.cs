using System.Data;
using System.Data.Common;
/*
 * Wraps user-record stored procedures in data-access methods. Each method builds a command through
 * _db, binds the current school from SchoolId along with the caller's values, and runs the
 * procedure. It then returns one of four things: an open reader, a filled DataSet, a new user id
 * read from an output parameter, or nothing. Most optional inputs pass through cNull.GetNull
 * before binding, while required keys such as user and role ids are bound exactly as given. Vendor
 * and integration-type enums are sent as their numeric values, and three vendor readers share one
 * procedure, differing only in which parameters they add. The update methods build no command
 * themselves and instead call save members of this class in a fixed order.
 */
namespace quateBex {

  using System;

  public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase,
    nDalInterfaces.IDbDataProvider
                                , nDalInterfaces.IDbDataProviderForAthletics
                                , nDalInterfaces.IDbDataProviderForAuthorization
                                , nDalInterfaces.IDbDataProviderForCalendar
                                , nDalInterfaces.IDbDataProviderForAddress
                                , nDalInterfaces.IDbDataProviderForEducation
                                , nDalInterfaces.IDbDataProviderForEmergencyContact
                                , nDalInterfaces.IDbDataProviderForMedia
                                , nDalInterfaces.IDbDataProviderForOccupation
                                , nDalInterfaces.IDbDataProviderForPhone
                                , nDalInterfaces.IDbDataProviderForRelationship
                                , nDalInterfaces.IDbDataProviderForRole
                                , nDalInterfaces.IDbDataProviderForSchoolInfo
                                , nDalInterfaces.IDbDataProviderForSecurity
                                , nDalInterfaces.IDbDataProviderForUser
                                , nDalInterfaces.IDbDataProviderForVendor
                                , nDalInterfaces.IDbDataProviderForCM
                                , nDalInterfaces.IDbDataProviderForCMPhoto
                                , nDalInterfaces.IDbDataProviderForAudio
                                , nDalInterfaces.IDbDataProviderForVideo
                                , nDalInterfaces.IDbDataProviderForPoll
                                , nDalInterfaces.IDbDataProviderForTrivia
                                , nDalInterfaces.IDbDataProviderForListManager
                                , nDalInterfaces.IDbDataProviderForPushpage
                                , nDalInterfaces.IDbDataProviderForStyle
                                , nDalInterfaces.IDbDataProviderForUserFiles
                                , nDalInterfaces.IDbDataProviderForGroups
                                , nDalInterfaces.IDbDataProviderForNotification
                                , nDalInterfaces.IDbDataProviderForSearch
                                , nDalInterfaces.IDbDataProviderForAssignment
                                , nDalInterfaces.IDbDataProviderForPortal
                                , nDalInterfaces.IDbDataProviderForPerformanceHistory
                                , nDalInterfaces.IDbDataProviderForMessagePodium
                                , nDalInterfaces.IDbDataProviderForMessage
                                , nDalInterfaces.IDbDataProviderForText
                                , nDalInterfaces.IDbDataProviderForNews
                                , nDalInterfaces.IDbDataProviderForEvents
                                , nDalInterfaces.IDbDataProviderForMobile
                                , nDalInterfaces.IDbDataProviderForSchedule
                                , nDalInterfaces.IDbDataProviderForAnnouncement
                                , nDalInterfaces.IDbDataProviderForFormsCommerce
                                , nDalInterfaces.IDbDataProviderForDirectory
                                , nDalInterfaces.IDbDataProviderForAttendance
                                , nDalInterfaces.IDbDataProviderForLink
                                , nDalInterfaces.IDbDataProviderForDownload
                                , nDalInterfaces.IDbDataProviderForImpersonate
                                , nDalInterfaces.IDbDataProviderForWhConsole
                                , nDalInterfaces.IDbDataProviderForP3Engine
                                , nDalInterfaces.IDbDataProviderForGradeBook
                                , nDalInterfaces.IDbDataProviderForReport
                                , nDalInterfaces.IDbDataProviderForDV
                                , nDalInterfaces.IDbDataProviderForAssignmentType
                                , nDalInterfaces.IDbDataProviderForGrading
                                , nDalInterfaces.IDbDataProviderForDataDirect
                                , nDalInterfaces.IDbDataProviderForSyllabus
                                , nDalInterfaces.IDbDataProviderForGradingRubric
                                , nDalInterfaces.IDbDataProviderForExpectations
                                , nDalInterfaces.IDbDataProviderForNewsComment
                                , nDalInterfaces.IDbDataProviderForTopic
                                , nDalInterfaces.IDbDataProviderForBroadcast
                                , nDalInterfaces.IDbDataProviderForOfficialNote
                                , nDalInterfaces.IDbDataProviderForWidget
                                , nDalInterfaces.IDbDataProviderForPageEngine
                                , nDalInterfaces.IDbDataProviderForDiscussion
                                , nDalInterfaces.IDbDataProviderForAdmissions
                                , nDalInterfaces.IDbDataProviderForRssReader
                                , nDalInterfaces.IDbDataProviderForGuidedTour
                                , nDalInterfaces.IDbDataProviderForOnlineSignup
                                , nDalInterfaces.IDbDataProviderForOnlineApplication
                                , nDalInterfaces.IDbDataProviderForList
                                , nDalInterfaces.IDbDataProviderForFaq
                                , nDalInterfaces.IDbDataProviderForOffer
                                , nDalInterfaces.IDbDataProviderForContent
                                , nDalInterfaces.IDbDataProviderForFormContentType
                                , nDalInterfaces.IDbDataProviderForAffinity
                                , nDalInterfaces.IDbDataProviderForAnnualFund
                                , nDalInterfaces.IDbDataProviderForBusinessIndex
                                , nDalInterfaces.IDbDataProviderForSchool
                                , nDalInterfaces.IDbDataProviderForResourceBoard
                                , nDalInterfaces.IDbDataProviderForEmergencyBulletin
                                , nDalInterfaces.IDbDataProviderForPlayingField
                                , nDalInterfaces.IDbDataProviderForMonitorTeam
                                , nDalInterfaces.IDbDataProviderForEnrollment
                                , nDalInterfaces.IDbDataProviderForIntermediateLM
                                , nDalInterfaces.IDbDataProviderForLearningProfile
                                , nDalInterfaces.IDbDataProviderForAssessment
                                , nDalInterfaces.IDbDataProviderForEnrollmentContract
                                , nDalInterfaces.IDbDataProviderForAward
                                , nDalInterfaces.IDbDataProviderForAdmissionsTest
                                , nDalInterfaces.IDbDataProviderForScheduleMaker
                                , nDalInterfaces.IDbDataProviderForDuplicateUsers
                                , nDalInterfaces.IDbDataProviderForLogging
                                , nDalInterfaces.IDbDataProviderForBulletinBoard
                                , nDalInterfaces.IDbDataProviderForAppTester
                                , nDalInterfaces.IDbDataProviderForAdmChecklist
                                , nDalInterfaces.IDbDataProviderForInquiry
                                , nDalInterfaces.IDbDataProviderForPeopleFinder
                                , nDalInterfaces.IDbDataProviderForAssignmentCenter
                                , nDalInterfaces.IDbDataProviderForGroupPageAccess
                                , nDalInterfaces.IDbDataProviderForScoreboardSettings
                                , nDalInterfaces.IDbDataProviderForTestScores
                                , nDalInterfaces.IDbDataProviderForInterests
                                , nDalInterfaces.IDbDataProviderForProspectChecklist
                                , nDalInterfaces.IDbDataProviderPreferenceSetting
                                , nDalInterfaces.IDbDataProviderForAdmProcessFile
                                , nDalInterfaces.IDbDataProviderForEEConnect
                                , nDalInterfaces.IDbDataProviderForAdmNeedsChecklist
                                , nDalInterfaces.IDbDataProviderForVenue
                                , nDalInterfaces.IDbDataProviderForSchoolForm
                                , nDalInterfaces.IDbDataProviderForMedical
                                , nDalInterfaces.IDbDataProviderForTransferSchool
                                , nDalInterfaces.IDbDataProviderForGoogleApi
                                , nDalInterfaces.IDbDataProviderForPersonnelTypes
                                , nDalInterfaces.IDbDataProviderForRegister
                                , nDalInterfaces.IDbDataProviderForDorm
                                , nDalInterfaces.IDbDataProviderForFinancials
                                , nDalInterfaces.IDbDataProviderForPaymentServices
                                , nDalInterfaces.IDbDataProviderForCustomFields
                                , nDalInterfaces.IDbDataProviderForLti
                                , nDalInterfaces.IDbDataProviderForConduct
                                , nDalInterfaces.IDbDataProviderForFilterableViews
                                , nDalInterfaces.IDbDataProviderForAdvisory
                                , nDalInterfaces.IDbDataProviderForConnectRE
                                , nDalInterfaces.IDbDataProviderForBackgroundJobs
                                , nDalInterfaces.IDbDataProviderForAdmProfileSettings
                                , nDalInterfaces.IDbDataProviderForSmartTuition
                                , nDalInterfaces.IDbDataProviderForSsatb {

    // Runs a paged search of the current school's users. Every name, e-mail and grad-year filter
    // is bound as a string after passing through cNull.GetNull. The caller owns the returned
    // reader and must close it so its connection is released.
    public System.Data.IDataReader UserGet( string LastName,
                                            string FirstName,
                                            string middlename,
                                            string email,
                                            string maidenname,
                                            string nickname,
                                            string gradYear,                                  
                                            System.DateTime ModifiedDate,
                                            int StartPage,
                                            int PageSize ) {
      // The using block disposes only the command when the method exits. The reader returned from
      // inside it stays open, so all row reading happens after this method has returned.
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.ws_user_getlist_paged" ) ) {

        // SchoolId is bound raw and scopes the search to the provider's current school; it is
        // never taken from the caller.
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@lastname", System.Data.DbType.String, cNull.GetNull( LastName ) );
        _db.AddInParameter( cmd, "@firstname", System.Data.DbType.String, cNull.GetNull( FirstName ) );
        _db.AddInParameter( cmd, "@middlename", System.Data.DbType.String, cNull.GetNull( middlename ) );
        _db.AddInParameter( cmd, "@email", System.Data.DbType.String, cNull.GetNull( email ) );
        _db.AddInParameter( cmd, "@maidenname", System.Data.DbType.String, cNull.GetNull( maidenname ) );
        _db.AddInParameter( cmd, "@nickname", System.Data.DbType.String, cNull.GetNull( nickname ) );
        // Grad year is bound with DbType.String, not Int32, so the caller's text reaches GetNull
        // and the procedure unchanged rather than being parsed into a number here.
        _db.AddInParameter( cmd, "@grad_year",System.Data.DbType.String, cNull.GetNull( gradYear ) );
        // ModifiedDate is a non-nullable DateTime, so this method always hands a value to GetNull
        // and has no way to leave the parameter out. A caller cannot express "no date" except
        // through a value that GetNull treats specially.
        _db.AddInParameter( cmd, "@modified_date", System.Data.DbType.DateTime, cNull.GetNull( ModifiedDate ) );        
        // StartPage and PageSize go through GetNull here, whereas UserGetLimited binds its paging
        // values directly. A call with StartPage 3 and PageSize 25 therefore depends on what
        // GetNull returns for 3 and 25.
        _db.AddInParameter( cmd, "@page_num", System.Data.DbType.Int32, cNull.GetNull( StartPage ) );
        _db.AddInParameter( cmd, "@page_size", System.Data.DbType.Int32, cNull.GetNull( PageSize ) );

        // The reader is returned unread, so rows are streamed to the caller rather than buffered.
        return( this._db.ExecuteReader( cmd ) );
      }
    }
    // Reads vendor-sync users changed within a date window, optionally narrowed by role or base
    // role. It shares dbo.user_changed_get with UserByExternalIdGet and UserFullSyncGet. This is
    // the only one of the three that sends @start_date and @end_date; it never sends
    // @external_user_id, @full_sync_ind or @marker.
    public System.Data.IDataReader UserChangedGet( string roleId, string baseRoleId, System.DateTime startDate, System.DateTime endDate, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl ) {
      // The caller owns the returned reader and must close it.
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_changed_get" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        // Role and base-role ids are strings here, unlike UserGetLimited, where the role id is an
        // int. Each goes through GetNull, so either filter can be left empty.
        _db.AddInParameter( cmd, "@role_id", System.Data.DbType.String, cNull.GetNull( roleId ) );
        _db.AddInParameter( cmd, "@base_role_id", System.Data.DbType.String, cNull.GetNull( baseRoleId ) );
        // startDate and endDate are non-nullable, so both bounds are always bound. A caller that
        // needs only one side of the window must still supply a value for the other.
        _db.AddInParameter( cmd, "@start_date", System.Data.DbType.DateTime, cNull.GetNull( startDate ) );
        _db.AddInParameter( cmd, "@end_date", System.Data.DbType.DateTime, cNull.GetNull( endDate ) );
        // Convert.ToInt32 on an enum yields its underlying integer, so the procedure receives the
        // vendor's numeric value, not its name. An enum variable holding a number with no named
        // member still converts to that number without error.
        _db.AddInParameter( cmd, "@vendor_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( vendor ) ) );
        _db.AddInParameter( cmd, "@integration_type_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( integrationType ) ) );
        // The vendor, integration-type and apiUrl values are bound together in every sync reader
        // except UserCountGet, which sends no apiUrl.
        _db.AddInParameter( cmd, "@api_url", System.Data.DbType.String, cNull.GetNull( apiUrl ) );
        return ( _db.ExecuteReader( cmd ) );
      }
    }

    // Looks up sync users by the id they carry on the vendor side, using the same procedure as
    // UserChangedGet. It adds @external_user_id plus the vendor, integration and apiUrl values,
    // and no role, date or full-sync parameters.
    public System.Data.IDataReader UserByExternalIdGet( string externalUserId, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_changed_get" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        // externalUserId bypasses GetNull, so whatever the caller passes, including null or an
        // empty string, is bound as it stands. This differs from the optional strings elsewhere in
        // this class.
        _db.AddInParameter( cmd, "@external_user_id", System.Data.DbType.String, externalUserId );
        _db.AddInParameter( cmd, "@vendor_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( vendor ) ) );
        _db.AddInParameter( cmd, "@integration_type_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( integrationType ) ) );
        _db.AddInParameter( cmd, "@api_url", System.Data.DbType.String, cNull.GetNull( apiUrl ) );
        return ( _db.ExecuteReader( cmd ) );
      }
    }

    // Asks dbo.user_changed_get for a full sync instead of a date-window change list. It adds
    // @full_sync_ind and, when present, @marker, and leaves out the date bounds. The caller closes
    // the returned reader.
    public System.Data.IDataReader UserFullSyncGet( string roleId, string baseRoleId, int? marker, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_changed_get" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@role_id", System.Data.DbType.String, cNull.GetNull( roleId ) );
        _db.AddInParameter( cmd, "@base_role_id", System.Data.DbType.String, cNull.GetNull( baseRoleId ) );
        _db.AddInParameter( cmd, "@vendor_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( vendor ) ) );
        _db.AddInParameter( cmd, "@integration_type_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( integrationType ) ) );
        _db.AddInParameter( cmd, "@api_url", System.Data.DbType.String, cNull.GetNull( apiUrl ) );
        // The flag is the constant 1 and skips GetNull. UserFullSyncGet is the only method shown
        // that binds @full_sync_ind, so the other two readers of this procedure never send it.
        _db.AddInParameter( cmd, "@full_sync_ind", System.Data.DbType.Int32, 1 );
        // When marker is null the parameter is not added at all, so the procedure receives no
        // @marker argument rather than an explicit null. For example, marker 500 binds @marker =
        // 500, while marker null binds nothing.
        if ( marker != null ) {
          // The cast runs only after the null test, so unwrapping the nullable cannot throw
          // InvalidOperationException here.
          _db.AddInParameter( cmd, "@marker", System.Data.DbType.Int32, ( int )marker );
        }
        return ( _db.ExecuteReader( cmd ) );
      }
    }

    // Counts users for one vendor integration, optionally by base role. It returns a DataSet
    // rather than a reader, so results are fully loaded before the method returns and the caller
    // has nothing to close. Unlike the other sync calls, it sends no apiUrl and no role id.
    public System.Data.DataSet UserCountGet( string baseRoleId, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_count_get" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@base_role_id", System.Data.DbType.String, cNull.GetNull( baseRoleId ) );
        _db.AddInParameter( cmd, "@vendor_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( vendor ) ) );
        _db.AddInParameter( cmd, "@integration_type_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( integrationType ) ) );
        // ExecuteDataSet reads every result set the procedure produces into memory, so a very
        // large count query is held entirely in the DataSet.
        return ( this._db.ExecuteDataSet( cmd ) );
      }
    }

    // Lists the current school's users for one vendor integration, filtered only by vendor,
    // integration type and apiUrl. The caller owns and must close the returned reader.
    public System.Data.IDataReader UserLinkedGet( clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.user_linked_get" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@vendor_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( vendor ) ) );
        _db.AddInParameter( cmd, "@integration_type_id", System.Data.DbType.Int32, cNull.GetNull( Convert.ToInt32( integrationType ) ) );
        _db.AddInParameter( cmd, "@api_url", System.Data.DbType.String, cNull.GetNull( apiUrl ) );
        return ( _db.ExecuteReader( cmd ) );
      }
    }

    // Creates a user from the extended interface through dbo.ws_user_insert. It binds the full
    // profile, including boarding_or_day, living_status, deceased, deceased_date,
    // ethnicity_type_id, citizenship and personal_web, which UserInsert never sends. It returns
    // the id the procedure writes to @userid.
    public int UserExtendedInsert( int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.ws_user_insert" ) ) {

        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@firstname", System.Data.DbType.String, cNull.GetNull( user.firstname ) );
        _db.AddInParameter( cmd, "@lastname", System.Data.DbType.String, cNull.GetNull( user.lastname ) );
        _db.AddInParameter( cmd, "@maidenname", System.Data.DbType.String, cNull.GetNull( user.maidenname ) );
        // Both password fields are bound as strings exactly as GetNull returns them; no
        // transformation of their content happens in this method.
        _db.AddInParameter( cmd, "@password", System.Data.DbType.String, cNull.GetNull( user.password ) );
        _db.AddInParameter( cmd, "@temp_password", System.Data.DbType.String, cNull.GetNull( user.temp_password ) );
        // The procedure's @conversion_string slot is filled from user.host_id, so renaming either
        // side must keep this pairing intact.
        _db.AddInParameter( cmd, "@conversion_string", System.Data.DbType.String, cNull.GetNull( user.host_id ) );
        _db.AddInParameter( cmd, "@user_name", System.Data.DbType.String, cNull.GetNull( user.user_name ) );
        _db.AddInParameter( cmd, "@prefix", System.Data.DbType.String, cNull.GetNull( user.prefix ) );
        _db.AddInParameter( cmd, "@suffix", System.Data.DbType.String, cNull.GetNull( user.suffix ) );
        _db.AddInParameter( cmd, "@middlename", System.Data.DbType.String, cNull.GetNull( user.middlename ) );
        _db.AddInParameter( cmd, "@other_lastname", System.Data.DbType.String, cNull.GetNull( user.other_lastname ) );
        _db.AddInParameter( cmd, "@nickname", System.Data.DbType.String, cNull.GetNull( user.nickname ) );
        // modifyUserId comes from the argument, not from the user object, so the same object can
        // be inserted under any modifier id the caller chooses.
        _db.AddInParameter( cmd, "@last_modify_user_id", System.Data.DbType.Int32, cNull.GetNull( modifyUserId ) );
        _db.AddInParameter( cmd, "@email", System.Data.DbType.String, cNull.GetNull( user.email ) );
        _db.AddInParameter( cmd, "@gender", System.Data.DbType.String, cNull.GetNull( user.gender ) );
        _db.AddInParameter( cmd, "@dob", System.Data.DbType.DateTime, cNull.GetNull( user.dob ) );
        _db.AddInParameter( cmd, "@boarding_or_day", System.Data.DbType.String, cNull.GetNull( user.boarding_or_day ) );
        _db.AddInParameter( cmd, "@affiliation", System.Data.DbType.String, cNull.GetNull( user.affiliation ) );
        _db.AddInParameter( cmd, "@living_status", System.Data.DbType.String, cNull.GetNull( user.living_status ) );
        _db.AddInParameter( cmd, "@greeting", System.Data.DbType.String, cNull.GetNull( user.greeting ) );
        _db.AddInParameter( cmd, "@retire_date", System.Data.DbType.DateTime, cNull.GetNull( user.retire_date ) );
        _db.AddInParameter( cmd, "@cc_email", System.Data.DbType.String, cNull.GetNull( user.cc_email ) );
        _db.AddInParameter( cmd, "@email_bad", System.Data.DbType.String, cNull.GetNull( user.email_bad ) );
        _db.AddInParameter( cmd, "@cc_email_bad", System.Data.DbType.String, cNull.GetNull( user.cc_email_bad ) );
        _db.AddInParameter( cmd, "@religion_type_id", System.Data.DbType.Int32, cNull.GetNull( user.religion_type_id ) );
        // deceased and publish_user_page are bound as DbType.Boolean, and deceased_date and dob as
        // DateTime. Each goes through GetNull, so these values come from the user object rather
        // than fixed defaults.
        _db.AddInParameter( cmd, "@deceased", System.Data.DbType.Boolean, cNull.GetNull( user.deceased ) );
        _db.AddInParameter( cmd, "@deceased_date", System.Data.DbType.DateTime, cNull.GetNull( user.deceased_date ) );
        _db.AddInParameter( cmd, "@ethnicity_type_id", System.Data.DbType.Int32, cNull.GetNull( user.ethnicity_type_id ) );
        _db.AddInParameter( cmd, "@citizenship", System.Data.DbType.String, cNull.GetNull( user.citizenship ) );
        _db.AddInParameter( cmd, "@personal_web", System.Data.DbType.String, cNull.GetNull( user.personal_web ) );
        _db.AddInParameter( cmd, "@publish_user_page", System.Data.DbType.Boolean, cNull.GetNull( user.publish_user_page ) );
        // Size 4 is the byte width of an Int32. An output parameter is filled only after the
        // command executes, so the value must be read after ExecuteNonQuery, never before it.
        _db.AddOutParameter( cmd, "@userid", System.Data.DbType.Int32, 4 );
        _db.ExecuteNonQuery( cmd );
        // If the procedure leaves @userid unset, GetParameterValue yields DBNull and
        // Convert.ToInt32 throws InvalidCastException instead of returning 0.
        return ( Convert.ToInt32( _db.GetParameterValue( cmd, "@userid" ) ) );
      }
    }

    // Creates a user from the base interface through the same dbo.ws_user_insert as
    // UserExtendedInsert, but binds a narrower set of parameters. boarding_or_day, living_status,
    // deceased, deceased_date, ethnicity_type_id, citizenship and personal_web are never added, so
    // the procedure gets no argument for them.
    public int UserInsert( int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.ws_user_insert" ) ) {

        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@firstname", System.Data.DbType.String, cNull.GetNull( user.firstname ) );
        _db.AddInParameter( cmd, "@lastname", System.Data.DbType.String, cNull.GetNull( user.lastname ) );
        _db.AddInParameter( cmd, "@maidenname", System.Data.DbType.String, cNull.GetNull( user.maidenname ) );
        _db.AddInParameter( cmd, "@password", System.Data.DbType.String, cNull.GetNull( user.password ) );
        _db.AddInParameter( cmd, "@temp_password", System.Data.DbType.String, cNull.GetNull( user.temp_password ) );
        _db.AddInParameter( cmd, "@conversion_string", System.Data.DbType.String, cNull.GetNull( user.host_id ) );
        _db.AddInParameter( cmd, "@user_name", System.Data.DbType.String, cNull.GetNull( user.user_name ) );
        _db.AddInParameter( cmd, "@prefix", System.Data.DbType.String, cNull.GetNull( user.prefix ) );
        _db.AddInParameter( cmd, "@suffix", System.Data.DbType.String, cNull.GetNull( user.suffix ) );
        _db.AddInParameter( cmd, "@middlename", System.Data.DbType.String, cNull.GetNull( user.middlename ) );
        _db.AddInParameter( cmd, "@other_lastname", System.Data.DbType.String, cNull.GetNull( user.other_lastname ) );
        _db.AddInParameter( cmd, "@nickname", System.Data.DbType.String, cNull.GetNull( user.nickname ) );
        _db.AddInParameter( cmd, "@last_modify_user_id", System.Data.DbType.Int32, cNull.GetNull( modifyUserId ) );
        _db.AddInParameter( cmd, "@email", System.Data.DbType.String, cNull.GetNull( user.email ) );
        _db.AddInParameter( cmd, "@gender", System.Data.DbType.String, cNull.GetNull( user.gender ) );
        _db.AddInParameter( cmd, "@dob", System.Data.DbType.DateTime, cNull.GetNull( user.dob ) );
        _db.AddInParameter( cmd, "@affiliation", System.Data.DbType.String, cNull.GetNull( user.affiliation ) );
        _db.AddInParameter( cmd, "@greeting", System.Data.DbType.String, cNull.GetNull( user.greeting ) );
        _db.AddInParameter( cmd, "@retire_date", System.Data.DbType.DateTime, cNull.GetNull( user.retire_date ) );
        _db.AddInParameter( cmd, "@cc_email", System.Data.DbType.String, cNull.GetNull( user.cc_email ) );
        _db.AddInParameter( cmd, "@email_bad", System.Data.DbType.String, cNull.GetNull( user.email_bad ) );
        _db.AddInParameter( cmd, "@cc_email_bad", System.Data.DbType.String, cNull.GetNull( user.cc_email_bad ) );
        _db.AddInParameter( cmd, "@religion_type_id", System.Data.DbType.Int32, cNull.GetNull( user.religion_type_id ) );
        // publish_user_page is always bound as true here, whatever the user object holds, whereas
        // UserExtendedInsert takes it from user.publish_user_page.
        _db.AddInParameter( cmd, "@publish_user_page", System.Data.DbType.Boolean, true );

        // Same output-id pattern as the extended insert: declare @userid, execute, then read it
        // back. A DBNull result makes Convert.ToInt32 throw.
        _db.AddOutParameter( cmd, "@userid", System.Data.DbType.Int32, 4 );

        _db.ExecuteNonQuery( cmd );

        return ( Convert.ToInt32( _db.GetParameterValue( cmd, "@userid" ) ) );
      }
    }

    // Creates a new user and a relationship row in one call to dbo.ws_add_new_rel_user_driver, and
    // returns the id written to @new_user_id. The optional listAsParent, parentalAccess and
    // relationshipTypeId are nullable ints passed through GetNull. The name fields and email are
    // optional strings handled the same way.
    public int CreateUserAndRelationship(
      string firstName, string lastName, string userName,
      string middleName, string prefix, string suffix, string maidenName,
      string nickName, string email, string tempPassword,
      int relId, int? listAsParent, int? parentalAccess,
      int modifyUserId, int userId, int? relationshipTypeId ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.ws_add_new_rel_user_driver" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        // userId and relId are required keys bound raw, without GetNull, so a zero arrives as
        // zero; only modifyUserId among the ids goes through GetNull.
        _db.AddInParameter( cmd, "@user_id", System.Data.DbType.Int32, userId );
        _db.AddInParameter( cmd, "@relationship_id", System.Data.DbType.Int32, relId );
        _db.AddInParameter( cmd, "@firstname", System.Data.DbType.String, cNull.GetNull( firstName ) );
        _db.AddInParameter( cmd, "@lastname", System.Data.DbType.String, cNull.GetNull( lastName ) );
        _db.AddInParameter( cmd, "@username", System.Data.DbType.String, cNull.GetNull( userName ) );
        _db.AddInParameter( cmd, "@middlename", System.Data.DbType.String, cNull.GetNull( middleName ) );
        _db.AddInParameter( cmd, "@prefix", System.Data.DbType.String, cNull.GetNull( prefix ) );
        _db.AddInParameter( cmd, "@suffix", System.Data.DbType.String, cNull.GetNull( suffix ) );
        _db.AddInParameter( cmd, "@maidenname", System.Data.DbType.String, cNull.GetNull( maidenName ) );
        _db.AddInParameter( cmd, "@nickname", System.Data.DbType.String, cNull.GetNull( nickName ) );
        _db.AddInParameter( cmd, "@email", System.Data.DbType.String, cNull.GetNull( email ) );
        // These three are int? rather than int, so a caller can leave each unset; GetNull receives
        // the nullable as is.
        _db.AddInParameter( cmd, "@list_as_parent", System.Data.DbType.Int32, cNull.GetNull( listAsParent ) );
        _db.AddInParameter( cmd, "@parental_access_ind", System.Data.DbType.Int32, cNull.GetNull( parentalAccess ) );
        _db.AddInParameter( cmd, "@relationship_type_id", System.Data.DbType.Int32, cNull.GetNull( relationshipTypeId ) );
        _db.AddInParameter( cmd, "@last_modify_user_id", System.Data.DbType.Int32, cNull.GetNull( modifyUserId ) );
        // The new id is available only after ExecuteNonQuery has run. If the procedure leaves it
        // unset, DBNull makes Convert.ToInt32 throw.
        _db.AddOutParameter( cmd, "@new_user_id", System.Data.DbType.Int32, 4 );
        _db.ExecuteNonQuery( cmd );
        return ( Convert.ToInt32( _db.GetParameterValue( cmd, "@new_user_id" ) ) );
      }
    }

    // Updates a base user by handing both arguments unchanged to UserSave; no command is built
    // here.
    public void UserUpdate( int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user ) {
      UserSave( modifyUserId, user );
    }
    
    // Saves an extended user as four separate calls in a fixed order: UserMainSave with false as
    // its third argument, then UserMiscSave, UserParameterSave and UserSchoolDefinedFieldSave.
    // Nothing here wraps them in a transaction. An exception in one step stops the sequence, so
    // later saves do not run.
    public void UserExendedUpdate( int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user ) {
      UserMainSave( modifyUserId, user, false );
      UserMiscSave( modifyUserId, user );
      UserParameterSave( modifyUserId, user );
      UserSchoolDefinedFieldSave( modifyUserId, user );
    }

    // Deletes one user of the current school through dbo.pd_delete_user. UserId is bound raw,
    // while ModifyUserId goes through GetNull as @last_modify_user_id. Nothing is returned, so the
    // outcome is known only from whether an exception is thrown.
    public void UserDelete( int ModifyUserId, int UserId ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.pd_delete_user" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@user_id", System.Data.DbType.Int32, UserId );
        _db.AddInParameter( cmd, "@last_modify_user_id", System.Data.DbType.Int32, cNull.GetNull( ModifyUserId ) );
        _db.ExecuteNonQuery( cmd );
      }
    }

    // Pages through users of one role. byBaseRole is sent as the Boolean @base_role_ind next to
    // roleId. All four arguments are bound raw without GetNull, so roleId 7, pageNum 2 and
    // pageSize 50 arrive exactly as 7, 2 and 50. The caller closes the reader.
    public System.Data.IDataReader UserGetLimited( int roleId, bool byBaseRole, int pageNum, int pageSize ) {
      using ( System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand( "dbo.ws_user_get_limited" ) ) {
        _db.AddInParameter( cmd, "@school_id", System.Data.DbType.Int32, SchoolId );
        _db.AddInParameter( cmd, "@role_id", System.Data.DbType.Int32, roleId );
        _db.AddInParameter( cmd, "@base_role_ind", System.Data.DbType.Boolean, byBaseRole );
        _db.AddInParameter( cmd, "@page_num", System.Data.DbType.Int32, pageNum );
        _db.AddInParameter( cmd, "@page_size", System.Data.DbType.Int32, pageSize );

        return ( this._db.ExecuteReader( cmd ) );
      }
    }

    // Saves only a user's e-mail address through dbo.pd_user_email_save. Unlike every other method
    // here, it takes the school and modifier ids from the user object rather than from SchoolId
    // and a separate argument. The caller must fill user.school_id and user.last_modify_user_id
    // before calling.
    public void UserEmailUpdate(nBusObjInterfaces.nUserManagement.IUser user)
    {
        using (System.Data.Common.DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_user_email_save"))
        {
            // user.school_id, not the provider's SchoolId, decides which school is written; if the
            // two differ, the object's value is used.
            _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, user.school_id);
            _db.AddInParameter(cmd, "@user_id", System.Data.DbType.Int32, user.user_id);
            // Only email passes through GetNull; the three id fields are bound exactly as the
            // object holds them.
            _db.AddInParameter(cmd, "@email", System.Data.DbType.String, cNull.GetNull(user.email));
            _db.AddInParameter(cmd, "@last_modify_user_id", System.Data.DbType.Int32, user.last_modify_user_id);
            _db.ExecuteNonQuery(cmd);
        }
    }

    // Returns an open reader over dbo.pd_r_user_internet for one user of the current school.
    // UserID is bound raw, and the caller must close the reader.
    public System.Data.IDataReader UserInternetGet(int UserID) {
      using (System.Data.Common.DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_r_user_internet")) {
        _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", System.Data.DbType.Int32, UserID);
        return (this._db.ExecuteReader(cmd));
      }
    }

    // Returns an open reader over dbo.user_languages_get for one user of the current school. The
    // ids are bound without GetNull, and the caller owns and closes the reader.
    public System.Data.IDataReader UserLanguagesGet(int userId) {
      using (System.Data.Common.DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_languages_get")) {
        _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", System.Data.DbType.Int32, userId);
        return (this._db.ExecuteReader(cmd));
      }
    }

        // Returns user counts for the provider's school, optionally narrowed by base role.
        // ExecuteDataSet reads the whole result before returning, so unlike the reader methods
        // nothing is left open for the caller. baseRoleId passes through cNull.GetNull, and the
        // procedure decides how a missing filter is treated.
        public DataSet UserCountGet(string baseRoleId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.user_count_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@base_role_id", DbType.String, cNull.GetNull(baseRoleId));

                return _db.ExecuteDataSet(command);
            }
        }

        // Returns a reader from dbo.pd_r_user_internet for one user. The SchoolID argument is
        // bound instead of the provider's SchoolId, so a caller can query a school other than the
        // one the provider is set to. The reader must be closed by the caller.
        public IDataReader UserInternetGet(int SchoolID, int UserID)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_r_user_internet"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolID);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(command);
            }
        }

        // Saves the core user fields through dbo.pd_user_main_save, including grad year and SSN,
        // which neither insert method sends. updateSsn goes to @update_ssn alongside the ssn
        // value, and UserExendedUpdate always passes false. No output parameter is added, so
        // nothing comes back from the procedure, and the method returns -1 on every call that
        // completes.
        public int UserMainSave(int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user, bool updateSsn)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_main_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // user_id goes through cNull.GetNull here, unlike UserDelete and UserEmailUpdate,
                // which bind their user ids directly.
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(user.user_id));
                _db.AddInParameter(command, "@firstname", DbType.String, cNull.GetNull(user.firstname));
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(user.lastname));
                _db.AddInParameter(command, "@grad_year", DbType.String, cNull.GetNull(user.grad_year));
                _db.AddInParameter(command, "@email", DbType.String, cNull.GetNull(user.email));
                _db.AddInParameter(command, "@username", DbType.String, cNull.GetNull(user.user_name));
                _db.AddInParameter(command, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
                _db.AddInParameter(command, "@greeting", DbType.String, cNull.GetNull(user.greeting));
                _db.AddInParameter(command, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
                _db.AddInParameter(command, "@nickname", DbType.String, cNull.GetNull(user.nickname));
                _db.AddInParameter(command, "@prefix", DbType.String, cNull.GetNull(user.prefix));
                _db.AddInParameter(command, "@suffix", DbType.String, cNull.GetNull(user.suffix));
                _db.AddInParameter(command, "@middlename", DbType.String, cNull.GetNull(user.middlename));
                _db.AddInParameter(command, "@ssn", DbType.String, cNull.GetNull(user.ssn));
                _db.AddInParameter(command, "@email_bad", DbType.String, cNull.GetNull(user.email_bad));
                _db.AddInParameter(command, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
                _db.AddInParameter(command, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
                _db.AddInParameter(command, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
                _db.AddInParameter(command, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
                _db.AddInParameter(command, "@cc_email_bad", DbType.String, cNull.GetNull(user.cc_email_bad));
                _db.AddInParameter(command, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddInParameter(command, "@update_ssn", DbType.Boolean, updateSsn);

                _db.ExecuteNonQuery(command);
                // A fixed -1, not a row count or an id, so callers cannot use it to tell whether a
                // row was changed.
                return -1;
            }
        }
  }
}
