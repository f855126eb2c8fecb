/*
 * Adds a responsibility type to transactions and derives responsibility from statement recipients.
 */
using clEnum.cEnum;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nFinancials
{
    [DataContract]
    public abstract class TransactionWithResponsibilityTypeBase : TransactionBase
    {
        [DataMember]
        public virtual TransactionResponsibilityType ResponsibilityType { get; set; }

        /// <summary>
        /// An empty list changes nothing, and Amount must already be set. A household recipient
        /// takes priority: the first one gets the whole Amount. Otherwise, if any recipient is
        /// marked multiple, every recipient gets its multiplier as a percentage, so 0.25 becomes
        /// 25, and DistributePercentages splits Amount by those percentages. A recipient without a
        /// multiplier counts as 0. Only when neither case applies is a plain recipient list kept,
        /// with the Payer type.
        /// </summary>
        internal void CalculateResponsibilityForStatementRecipients(List<StatementRecipient> recipients)
        {
            if (recipients.Count > 0)
            {
                var householdRecipient = recipients.FirstOrDefault(r => r.ResponsibilityType == StatementResponsibilityType.Household);
                if (householdRecipient != null)
                {
                    Responsibility = new List<TransactionResponsibility>() { new TransactionResponsibility()
                    {
                        UserId = householdRecipient.RecipientId,
                        Amount = Amount
                    } };
                    ResponsibilityType = TransactionResponsibilityType.Resonsibility;
                }
                else if (recipients.Any(r => r.ResponsibilityType == StatementResponsibilityType.Multiple))
                {
                    Responsibility = recipients.Select(r => new TransactionResponsibility()
                    {
                        UserId = r.RecipientId, 
                        Percentage = r.Multiplier.GetValueOrDefault() * 100
                    }).ToList();

                    MoneyDistributer.DistributePercentages(this.Amount, Responsibility);
                    ResponsibilityType = TransactionResponsibilityType.Resonsibility;
                }
                else
                {
                    Responsibility = recipients.Select(r => new TransactionResponsibility()
                    {
                        UserId = r.RecipientId
                    }).ToList();
                    ResponsibilityType = TransactionResponsibilityType.Payer;
                }
            }
        }
    }
}
