/*
 * Lists the people a user can address a message to for a given school year. Each row of the
 * provider's MessageRecipSource result is mapped onto the properties by their DALColumn names.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nDalInterfaces;


namespace sellaRel.nMessage
{
    /// <summary>
    /// This class does not derive from BaseObj, so it has no dirty tracking or save path of its
    /// own.
    /// </summary>
    public class MessageRecipient : IMessageRecipient
    {
        /// <summary>
        /// id is a string, unlike the numeric group, association and user ids.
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

        /// <summary>
        /// The logged-in user and the year label go to the provider unchanged, and cCBO.FillList
        /// builds one recipient per row.
        /// </summary>
        public static List<MessageRecipient> MessageRecipSource(int schoolId, int loggedInUserId, string schoolYearLabel)
        {
            var list = ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(schoolId)).MessageRecipSource(loggedInUserId, schoolYearLabel);
            var lst = cCBO.FillList<MessageRecipient>(list);
            return lst;
        }
    }
}
