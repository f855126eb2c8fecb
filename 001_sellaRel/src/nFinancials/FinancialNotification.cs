/*
 * Describes a configurable financial notification, with its message bodies and the billing item
 * fees attached to it. Notifications are loaded one at a time or as a list from the school's
 * database provider. They are saved or deleted through the BaseObj create, update and delete
 * overrides. A single notification is read from one reader that holds two result sets, the
 * notification row first and its fee rows second.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class FinancialNotification : BaseObj, IFinancialNotification
    {
        [DALColumn("id")]
        [DataMember]
        public int? Id { get; set; }

        [DALColumn("action_id")]
        [DataMember]
        public cEnum.NotificationAction ActionId { get; set; }

        [DataMember]
        [DALColumn("custom_name")]
        public string CustomName { get; set; }

        [DALColumn("description")]
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("custom_value")]
        public int? CustomValue { get; set; }

        [DALColumn("message_type_bits")]
        [DataMember]
        public int MessageTypeBits { get; set; }

        [DataMember]
        [DALColumn("email_body")]
        public string EmailBody { get; set; }

        [DALColumn("text_body")]
        [DataMember]
        public string TextBody { get; set; }

        [DataMember]
        public List<FinancialNotificationFees> Fees { get; set; }

        /// <summary>
        /// Each fee contributes only its BillingItemHeaderId, written as the id attribute of its
        /// element.
        /// </summary>
        public string FeesXml { get { return Fees.ToXml<FinancialNotificationFees>("fees", (writer, item) => { writer.WriteAttributeString("id", item.BillingItemHeaderId.ToString()); }); } }

        public static List<FinancialNotification> FinancialNotificationList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<FinancialNotification>(DbProviderFactory.GetDbProvider(schoolId).FinancialNotificationList(loggedInUserId));
        }

        public static FinancialNotification FinancialNotificationGet(int schoolId, int id, int loggedInUserId)
        {
            FinancialNotification item = new FinancialNotification() { school_id = schoolId };

            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).FinancialNotificationGet(loggedInUserId, id, item))
            {
                List<FinancialNotification> notification = cCBO.FillList<FinancialNotification>(rdr, false);

                // When no row matches, item stays the blank object built above with a null Id, and
                // Fees stays null.
                if (notification.Count > 0)
                {
                    item = notification.First();

                    // Moves the reader to the second result set, which holds the fee rows, so they
                    // are read only after the notification row.
                    rdr.NextResult();

                    item.Fees = cCBO.FillList<FinancialNotificationFees>(rdr, false);
                }
            }
            // A null Id compares as false, so a missing row and an Id of zero or less both return
            // null.
            return item.Id > 0 ? item : null;
        }

        #region DataBase Access
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The id returned by the provider's save becomes this object's Id and the create
            // result.
            this.Id = this.Save(loggedInUserId);
            return this.Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // Update ignores the value the save returns and reports 0.
            this.Save(loggedInUserId);
            return 0;
        }

        int Save(int loggedInUserId)
        {
            // school_id must be set, because Value on a null school_id throws
            // InvalidOperationException; the same holds for delete.
            return DbProviderFactory.GetDbProvider(this.school_id.Value).FinancialNotificationSave(loggedInUserId, this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {

            NotLoadedFromDb();
            DbProviderFactory.GetDbProvider(this.school_id.Value).FinancialNotificationDelete(loggedInUserId, this);
            return 0;
        }
        #endregion

        [DataContract]
        public class FinancialNotificationFees
        {
            [DataMember]
            [DALColumn("billing_item_header_id")]
            public int BillingItemHeaderId { get; set; }
        }
    }
}
