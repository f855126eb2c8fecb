/*
 * Lists the payment-plan installments that one payer is responsible for, with each installment's
 * plan, amount, what remains unpaid and its status. Get passes the payer's userId and the caller's
 * loggedInUserId to the provider and maps every returned row into this type through cCBO.FillList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class PayerResponsibilityPaymentPlanDetail
    {
        [DataMember, DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember, DALColumn("firstname")]
        public string FirstName { get; set; }

        [DataMember, DALColumn("lastname")]
        public string LastName { get; set; }

        /// <summary>
        /// Read from "status_code"; BuildPaymentPlanStatus in Common turns it into a label.
        /// </summary>
        [DataMember, DALColumn("status_code")]
        public cEnum.PaymentPlanDateStatus StatusCode { get; set; }

        [DataMember, DALColumn("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Separate from Amount; for example, a 500 installment with 200 paid would read 300 here.
        /// </summary>
        [DataMember, DALColumn("amount_remaining")]
        public decimal AmountRemaining { get; set; }

        [DataMember, DALColumn("name")]
        public string PaymentName { get; set; }

        [DataMember, DALColumn("payment_plan")]
        public string PaymentPlan { get; set; }

        [DataMember, DALColumn("student_payment_plan_date_id")]
        public int StudentPaymentPlanDateId { get; set; }

        [DataMember, DALColumn("base_payment_plan_id")]
        public int BasePaymentPlanId { get; set; }

        [DataMember, DALColumn("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// userId selects whose installments are listed, while loggedInUserId identifies the caller
        /// to the provider; the list is returned as filled.
        /// </summary>
        public static List<PayerResponsibilityPaymentPlanDetail> Get(int schoolId, int userId, int loggedInUserId)
        {

            var details = cCBO.FillList<PayerResponsibilityPaymentPlanDetail>(DbProviderFactory.GetDbProvider(schoolId).PayerResponsibilityPaymentPlanDetails(loggedInUserId, userId));

            return details;
        }
    }
}
