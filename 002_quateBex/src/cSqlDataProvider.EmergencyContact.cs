/*
 * Reads and saves a user's emergency-contact phone numbers and email addresses through four stored
 * procedures, each scoped by `SchoolId`. The get methods return an open `IDataReader` that the
 * caller must dispose. The save methods send the whole list as one XML string and return nothing.
 * Phone and email use the same parameter shape.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {

        #region Emergency Contact Phone and Email

        /// <summary>
        /// Sends the owner's id and the viewer's id. Both are plain ints but still pass through
        /// `cNull.GetNull_Obsolete&lt;int&gt;`. The caller must dispose the returned reader.
        /// </summary>
        public IDataReader EmergencyContactPhoneGet(int userId, int viewerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emc_phone_manage_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, cNull.GetNull_Obsolete<int>(viewerId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader EmergencyContactEmailGet(int userId, int viewerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emc_email_manage_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, cNull.GetNull_Obsolete<int>(viewerId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        public void EmergencyContactPhoneSave(int userId, int modifyUserId, string phoneXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emc_phone_manage_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(dbCommand, "@phone_xml", DbType.String, cNull.GetNull(phoneXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(modifyUserId));
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Same shape as `EmergencyContactPhoneSave`, with the email list serialized in `emailXml`.
        /// </summary>
        public void EmergencyContactEmailSave(int userId, int modifyUserId, string emailXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emc_email_manage_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(dbCommand, "@email_xml", DbType.String, cNull.GetNull(emailXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(modifyUserId));
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

    }
}
