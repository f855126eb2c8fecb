/*
 * Groups the sync calls for an external user and course link: a mappings read and save; user,
 * course and roster syncs that take XML strings; and calls to unlink, create and link users.
 */
#region Namespace/USING directives
using System;
using clEnum.nEnum;
using clEnum.cEnum;
using System.Data;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForEEConnect {

        #region Extensis EDU Connect
        IDataReader EEConnectMappingsGet();
        void EEConnectMappingsSave(string mappingXML);
        void EEConnectUserSync(string userXML);
        /// <summary>
        /// Course sync takes three XML strings in one call: courses, classes and departments.
        /// </summary>
        void EEConnectCourseSync(string courseXML, string classXML, string departmentXML);
        void EEConnectRosterSync(string rosterXML);
        void EEUnlinkUser(int repositoryId);
        void EECreateUsers(string objectXML, Int32 lastModifyUserId);
        void EELinkUsers(int eeId, int userId, Int32 lastModifyUserId);
		#endregion
	}
}
