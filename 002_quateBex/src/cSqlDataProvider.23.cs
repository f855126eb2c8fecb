/*
 * Runs the platform's stored procedures for assignments, assignment types, the assignment center,
 * user folders and files, and file upload jobs through the Enterprise Library Database object _db,
 * one procedure per method. Every method follows the same steps: build a stored procedure command,
 * add @school_id from SchoolId so the call is scoped to one school, add its own parameters, and
 * execute once inside a using block that disposes the command. Reads hand back an open IDataReader
 * or a filled DataSet for the caller to map, and writes return nothing. The one exception is
 * UserFileUploadJobAdd, which returns the new job id; the later upload job methods take that kind
 * of id as jobID. Between calls the methods share no state besides _db and SchoolId.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics.CodeAnalysis;
using quateBex.nProvider;
#endregion

namespace quateBex
{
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
    #region AssignmentEntities

    // Deletes one assignment by id within SchoolId, passing the caller's id as
    // @last_modify_user_id. The row count that ExecuteNonQuery returns is discarded. An id that
    // matches nothing gives no signal here; only a database error reaches the caller, as an
    // exception.
    public void AssignmentDelete(int assignmentID, int modifiedById)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignment_delete"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@assignment_id", DbType.Int32, assignmentID);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifiedById);
        _db.ExecuteNonQuery(cmd);
      }
    }

         // Removes the assignment from every section listed in sectionXML in a single round trip,
         // so several sections need no loop of calls. The XML's shape is set by
         // cm_assignment_sections_remove and is not checked in this method.
         public void AssignmentSectionsRemove( int assignmentID, string sectionXML, int modifiedById)
   {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_assignment_sections_remove"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@assignment_id", DbType.Int32, assignmentID);
                _db.AddInParameter(cmd, "@section_xml", DbType.Xml, sectionXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifiedById);
                _db.ExecuteNonQuery(cmd);
            }
   }

        #endregion

    #region Assignment2
    // Adds the existing assignments described by indexXml and returns the procedure's result rows
    // as a reader. The reader is returned still open and owns its connection, so the caller must
    // close or dispose it. The same holds for every method below that returns IDataReader.
    public IDataReader Assignment2AddExisting(string indexXml, int modifyUserId)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.cm_add_existing_assignment"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@index_xml", DbType.Xml, indexXml);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifyUserId);
        // Returning from inside the using disposes the command but not the reader it produced,
        // which is why the reader outlives this method.
        return _db.ExecuteReader(cmd);
      }
    }

    // Saves one student's status on one assignment index. The pair assignmentIndexId and userId
    // picks the row, and assignmentStatusId is the value sent as @assignment_status. The status
    // numbers are defined by the procedure, not here.
    public void AssignmentStatusUpdate(int assignmentIndexId, int userId, int assignmentStatusId)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignment_student_status_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@assignment_index_id", DbType.Int32, assignmentIndexId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(cmd, "@assignment_status", DbType.Int32, assignmentStatusId);
        _db.ExecuteNonQuery(cmd);
      }
    }

    // Updates many assignment indexes from one XML document. userId comes first in the argument
    // list but becomes @last_modify_user_id. xmlString is sent as DbType.String, while the other
    // XML arguments in this file are sent as DbType.Xml.
    public void AssignmentIndexUpdate(int userId, string xmlString)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignment_indexes_update"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@assignment_index_xml", DbType.String, xmlString);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, userId);
        _db.ExecuteNonQuery(cmd);
      }
    }

    // Saves the gradebookInd flag for userId through cm_assignment_gradebook_default_save. userId
    // is the user the setting belongs to, and no separate modifier id is sent.
    public void AssignmentSettingsSave(int userId, bool gradebookInd)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignment_gradebook_default_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(cmd, "@gradebook_ind", DbType.Boolean, gradebookInd);
        _db.ExecuteNonQuery(cmd);
      }
    }
    #endregion
    #region Assignment2Type

    // Reads the assignment types tied to one section, scoped by SchoolId; the caller must dispose
    // the returned reader.
    public IDataReader AssignmentTypeGetBySection(int sectionId)
   {
       using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignments_types_by_section"))
       {
           _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
           _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
           return _db.ExecuteReader(cmd);
       }
   }

   // Takes no arguments beyond the school scope. This method and AssignmentTypesView differ only
   // in which procedure they call, so the columns each returns are set by that procedure.
   public IDataReader AssignmentTypesGet()
   {
       using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignment_types"))
       {
           _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

           return _db.ExecuteReader(cmd);
       }
   }

   // Same school-only call as AssignmentTypesGet, but through cm_assignmenttype_view.
   public IDataReader AssignmentTypesView()
   {
       using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignmenttype_view"))
       {
           _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
           return _db.ExecuteReader(cmd);
       }
   }
    

    // Reads a single assignment type by id within the school through cm_assignmenttype_item_view.
    public IDataReader AssignmentTypeGet(int assignmentTypeId)
    {
        using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignmenttype_item_view"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@assignment_type_id", DbType.Int32, assignmentTypeId);
            return _db.ExecuteReader(cmd);
        }
    }

    // Saves one assignment type by copying each of its fields, including AssignmentTypeId, into a
    // parameter, so the procedure receives the whole record on every call. Major and Inactive go
    // as booleans, and ShortDescription and Code go as text.
    public void AssignmentTypeSave(IAssignmentType assignmentType)
    {
        using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignmenttype_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@assignment_type_id", DbType.Int32, assignmentType.AssignmentTypeId);
            _db.AddInParameter(cmd, "@short_description", DbType.String, assignmentType.ShortDescription);
            _db.AddInParameter(cmd, "@code", DbType.String, assignmentType.Code);
            _db.AddInParameter(cmd, "@major", DbType.Boolean, assignmentType.Major);
            _db.AddInParameter(cmd, "@inactive", DbType.Boolean, assignmentType.Inactive);
            // Unlike the other fields, last_modify_user_id is read through .Value, so a save needs
            // it set. For a nullable id left empty, that read throws before ExecuteNonQuery runs,
            // and nothing is saved.
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, assignmentType.last_modify_user_id.Value);

            _db.ExecuteNonQuery(cmd);
        }
    }

    // Deletes an assignment type by id within the school. Unlike most writes in this file, it
    // sends no modifier id.
    public void AssignmentTypeDelete(int assignmentTypeId)
    {
        using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignmenttype_delete"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@assignment_type_id", DbType.Int32, assignmentTypeId);

            _db.ExecuteNonQuery(cmd);
        }
    }

    // Reads a student's gradebook performance by assignment type for a lead section through
    // si_gradebook_performance_assignment_type. Besides whose results are wanted (studentUserId),
    // the procedure also receives who is viewing (viewerId) and under which persona
    // (viewerPersonaId).
    public IDataReader AssignmentTypePerfomanceGet(int leadSectionId, int studentUserId, int viewerId, int viewerPersonaId)
    {
        using (var cmd = _db.GetStoredProcCommand("dbo.si_gradebook_performance_assignment_type"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@lead_section_id", DbType.Int32, leadSectionId);
            _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, studentUserId);
            _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
            _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, viewerPersonaId);
            return _db.ExecuteReader(cmd);
        }
    }
    #endregion
    #region AssignmentCenter
    // Loads the assignment center for userId between startDate and endDate. Argument order differs
    // from parameter order: the first argument, loggedInUserId, becomes @viewer_id, while userId
    // becomes @user_id. Swapping them at a call site would load one person's center as seen by the
    // other. dateFilter is an int whose values are defined by the procedure.
    public IDataReader AssignmentCenterGet(int loggedInUserId, int userId, int personaId, DateTime startDate, DateTime endDate, int dateFilter)
    {
        using (var cmd = _db.GetStoredProcCommand("dbo.cm_assignment_center_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(cmd, "@begin_date", DbType.DateTime, startDate);
            _db.AddInParameter(cmd, "@end_date", DbType.DateTime, endDate);
            _db.AddInParameter(cmd, "@date_filter", DbType.Int32, dateFilter);
            _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
            _db.AddInParameter(cmd, "@persona_id", DbType.Int32, personaId);
            // @filter_xml and @section_xml are always sent as null from this method, so callers
            // cannot narrow the center by filter or section through it.
            _db.AddInParameter(cmd, "@filter_xml", DbType.Xml, null);
            _db.AddInParameter(cmd, "@section_xml", DbType.Xml, null);
            return _db.ExecuteReader(cmd);
        }
    }
    #endregion

    #region User File Management

    // 1.
    public bool UserFileFolderNameValidate(string folderName, int folderID)
    {
      // Checks folderName for folderID within the school. The procedure returns one scalar, which
      // cNull.CheckNull turns into text. The method returns true only when that text is null or
      // empty. For example, a result of "1" fails IsNullOrEmpty, so the method returns false,
      // while an empty result returns true.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_folder_validation"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        // folderID goes through cNull.GetNull, the same wrapping UserFileSaveFolder applies, so
        // the check sees the id in the form the save will send.
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, cNull.GetNull(folderID));
        _db.AddInParameter(cmd, "@folder_name", DbType.String, folderName);

        var errorInd = cNull.CheckNull(_db.ExecuteScalar(cmd));

        if (string.IsNullOrEmpty(errorInd))
          return true;
        return false;
      }
    }

    // 2.
    public IDataReader UserFileFileNameValidate(int folderID, string fileXML)
    {
      // Checks a batch of file names for one folder in one call, with the files sent as XML.
      // Unlike the folder check, which returns a bool, this returns the procedure's rows as an
      // open reader, and reading them is left to the caller.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_validation"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, cNull.GetNull(folderID));
        _db.AddInParameter(cmd, "@user_file_xml", DbType.Xml, fileXML);
        return _db.ExecuteReader(cmd);
      }
    }

    // 3.
    public void UserFileSaveFolder(int lastModifyUser, int folderID, int sortOrder, string description,
      bool active, string fileXml)
    {
      // Saves a folder together with its files from fileXml in one call. The description argument
      // is what becomes @folder_name, so the folder's name travels under that argument. folderID
      // and sortOrder pass through cNull.GetNull, while active and the XML are sent as given.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_folder_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, cNull.GetNull(folderID));
        _db.AddInParameter(cmd, "@folder_name", DbType.String, description);
        _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(sortOrder));
        _db.AddInParameter(cmd, "@is_active", DbType.Boolean, active);
        _db.AddInParameter(cmd, "@file_xml", DbType.Xml, fileXml);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyUser);
        _db.ExecuteNonQuery(cmd);
      }
    }

    // 4.
    public IDataReader UserFileGetAllFolders(int viewerID)
    {
      // Lists the school's folders for viewerID; the caller must dispose the reader.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_folder_get_all"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);

        return _db.ExecuteReader(cmd);
      }
    }

    // 5.
    public IDataReader UserFileGetAllAccessGroups(int viewerID)
    {
      // Lists access groups for viewerID, with no file given; compare
      // UserFileGetAvailableAccessGroups, which is tied to one file.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_access_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 6.
    public IDataReader UserFileGetFilesForFolder(int folderID, int viewerID)
    {
      // Reads the files in one folder for viewerID. Here folderID is sent raw, not through
      // cNull.GetNull as in the validate and save calls.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_folder_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, folderID);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 7.
    public void UserFileDeleteFile(int fileID, int lastModifyID)
    {
      // Deletes one file by id within the school, passing the modifier as @modify_user_id; the
      // affected-row count is discarded.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_delete"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
        _db.ExecuteNonQuery(cmd);
      }
    }

    // 8.
    public void UserFileDeleteFolder(int folderID, int lastModifyID)
    {
      // Deletes one folder by id. Only the folder id and modifier are sent, so any effect on the
      // folder's files is decided by user_folder_delete.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_folder_delete"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, folderID);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
        _db.ExecuteNonQuery(cmd);
      }
    }

    // 9.
    public IDataReader UserFileGetAvailableAccessGroups(int fileID, int viewerID)
    {
      // Lists the access roles user_file_possible_access_role_get offers for fileID as seen by
      // viewerID, which differs from the school-wide list in UserFileGetAllAccessGroups.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_possible_access_role_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 10.
    public IDataReader UserFileGetFile(int fileID, int viewerID)
    {
      // Reads one file by id for viewerID; the caller must dispose the reader.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 11.
    public void UserFileSaveFile(int lastModifyUser, int fileID, int sortOrder, string fileName,
      string description, string accessXml, int folderID)
    {
      // Saves one file and its access groups in a single call, with accessXml sent as
      // @access_group. folderID is sent raw, while fileID, sortOrder and description pass through
      // cNull.GetNull. fileName and description are separate arguments in that order, so swapping
      // them at a call site stores each in the other's column.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, folderID);
        _db.AddInParameter(cmd, "@user_file_id", DbType.Int32, cNull.GetNull(fileID));
        _db.AddInParameter(cmd, "@file_name", DbType.String, fileName);
        _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(sortOrder));
        _db.AddInParameter(cmd, "@description", DbType.String, cNull.GetNull(description));
        _db.AddInParameter(cmd, "@access_group", DbType.Xml, accessXml);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyUser);
        _db.ExecuteNonQuery(cmd);
      }
    }

    // 12.
    public void UserFileUpdateSortOrders(int lastModifyUser, string sortXML)
    {
      // Saves the sort order of many items at once from sortXML, so reordering a list is one call
      // instead of one save per file.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_sort_order_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyUser);
        _db.AddInParameter(cmd, "@sortorder_xml", DbType.Xml, sortXML);

        _db.ExecuteNonQuery(cmd);
      }
    }

    // Reads the upload job history for one file through user_file_upload_job_history_get, as seen
    // by viewerID.
    public IDataReader UserFileGetJobsForFile(int fileID, int viewerID)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_job_history_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // Reads rows from ddlb_user_folder for userID. This pair of methods sends @user_id, where the
    // other reads in this region send @viewer_id.
    public IDataReader UserFileGetFolderDDLB(int userID)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ddlb_user_folder"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
        return _db.ExecuteReader(cmd);
      }
    }

    // Reads rows from ddlb_user_file for one folder and userID. folderID is sent raw, so it should
    // be an id from an existing folder.
    public IDataReader UserFileGetFileDDLB(int folderID, int userID)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ddlb_user_file"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_folder_id", DbType.Int32, folderID);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
        return _db.ExecuteReader(cmd);
      }
    }

    #endregion

    #region Upload File

    // 1.
    public DataSet UserFileUploadValidateUsers(string fileXML, byte matchOn)
    {
      // Sends fileXML and the matchOn choice to user_file_upload_validate_users and returns every
      // result set as a DataSet. ExecuteDataSet reads all results before returning, so unlike the
      // reader methods, no open connection is left for the caller. matchOn is a byte here but an
      // int in UserFileUploadJobAdd; every byte value fits in an int, so the same choice can be
      // passed to both.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_validate_users"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_file", DbType.Xml, fileXML);
        _db.AddInParameter(cmd, "@match_on", DbType.Byte, matchOn);
        return _db.ExecuteDataSet(cmd);
      }
    }

    // 2.
    public int UserFileUploadJobAdd(int lastModifyUser, int fileID, string dataFileName, int matchOn, string fileXML)
    {
      // Creates an upload job for fileID from the uploaded data file's name, the matchOn choice
      // and fileXML. It returns the new job's id through the output parameter @return_id, which is
      // declared with size 4 to match a 4-byte int.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_job_add"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyUser);
        _db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
        _db.AddInParameter(cmd, "@data_filename", DbType.String, dataFileName);
        _db.AddInParameter(cmd, "@match_on", DbType.Int32, matchOn);
        _db.AddInParameter(cmd, "@user_file", DbType.Xml, fileXML);
        _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
        _db.ExecuteNonQuery(cmd);
        // The output value is filled only once ExecuteNonQuery has run, so it must be read after
        // that call. Convert.ToInt32 turns the returned object into the job id that the methods
        // below take as jobID.
        return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
      }
    }

    // 3.
    public IDataReader UserFileUploadJobDetailGet(int jobID, int viewerID)
    {
      // Reads the detail rows for one upload job as seen by viewerID; the caller must dispose the
      // reader.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_job_detail_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 4.
    public IDataReader UserFileUploadJobGet(int jobID, string fileXML, int viewerID)
    {
      // Reads one upload job. Unlike the other job reads, it also sends fileXML as @user_file, the
      // parameter name that the add and save calls use for the same XML.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_job_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
        _db.AddInParameter(cmd, "@user_file", DbType.Xml, fileXML);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 5.
    public IDataReader UserFileUploadJobUsersWithoutFileGet(int jobID, int viewerID)
    {
      // Reads the rows user_file_upload_job_user_without_file_get returns for one job as seen by
      // viewerID.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_job_user_without_file_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
        _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
        return _db.ExecuteReader(cmd);
      }
    }

    // 6.
    public void UserFileUploadJobSave(int jobID, string fileXML, int jobStatus, int lastModifyID)
    {
      // Writes fileXML and jobStatus for an existing jobID, such as one returned by
      // UserFileUploadJobAdd, together in one call. jobStatus is a plain int whose values are
      // defined by the procedure, and lastModifyID is sent as @modify_user_id.
      using (var cmd = _db.GetStoredProcCommand("dbo.user_file_upload_job_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
        _db.AddInParameter(cmd, "@user_file", DbType.Xml, fileXML);
        _db.AddInParameter(cmd, "@job_status", DbType.Int32, jobStatus);
        _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
        _db.ExecuteNonQuery(cmd);
      }
    }
    #endregion
  }
}
