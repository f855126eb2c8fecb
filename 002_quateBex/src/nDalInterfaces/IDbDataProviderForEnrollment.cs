/*
 * Reads enrollment data for students: status by school year label, lists by duration, and a
 * management view by school level.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForEnrollment
    {
        /// <summary>
        /// Procedure to get Student's Enrollment Status for Students in Form.
        /// </summary>
        /// <param name="schoolYearLabel"></param>
        /// <param name="studentId"></param>
        /// <returns>IDataReader</returns>
        IDataReader StudentEnrollmentList(string schoolYearLabel, int studentId);

        /// <summary>
        /// Returns a DataSet, unlike the readers its sibling methods return.
        /// </summary>
        DataSet EnrollmentList(int durationId, int studentId, bool requestedInd);

        IDataReader ManageStudentEnrollmentGet(int studentId, int schoolLevelId, string schoolYearLabel, int loggedInUserId);

        DataSet EnrollmentList(int durationId, int studentId);
    }
}
