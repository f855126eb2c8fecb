/*
 * Reads and saves who receives a user's billing statements, each with a responsibility type, an
 * optional multiplier and the billing item headers tied to them. StatementRecipientList reads
 * recipients and headers from two result sets of one reader and attaches each header to the
 * recipient with the same RecipientId. StatementRecipientListSave writes the qualifying recipients
 * as XML and sends them to the provider in a single call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StatementRecipient : BaseObj
    {
        /// <summary>
        /// UserId has no DataMember, so it is filled from the database but not serialized.
        /// </summary>
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("recipient_id")]
        public int RecipientId { get; set; }

        [DALColumn("firstname")]
        [DataMember]
        public string FirstName { get; set; }

        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }

        [DALColumn("responsibility_type_code")]
        [DataMember]
        public StatementResponsibilityType ResponsibilityType { get; set; }

        [DataMember]
        [DALColumn("multiplier")]
        public decimal? Multiplier { get; set; }

        [DataMember]
        public List<BillingItemHeader> BillingItemHeaders { get; set; }

        /// <summary>
        /// Only Id is serialized. When loading, RecipientId is what ties each header to its
        /// recipient.
        /// </summary>
        [DataContract]
        public class BillingItemHeader
        {
            [DALColumn("user_id")]
            public int UserId { get; set; }

            [DALColumn("recipient_id")]
            public int RecipientId { get; set; }

            [DataMember]
            [DALColumn("billing_item_header_id")]
            public int Id { get; set; }
        }

        public static List<StatementRecipient> BillingItemStatementRecipientList(int schoolId, int billingItemId, int userId, int loggedInUserId)
        {
            return cCBO.FillList<StatementRecipient>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingItemStatementRecipientList(loggedInUserId, billingItemId, userId));
        }

        public static List<StatementRecipient> StatementRecipientList(int schoolId, int userId, int loggedInUserId)
        {
            List<StatementRecipient> recipients = null;

            using (IDataReader reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StatementRecipientList(loggedInUserId, userId))
            {
                recipients = cCBO.FillList<StatementRecipient>(reader);
                reader.NextResult();
                List<BillingItemHeader> billingItems = cCBO.FillList<BillingItemHeader>(reader);

                foreach (BillingItemHeader billingItem in billingItems)
                {
                    // A header whose RecipientId matches no recipient is dropped, and if two
                    // recipients share a RecipientId only the first one receives it. Recipients
                    // with no headers keep a null list.
                    StatementRecipient recipient = recipients.FirstOrDefault(b => b.RecipientId == billingItem.RecipientId);
                    if (recipient != null)
                    {
                        if (recipient.BillingItemHeaders == null) recipient.BillingItemHeaders = new List<BillingItemHeader>();
                        recipient.BillingItemHeaders.Add(billingItem);
                    }
                }
            }

            return recipients;
        }

        public static void StatementRecipientListSave(List<StatementRecipient> list, int schoolId, int userId, int loggedInUserId)
        {
            string xml;
            if (list != null)
            {
                // Primary and Shared recipients are always kept. Weighted recipients are kept only
                // when the multiplier is above zero, so a null or zero multiplier drops them, and
                // any other type is left out.
                xml = list.Where(r => r.ResponsibilityType == StatementResponsibilityType.Primary || r.ResponsibilityType == StatementResponsibilityType.Shared || (r.ResponsibilityType == StatementResponsibilityType.Weighted && r.Multiplier > 0)).ToXml("recipients",
                    delegate(System.Xml.XmlWriter writer, StatementRecipient item)
                    {
                        writer.WriteAttributeString("recipient_id", item.RecipientId.ToString());
                        writer.WriteAttributeString("responsibility_type_code", ((int)item.ResponsibilityType).ToString());

                        if (item.Multiplier != null)
                        {
                            writer.WriteAttributeString("multiplier", item.Multiplier.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }

                        // Each header becomes a child billingItemHeader element under its
                        // recipient that carries only the header's id.
                        if (item.BillingItemHeaders != null && item.BillingItemHeaders.Count > 0)
                        {
                            foreach (BillingItemHeader header in item.BillingItemHeaders)
                            {
                                writer.WriteStartElement("billingItemHeader");
                                writer.WriteAttributeString("id", header.Id.ToString());
                                writer.WriteEndElement();
                            }
                        }
                    });
            }
            else
            {
                // A null list sends an empty string instead of an empty recipients element.
                xml = "";
            }

            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StatementRecipientListSave(loggedInUserId, userId, xml);
        }
    }
}
