using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All of the data provider methods for the schema 'EEConnect'
    /// </summary>
    public interface IDbDataProviderForEEConnect
    {
        
        /// <summary>
        /// Get the entire list of configured export mappings
        /// </summary>
        /// <returns></returns>
        IDataReader EEConnectMappingsGet();

        /// <summary>
        /// Save/update the configured export mappings, overwriting the existing values
        /// </summary>
        /// <param name="mappingXML"></param>
        void EEConnectMappingsSave(string mappingXML);

        /// <summary>
        /// Update fields in dbo.[User] related to SIS sync
        /// </summary>
        /// <param name="userXML"></param>
        /// <param name="addressXML"></param>
        /// <param name="addressDeleteXML"></param>
        /// <param name="contactXML"></param>
        /// <param name="relationshipXML"></param>
        void EEConnectUserSync(string userXML, string addressXML, string addressDeleteXML, string contactXML, string relationshipXML);

        /// <summary>
        /// Update courses in Calendar tables from the SIS sync
        /// </summary>
        /// <param name="courseXML"></param>
        /// <param name="classXML"></param>
        /// <param name="departmentXML"></param>
        void EEConnectCourseSync(string courseXML, string classXML, string departmentXML);

        /// <summary>
        /// Update class rosters and faculty/staff enrollments from the SIS sync
        /// </summary>
        /// <param name="rosterXML"></param>
        /// <param name="employmentXML"></param>
        void EEConnectRosterSync(string rosterXML, string employmentXML);

        /// <summary>
        /// Unlink the schoolesque individual in the sync
        /// </summary>
        /// <param name="repositoryId"></param>
        void EEUnlinkUser(int repositoryId);

        /// <summary>
        /// Create a new schoolesque individual for the user
        /// </summary>
        /// <param name="objectXML"></param>
        /// <param name="lastModifyUserId"></param>
        void EECreateUsers(string objectXML, int lastModifyUserId);

        /// <summary>
        /// Link an unlinked repository record to a schoolesque individual
        /// </summary>
        /// <param name="eeId"></param>
        /// <param name="userId"></param>
        /// <param name="lastModifyUserId"></param>
        void EELinkUsers(int eeId, int userId, int lastModifyUserId);

        /// <summary>
        /// Get all the results for the creation of a new ID and Web Access and the error checking
        /// </summary>
        /// <returns></returns>
        IDataReader FawebAuthenticationIdsGet();

        /// <summary>
        /// Force match an unlinked sync record to an existing user that has different ID or web access from the sync record
        /// </summary>
        /// <param name="eeId"></param>
        /// <param name="userId"></param>
        /// <param name="lastModifyId"></param>
        void EELinkMismatchUser(int eeId, int userId, int lastModifyId);

        /// <summary>
        /// Create a new Schoolesque individual for a sync record.
        /// </summary>
        /// <param name="eeId"></param>
        /// <param name="lastModifyId"></param>
        void EECreateMismatchUser(int eeId, int lastModifyId);

        void EEConnectUserSync(string userXML);

        void EEConnectRosterSync(string rosterXML);
    }
}
