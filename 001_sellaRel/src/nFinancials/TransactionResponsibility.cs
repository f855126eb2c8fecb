/*
 * Represents one user's share of a transaction by amount and percentage. GenerateXml writes a list
 * of shares as an XML string keyed by user. ConsolidateResponsibility merges all shares held by
 * the same user into one. Both read only UserId, the names, Amount and Percentage, so other data
 * on derived types does not carry through.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class TransactionResponsibility : IPercentageAmountItem, IAmountItem
    {
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        public string LastName { get; set; }

        [DataMember]
        [DALColumn("amount")]
        public decimal? Amount { get; set; }

        [DataMember]
        public decimal? Percentage { get; set; }

        public static string GenerateXml(IEnumerable<TransactionResponsibility> list)
        {
            // A null list yields an empty string rather than XML.
            if (list != null)
            {
                return list.ToXml("responsibility", (writer, item) =>
                {
                    writer.WriteAttributeString("user_id", item.UserId.ToString());

                    // The amount attribute is written only when a value exists, so a share without
                    // an amount carries just its user_id.
                    if (item.Amount.HasValue)
                    {
                        writer.WriteAttributeString("amount", item.Amount.Value.ToString(CultureInfo.InvariantCulture));
                    }
                });
            }

            return "";
        }

        public static List<T> ConsolidateResponsibility<T>(List<T> list) where T : TransactionResponsibility, new()
        {
            if (list == null)
            {
                return null;
            }

            // Groups keep the order in which each user first appears, and the names come from that
            // user's first row. Null amounts or percentages count as zero, so two rows for one
            // user with amounts 10 and null give Amount 10 and Percentage 0, never null.
            List<T> consolidatedList =
                (from r in list
                 group r by r.UserId into responsibilities
                 select new T
                 {
                     UserId = responsibilities.Key,
                     FirstName = responsibilities.First().FirstName,
                     LastName = responsibilities.First().LastName,
                     Amount = responsibilities.Sum(x => x.Amount.GetValueOrDefault()),
                     Percentage = responsibilities.Sum(x => x.Percentage.GetValueOrDefault())
                 }).ToList();

            return consolidatedList;
        }
    }
}
