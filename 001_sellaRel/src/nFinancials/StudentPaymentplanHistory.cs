/*
 * One history entry of a student payment plan: its date, payment plan text and notes. PaymentPlan
 * and Notes pass every assigned value through StringUtility.ScrubText, so both hold the scrubbed
 * form. StudentPaymentPlanHistoryList loads every entry for one plan through the school's data
 * provider and maps the rows into this type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StudentPaymentPlanHistory
    {
        /// <summary>
        /// Backing fields, written only through the scrubbing setters below.
        /// </summary>
        private string _payment_plan;
        private string _notes;
        [DALColumn("id"), DataMember]
        public int? Id { get; set; }

        [DataMember, DALColumn("date")]
        public System.DateTime Date { get; set; }

        [DALColumn("payment_plan"), DataMember]
        public string PaymentPlan
        {
            get { return _payment_plan; }
            set { _payment_plan = StringUtility.ScrubText(value); }
        }

        [DALColumn("notes"), DataMember]
        public string Notes
        {
            get { return _notes; }
            set { _notes = StringUtility.ScrubText(value); }
        }

        public static List<StudentPaymentPlanHistory> StudentPaymentPlanHistoryList(int schoolId, int studentPaymentPlanId, int loggedInUserId)
        {
            return
            cCBO.FillList<StudentPaymentPlanHistory>(
                DbProviderFactory.GetDbProvider(schoolId).StudentPaymentPlanHistoryList(loggedInUserId, studentPaymentPlanId)
                );

        }

    }
}
