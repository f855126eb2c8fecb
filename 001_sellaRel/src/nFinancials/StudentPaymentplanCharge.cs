/*
 * One dated charge of a student payment plan, with its amount, fee text and billing item type
 * taken from the columns named in DALColumn. StudentPaymentPlanChargeList maps every row the
 * school's provider returns for one plan.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StudentPaymentPlanCharge
    {
        [DALColumn("id"), DataMember]
        public int? Id { get; set; }

        [DALColumn("date"), DataMember]
        public System.DateTime Date { get; set; }

        [DALColumn("amount"), DataMember]
        public decimal Amount { get; set; }

        [DataMember, DALColumn("fee")]
        public string Fee { get; set; }

        /// <summary>
        /// The billing_item_type_code column is mapped onto the BillingItemType enum.
        /// </summary>
        [DALColumn("billing_item_type_code"), DataMember]
        public BillingItemType BillingItemType { get; set; }

        public static List<StudentPaymentPlanCharge> StudentPaymentPlanChargeList(int schoolId, int studentPaymentPlanId, int loggedInUserId)
        {
            return 
            cCBO.FillList<StudentPaymentPlanCharge>(
                DbProviderFactory.GetDbProvider(schoolId).StudentPaymentPlanChargeList(loggedInUserId,studentPaymentPlanId)
                );

        }

    }
}
