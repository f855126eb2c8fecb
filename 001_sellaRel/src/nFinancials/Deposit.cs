/*
 * Models a bank deposit and the received payments that can be grouped into it, loading lists,
 * suggestions and counts from the school's data provider. All reads are static calls that hand the
 * provider result to cCBO.FillList or to a summary object the provider fills in. A deposit is
 * saved through CreateObject, which sends the whole object to DepositSave and keeps the returned
 * key. The selected payments travel to the provider as XML from PaymentsXml, which carries only
 * each payment's id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nFilterableView;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using sellaRel.nFinancials;
using sellaRel.nBlExceptions;
using DDay.iCal;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class Deposit : BaseObj, IDeposit
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember, DALColumn("financial_deposit_id")]
        public int FinancialDepositId { get; set; }

        [DataMember, DALColumn("financial_deposit_number")]
        public int FinancialDepositNumber { get; set; }

        /// <summary>
        /// Public field rather than a property, read by PaymentsXml; it may be null, which yields
        /// no XML content.
        /// </summary>
        [DataMember]
        public List<DepositPayment> Payments;

        #region Additional properties
        public string PaymentsXml
        {
            get
            {
                // A null list gives an empty string, not an empty element; otherwise the callback
                // writes only the Id of each payment as an "id" attribute, so the other payment
                // fields are never sent on save.
                if (Payments != null)
                    return Payments.ToXml("payments", (writer, item) => { writer.WriteAttributeString("id", item.Id.ToString()); });
                else
                    return "";
            }
        }
        #endregion Additional properties

        #region Additional classes
        [DataContract]
        public class DepositSuggestedPaymentSummary : IDepositSuggestedPaymentSummary
        {
            [DataMember, DALColumn("count")]
            public int Count { get; set; }
        }

        [DataContract]
        public class DepositPayment
        {
            [DataMember, DALColumn("id")]
            public int Id { get; set; }

            [DataMember, DALColumn("type_code")]
            public cEnum.TransactionType Type { get; set; }

            [DALColumn("user_id")]
            public int UserId { get; set; }

            private string _user_name;
            [DALColumn("user_name")]
            public string UserName
            {
                get
                {
                    return _user_name;
                }
                set
                {
                    // Every value is passed through ScrubText on assignment, including values set
                    // while loading from the "user_name" column, so the getter always returns the
                    // scrubbed form.
                    _user_name = nTools.StringUtility.ScrubText(value);
                }
            }

            [DALColumn("amount")]
            public decimal Amount { get; set; }

            [DALColumn("date")]
            public DateTime Date { get; set; }

            [DALColumn("pay_type_code")]
            public cEnum.PaymentPayType PaymentPayType { get; set; }

            private string _for;
            [DALColumn("for")]
            public string For
            {
                get
                {
                    return _for;
                }
                set
                {
                    // Scrubbed on assignment the same way as UserName.
                    _for = nTools.StringUtility.ScrubText(value);
                }
            }

        }
        #endregion Additional classes

        public static List<Deposit> DepositList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<Deposit>(DbProviderFactory.GetDbProvider(schoolId).DepositList(loggedInUserId));
        }

        /// <summary>
        /// Returns DepositPayment rows rather than Deposit rows: the candidate payments for a new
        /// deposit as seen by loggedInUserId.
        /// </summary>
        public static List<DepositPayment> DepositSuggestedPaymentList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<DepositPayment>(DbProviderFactory.GetDbProvider(schoolId).DepositSuggestedPaymentList(loggedInUserId));
        }

        /// <summary>
        /// The empty summary is created here and filled in by the provider; if the provider sets
        /// nothing, Count stays at its default of 0 and the object is still returned, never null.
        /// </summary>
        public static DepositSuggestedPaymentSummary DepositSuggestedPaymentSummaryGet(int schoolId, int loggedInUserId)
        {
            DepositSuggestedPaymentSummary summary = new DepositSuggestedPaymentSummary();

            DbProviderFactory.GetDbProvider(schoolId).DepositSuggestedPaymentSummaryGet(loggedInUserId, summary);

            return summary;
        }

        /// <summary>
        /// school_id must be set before saving, because school_id.Value throws when it is null. Id
        /// takes the key returned by DepositSave, and that key is also the method's result.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            Id = DbProviderFactory.GetDbProvider(school_id.Value).DepositSave(loggedInUserId, this);
            return Id.Value;
        }
    }
}
