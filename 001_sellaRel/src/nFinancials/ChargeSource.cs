/*
 * Holds one source line behind a charge (fee, amount, responsible party, payment plan link and
 * lateness figures) and loads all sources of one charge for a school. Each property is filled from
 * the result column named in its DALColumn. ChargeSourceList asks DbProviderFactory for the
 * school's provider, casts it to the financials interface and maps the rows into the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using System.Diagnostics.CodeAnalysis;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class ChargeSource
    {
        [DataMember]
        [DALColumn("id")]
        public Int32 Id { get; set; }
        /// <summary>
        /// Has a DALColumn but no DataMember, so it is filled from the database but left out when
        /// the object is serialized as a data contract.
        /// </summary>
        [DALColumn("type")]
        public clEnum.cEnum.BillingItemType BillingItemType { get; set; }
        private string _fee;
        [DALColumn("fee")]
        [DataMember]
        public string Fee { get { return _fee; } set { _fee = StringUtility.ScrubText(value); } }
        [DataMember]
        [DALColumn("amount")]
        public Decimal Amount { get; set; }
        [DataMember]
        [DALColumn("student_payment_plan_id")]
        public Int32? StudentPaymentPlanId { get; set; }
        private string _responsibility;
        [DALColumn("responsibility")]
        [DataMember]
        public string Responsibility { get { return _responsibility; } set { _responsibility = StringUtility.ScrubText(value); } }
        [DataMember]
        [DALColumn("amount_past_due")]
        public Decimal? AmountPastDue { get; set; }
        [DataMember]
        [DALColumn("due_date")]
        public DateTime? DueDate { get; set; }
        [DALColumn("days_late")]
        [DataMember]
        public Int32? DaysLate { get; set; }

        public static List<ChargeSource> ChargeSourceList(int schoolId, int chargeId, int loggedInUserId)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId);
            // The provider takes the logged-in user first and the charge second.
            return cCBO.FillList<ChargeSource>(provider.ChargeSourceList(loggedInUserId, chargeId));
        }
    }
}
