/*
 * Declares attendance data access for per-section reads and saves, multi-section saves, absence
 * records, student lists and searches, and setup of categories, excuses and record methods. Reads
 * return open IDataReaders, except AttendanceCategoryList, which returns a DataSet. Several
 * category, excuse and record-method saves return an int. Per-student marks travel as XML strings
 * that the caller builds.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAttendance
    {
        /// <summary>
        /// Takes dateToday, classDatetime and classTime as three separate required DateTime values.
        /// The overload below takes only a section list string and one date.
        /// </summary>
        IDataReader AttendanceGet(int loggedInUserId, int sectionId, DateTime dateToday, DateTime classDatetime, DateTime classTime);
        IDataReader AttendanceGet(string sectionList, DateTime attendanceDate);
        IDataReader AttendanceExcuseGet(int loggedInUserId);
        void AttendanceSave(int loggedInUserId, int masterUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString);
        /// <summary>
        /// Takes the same arguments as AttendanceSave except masterUserId, and returns a reader, so
        /// the same xmlString can be passed to both.
        /// </summary>
        IDataReader AttendanceValidate(int loggedInUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString);
        IDataReader SectionDetailGet(int sectionId);
        /// <summary>
        /// isManager is a nullable bool, so it can be passed as null. sectionAbsenceList carries
        /// several sections' absences in one string.
        /// </summary>
        IDataReader AttendanceSaveMultiple(string sectionAbsenceList, DateTime attendanceDate, int masterUserId, bool? isManager, int loggedInUserId, int viewerPersonaId);
        void AttendanceRecordAbsenceSave(int studentUserId, DateTime beginDate, DateTime endDate, string startTime, string endTime, int excuseTypeId, string excuseComment, int loggedInUserId, int masterUserId);
        /// <summary>
        /// excuseTypeId is nullable here, while AttendanceRecordAbsenceSave requires it.
        /// </summary>
        void AttendanceEditAbsenceSave(int absenceId, int? excuseTypeId, string excuseComment, int masterUserId);
        IDataReader AttendanceSectionList(int levelNum, DateTime useDate, int? userId, int? durationId, int viewerId, string offeringType, int recStatus, int viewerPersonaId);
        IDataReader AttendanceStudentList(int levelNum, int viewerId, DateTime useDate, string offeringType, int? excuseTypeId);
        void AttendanceStudentSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceStudent attendance);
        IDataReader AttendanceStudentSearch(string schoolYear, int offeringType, int levelNum, int durationId, int? gradeId, int? sectionId, string searchType, string search);
        void AttendanceStudentRecordSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceStudent attendance);
        DataSet AttendanceCategoryList(int categoryId);
        int AttendanceCategorySave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceCategory category);
        void AttendanceCategoryDelete(quateBex.nBusObjInterfaces.nAttendance.IAttendanceCategory category);
        void AttendanceCategorySort(string categoryXML);
        void AttendanceExcuseDelete(quateBex.nBusObjInterfaces.nAttendance.IAttendanceExcuse excuse);
        int AttendanceExcuseSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceExcuse excuse);
        IDataReader AttendanceStudentRecordDetail(int userId, int excuseCategoryId, string schoolYear);
        IDataReader AttendanceRecordMethodList(string schoolYear, int userId);
        int AttendanceRecordMethodSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceRecordMethod recordMethod);
        void AttendanceSectionUnlock(int attendanceId, bool allowEdit, int masterUserId);
    }
}
