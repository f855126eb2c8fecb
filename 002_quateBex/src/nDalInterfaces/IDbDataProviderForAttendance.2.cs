/*
 * Declares the attendance data calls. Callers pass plain ids, dates, and XML or list strings, and
 * get back IDataReader rows, a DataSet, an Int32 or nothing. Several saves take business-object
 * interfaces from the attendance namespace instead. No shared state or call order is declared;
 * each member stands alone.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nAttendance;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForAttendance {
        #region Attendance
        /// <summary>
        /// Two overloads share this name. This one narrows by user, section and three separate
        /// DateTime values, while the next takes a section list string and one date, so the
        /// argument types pick the overload.
        /// </summary>
        IDataReader AttendanceGet(int loggedInUserId, int sectionId, DateTime dateToday, DateTime classDatetime, DateTime classTime);
        IDataReader AttendanceGet(string sectionList, DateTime attendanceDate);
        IDataReader AttendanceExcuseGet(int loggedInUserId);
        void AttendanceSave(int loggedInUserId, int masterUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString);
        /// <summary>
        /// Takes the same inputs as AttendanceSave except masterUserId, but returns a reader rather
        /// than void.
        /// </summary>
        IDataReader AttendanceValidate(int loggedInUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString);
        IDataReader SectionDetailGet(int sectionId);
        /// <summary>
        /// isManager is a nullable bool, so null is a third state distinct from false. Unlike most
        /// saves here, this one returns a reader.
        /// </summary>
        IDataReader AttendanceSaveMultiple(string sectionAbsenceList, DateTime attendanceDate, int masterUserId, bool? isManager, int loggedInUserId, int viewerPersonaId);

        /// <summary>
        /// The dates are DateTime values but the start and end times are strings, so their format
        /// is left to the implementation.
        /// </summary>
        void AttendanceRecordAbsenceSave(int studentUserId, DateTime beginDate, DateTime endDate, string startTime, string endTime, int excuseTypeId, string excuseComment, int loggedInUserId, int masterUserId);
        /// <summary>
        /// excuseTypeId may be null here, unlike the required excuseTypeId in
        /// AttendanceRecordAbsenceSave.
        /// </summary>
        void AttendanceEditAbsenceSave(int absenceId, int? excuseTypeId, string excuseComment, int masterUserId);
        IDataReader AttendanceSectionList(int levelNum, DateTime useDate, int? userId, int? durationId, int viewerId, string offeringType, int recStatus, int viewerPersonaId);
        IDataReader AttendanceStudentList(int levelNum, int viewerId, DateTime useDate, string offeringType, int? excuseTypeId);
        void AttendanceStudentSave(IAttendanceStudent attendance);
        IDataReader AttendanceStudentSearch(string schoolYear, int offeringType, int levelNum, int durationId, int? gradeId, int? sectionId, string searchType, string search);
        void AttendanceStudentRecordSave(IAttendanceStudent attendance);
        /// <summary>
        /// Returns a DataSet, which holds its tables in memory, rather than a forward-only reader.
        /// </summary>
        DataSet AttendanceCategoryList(int categoryId);
        Int32 AttendanceCategorySave(IAttendanceCategory category);
        void AttendanceCategoryDelete(IAttendanceCategory category);
        void AttendanceCategorySort(string categoryXML);
        void AttendanceExcuseDelete(IAttendanceExcuse excuse);
        Int32 AttendanceExcuseSave(IAttendanceExcuse excuse);
        
        IDataReader AttendanceStudentRecordDetail(int userId, int excuseCategoryId, string schoolYear);
        IDataReader AttendanceRecordMethodList(string schoolYear, int userId);
        Int32 AttendanceRecordMethodSave(IAttendanceRecordMethod recordMethod);

        /// <summary>
        /// The allowEdit flag is passed with the attendance id, and nothing is returned.
        /// </summary>
        void AttendanceSectionUnlock(int attendanceId, bool allowEdit, int masterUserId);
        #endregion
	}
}
