/*
 * Provides two enrollment reads: a student's list for a school year label, returned as a reader,
 * and a list by duration and student, returned as a DataSet.
 */
#region Namespace/USING directives
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForEnrollment {

        #region Enrollment

        IDataReader StudentEnrollmentList(string schoolYearLabel, int studentId);

        DataSet EnrollmentList(int durationId, int studentId);
        #endregion
    }
}
