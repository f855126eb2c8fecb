#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForExpectations {

        #region Expectation
        /// <summary>
        /// Returns expectationIds and their titles for the specified sectionID
        /// </summary>
        /// <param name="dateFilter">If this enum is -1, get data whose expire date is later than today</param>
        IDataReader ExpectationsForSectionGet(int sectionID, Int32 dateFilter);
        int ExpectationsSave(IAcademicContent content, string groupXML);
        void ExpectationsDelete(int id, int lastModifyUserId, int sectionId);
        #endregion
    }
}
