/*
 * Loads message recipient rows for a logged-in user and a school year label. Each row carries an
 * id, a name, a thumbnail file name and size, and group, association and user ids. The class does
 * not derive from BaseObj, and its plain auto-properties have no change tracking; DALColumn alone
 * ties the lowercase property names to columns. MessageRecipSource logs a View action, gets a
 * reader from the school's message provider and has cCBO.FillList turn each row into a
 * MessageRecipient.
 */
using System.Collections.Generic;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Web.UI.WebControls;
using quateBex.nBusObjInterfaces.nMessage;


namespace sellaRel.nMessage
{
#pragma warning disable 1591

    public class MessageRecipient : IMessageRecipient
    {
        #region "Properties"

        /// <summary>
        /// The id is a string, unlike the integer group, association and user ids below.
        /// </summary>
        [DALColumn("id")]
        public string id { get; set; }

        [DALColumn("name")]
        public string name { get; set; }

        [DALColumn("thumb_filename")]
        public string thumbFilename { get; set; }

        [DALColumn("thumb_width")]
        public int thumbWidth { get; set; }

        [DALColumn("thumb_height")]
        public int thumbHeight { get; set; }

        [DALColumn("group_id")]
        public int groupId { get; set; }

        [DALColumn("association_id")]
        public int associationId { get; set; }

        [DALColumn("user_id")]
        public int userId { get; set; }

        #endregion

        #region "Static methods"

        /// <summary>
        /// Retrieves the MessageRecipient objects
        /// </summary>
        /// <param name="schoolId">school database identifier</param>
        /// <param name="loggedInUserId">logged-in user identifier</param>
        /// <param name="schoolYearLabel">the selected school year label</param>
        /// <returns>  List of MessageRecipient objects </returns>
        public static List<MessageRecipient> MessageRecipSource(int schoolId, int loggedInUserId, string schoolYearLabel)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "MessageRecipSource", cEnum.ActionType.View);

            IDbDataProviderForMessage dpMessage = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForMessage;
            System.Data.IDataReader dr = dpMessage.MessageRecipSource(loggedInUserId, schoolYearLabel);

            List<MessageRecipient> msCollect = cCBO.FillList<MessageRecipient>(dr);

            return msCollect;
        }

        #endregion
    }
}
#pragma warning restore 1591
