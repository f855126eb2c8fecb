/*
 * Declares the assignment and drop-box data contract. Callers pass plain ids, flags, XML strings
 * and business-object interfaces, and get back a DataSet, an IDataReader, an int id or nothing. A
 * returned IDataReader is open, so the caller must read it and dispose it, typically in a using
 * block, to release its connection. A DataSet comes back already filled and needs no open
 * connection. Most writes take the acting user's id, so the modifier travels with the call.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAssignment
    {
        /// <summary>
        /// Takes two separate XML strings, one for assignments and one for groups, and returns a
        /// DataSet, so one call can yield several result tables. The caller must build both strings
        /// in the shape the implementation reads.
        /// </summary>
        DataSet AssignmentBulkSave(int loggedInUserId, string assignmentXML, string groupXML);
        DataSet AssignmentSectionSearch(int sectionID, int viewType);
        IDataReader AssignmentGet(int assignmentID);
        /// <summary>
        /// dropBoxId is nullable, so a call may pass no id at all. readyInd and the detail strings
        /// travel as given, and the returned reader is the only way this member hands results back.
        /// </summary>
        IDataReader AssignmentDropBoxSave(int? dropBoxId, int studentUserId, int assignIndexId, bool readyInd, string detail, string fileDetail, int modifiedById);
        void AssignmentDropBoxRemove(int dropBoxFileId, int modifiedById);
        IDataReader AssignmentDefaultTimeGet(int associationId, string schoolYearLabel, int contentId, string sectionList);
        void AssignmentSave(IAssignment assignment, int loggedInUserID);
        /// <summary>
        /// Takes the assigned and due dates as separate arguments rather than reading them from the
        /// IAssignment2 object, so the caller chooses the dates applied to the sections.
        /// </summary>
        void Assignmnet2SectionsAdd(IAssignment2 assignment, DateTime assigned, DateTime due, int loggedInUserId);
        void Assignment2Save(IAssignment2 assignment, int loggedInUserID);
        /// <summary>
        /// Takes the assignments as one XML string and returns a reader, so the caller must read
        /// and close the rows it produces.
        /// </summary>
        IDataReader Assignment2AddExisting(string indexXml, int modifyUserId);
        /// <summary>
        /// Has no assignmentID argument, unlike the seven-argument DropBoxSubmissionsGet below.
        /// callingAssignmentID and viewBy carry the selected assignment and the view choice.
        /// </summary>
        IDataReader DropBoxAssignmentsGet(int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int callingAssignmentID, int viewBy);

        /// <summary>
        /// Drop Box Submissions Get
        /// </summary>
        /// <param name="facultyUserID">User id</param>
        /// <param name="schoolYearLabel">Selected School Year</param>
        /// <param name="Current">Filter Current school year only</param>
        /// <param name="sectionID">Identifies section</param>
        /// <param name="assignmentID">Identifies assignment</param>
        /// <param name="callingAssignmentID">Selected Assignment</param>
        /// <param name="viewBy">View by Student or Assignment</param>
        IDataReader DropBoxSubmissionsGet(int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int assignmentID, int callingAssignmentID, int viewBy);

        /// <summary>
        /// Drop Box Save
        /// </summary>
        /// <param name="submission">DropBox</param>
        /// <returns>DropBoxId</returns>
        int DropBoxSave(IAssignmentSubmission submission, int loggedInUserID);

        /// <summary>
        /// Drop Box Get
        /// </summary>
        /// <param name="dropBoxID">Identifies dropbox</param>
        IDataReader DropBoxGet(int dropBoxID);

        string DropBoxFolderGet(int studentUserID);

        IDataReader DropBoxStudentsGet(int facultyUserID, string schoolYearLabel, bool current, int sectionID, int assignmentID);

        void DropBoxFileDelete(int dropBoxFileID, int loggedInUserID);

        /// <summary>
        /// Overloads DropBoxSubmissionsGet with only three ints, so a call passing (assignmentID,
        /// sectionID, ViewerId) binds here. The seven-argument form also carries the year,
        /// current-only and view filters.
        /// </summary>
        IDataReader DropBoxSubmissionsGet(int assignmentID, int sectionID, int ViewerId);
        IDataReader DropBoxSettingsSave(int assignmentId, int dbInd, int numFiles, DateTime lateTime, int modifiedById);
        /// <summary>
        /// publishInd and publishOnAssignInd are nullable booleans, so each can be passed as null
        /// independently of the other.
        /// </summary>
        IDataReader AssignmentIndexPublishOption(int assignIndexId, bool? publishInd, bool? publishOnAssignInd, int modifiedById);
        /// <summary>
        /// primaryKey, startDate and endDate are all nullable, so either end of the date range can
        /// be passed as null while dateFilterType stays required.
        /// </summary>
        IDataReader AssignmentsGet(int userId, int? primaryKey, string includeGroups, bool showAllUserGroups, int dateFilterType, DateTime? startDate, DateTime? endDate, int loggedInUserId);
        DataSet AssignmentsGetByPresetId(int presetId, int userId, int? primaryKey, string includeGroups, bool showAllUserGroups, int viewBy, int GroupBy, DateTime? startDate, DateTime? endDate, string customFilter, string schoolYearlabel, bool currentEnrollmentOnly, int loggedInUserId);
        DataSet AssignmentContentGet(int assignmentId);
        DataSet AssignmentAttachmentsGet(int assignmentId);
        IDataReader AssignmentViewMenuGet(int userId);
        IDataReader AssignmentViewGet(int userId, int presetId);
        IDataReader AssignmentMyDayGet(int userId);
        IDataReader AssignmentSectionLinksGet(int assignmentID);
        void AssignmentDelete(int assignmentID, int modifiedById);
        void AssignmentSectionsRemove(int assignmentID, string sectionXML, int modifiedById);
        void AssignmentStatusUpdate(int assignmentIndexId, int userId, int assignmentStatusId);
        void AssignmentIndexUpdate(int user, string xmlString);
        void AssignmentSettingsSave(int userId, bool gradebookInd);
        void DropBoxExternalIdSave(int dropBoxFileId, string externalId);
        IDataReader AssignmentOptionsGet();
        void AssignmentOptionsSave(IAssignmentOptions options, int modifiedBy);

        IDataReader AssignmentDefaultTimeGet(int schoolId, int associationId, string schoolYearLabel, int contentId, string sectionList);
    }
}
