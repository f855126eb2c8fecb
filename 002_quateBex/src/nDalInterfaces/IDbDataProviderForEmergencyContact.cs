using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All of the data provider methods for the schema 'EmergencyContact'
    /// </summary>
    public interface IDbDataProviderForEmergencyContact
    {
        /// <summary>
        /// Gets a list of phone numbers
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="viewerId"></param>
        /// <returns></returns>
        IDataReader EmergencyContactPhoneGet(int userId, int viewerId);

        /// <summary>
        /// Gets a list of emails
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="viewerId"></param>
        /// <returns></returns>
        IDataReader EmergencyContactEmailGet(int userId, int viewerId);

        /// <summary>
        /// Saves/Updates or deletes phone numbers
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="modifyUserId"></param>
        /// <param name="phoneXml"></param>
        void EmergencyContactPhoneSave(int userId, int modifyUserId, string phoneXml);

        /// <summary>
        /// Saves/Updates or deletes emails
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="modifyUserId"></param>
        /// <param name="emailXml"></param>
        void EmergencyContactEmailSave(int userId, int modifyUserId, string emailXml);

        /// <summary>
        /// Gets Emergency Contact Phone for Users
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="viewerId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        IDataReader EmergencyContactFormPhoneGet(int userId, int viewerId, int id);

        /// <summary>
        /// Gets Emergency Contact Emails for Users
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="viewerId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        IDataReader EmergencyContactFormEmailGet(int userId, int viewerId, int id);
    }
}
