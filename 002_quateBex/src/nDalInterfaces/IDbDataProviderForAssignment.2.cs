using System;
using System.Data;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAssignment
    {
        DataSet AssignmentBulkSave(int loggedInUserId, string assignmentXML, string groupXML);
        DataSet AssignmentSectionSearch(int sectionID, int viewType);
        IDataReader AssignmentGet(int assignmentID);
        IDataReader AssignmentDropBoxSave(int? dropBoxId, int studentUserId, int assignIndexId, bool readyInd, string detail, string fileDetail, int modifiedById);
        void AssignmentDropBoxRemove(int dropBoxFileId, int modifiedById);
        IDataReader AssignmentDefaultTimeGet(int schoolId, int associationId, string schoolYearLabel, int contentId, string sectionList);
        void AssignmentSave(IAssignment assignment, int loggedInUserID);
        void Assignmnet2SectionsAdd(IAssignment2 assignment, DateTime assigned, DateTime due, int loggedInUserId);
        void Assignment2Save(IAssignment2 assignment, int loggedInUserID);
        IDataReader Assignment2AddExisting(string indexXml, int modifyUserId);
        IDataReader DropBoxAssignmentsGet(int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int callingAssignmentID, int viewBy);
        IDataReader DropBoxSubmissionsGet(int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int assignmentID, int callingAssignmentID, int viewBy);
        int DropBoxSave(IAssignmentSubmission submission, int loggedInUserID);
        IDataReader DropBoxGet(int dropBoxID);
        string DropBoxFolderGet(int studentUserID);
        IDataReader DropBoxStudentsGet(int facultyUserID, string schoolYearLabel, bool current, int sectionID, int assignmentID);
        void DropBoxFileDelete(int dropBoxFileID, int loggedInUserID);
        IDataReader DropBoxSubmissionsGet(int assignmentID, int sectionID, int ViewerId);
        IDataReader DropBoxSettingsSave(int assignmentId, int dbInd, int numFiles, DateTime lateTime, int modifiedById);
        IDataReader AssignmentIndexPublishOption(int assignIndexId, bool? publishInd, bool? publishOnAssignInd, int modifiedById);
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
    }
}
