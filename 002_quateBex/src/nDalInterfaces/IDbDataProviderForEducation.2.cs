#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForEducation {

        #region Education

        IDataReader EducationGet(int? userId, int? educationId);

        Int32 EducationAdd(int modifyUserId, IEducation sObj);

        Int32 EducationDelete(Int32 educationId);

        /// <summary>
        /// Update Education information with given education object
        /// </summary>
        /// <param name="modUserId"> modified User</param>
        /// <param name="education"> education object</param>
        void EducationUpdate(int modUserId, IEducation education);

        IDataReader EducationGetList(int? userId);

        #endregion
	}
}
