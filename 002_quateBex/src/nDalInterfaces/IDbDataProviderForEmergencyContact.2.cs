/*
 * Reads and saves a user's emergency contact phones and emails. Reads pass the viewer id beside
 * the user id, and saves take the whole list as one XML string along with the modifying user id.
 */
#region Namespace/USING directives
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForEmergencyContact {

        #region Emergency Contact

        IDataReader EmergencyContactPhoneGet(int userId, int viewerId);

        IDataReader EmergencyContactEmailGet(int userId, int viewerId);

        void EmergencyContactPhoneSave(int userId, int modifyUserId, string phoneXml);

        void EmergencyContactEmailSave(int userId, int modifyUserId, string emailXml);

        #endregion
	}
}
