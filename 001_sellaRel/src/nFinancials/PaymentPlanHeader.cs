/*
 * Manages the headers that payment plans point to through PaymentPlanHeaderId. A header is saved
 * either one record at a time through the base-class hooks, or as a whole list sent as a single
 * XML document. Both save paths turn a database message naming UX_payment_plan_header_description
 * into ERR_PAYMENT_PLAN_HEADER_DESCRIPTION_UNIQUE and rethrow any other failure unchanged. Whether
 * a header is in use is derived from two flags loaded with it.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nFinancials;
using System.Xml.Linq;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class PaymentPlanHeader : TableEntry, IPaymentPlanHeader
    {
        #region Views/Procs
        //dbo.proc_financials_payment_plan_header_list
        //dbo.proc_financials_payment_plan_header_delete
        //dbo.proc_financials_payment_plan_header_detail_list
        //dbo.proc_financials_payment_plan_header_save
        #endregion

        ///////// --> PAYMENT PLAN HEADER
        private string _parentDescription;
        [DataMember]
        [DALColumn("parent_description")]
        public string ParentDescription { get { return _parentDescription; } set { _parentDescription = nTools.StringUtility.ScrubText(value); } }
        //Only used in stored procedures
        [DataMember]
        public bool? DeleteInd { get; set; }
        [DataMember]
        [DALColumn("used_on_contract_form_ind")]
        public bool UsedOnContractForm { get; set; }
        [DataMember]
        [DALColumn("used_on_student_contract_ind")]
        public bool UsedOnStudentContract { get; set; }
        /// <summary>
        /// True when either flag is set, so a header used only on a contract form still counts as
        /// in use.
        /// </summary>
        [DataMember]
        public bool InUse { get { return UsedOnContractForm || UsedOnStudentContract; } private set { } }
        ///////// <-- PAYMENT PLAN HEADER

        public static List<PaymentPlanHeader> PaymentPlanHeaderList(int schoolId)
        {
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            return cnnDB.PaymentPlanHeaderList().FillList<PaymentPlanHeader>();
        }


        public static List<PaymentPlanHeader> PaymentPlanHeaderDetailList(int schoolId)
        {
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            return cnnDB.PaymentPlanHeaderDetailList().FillList<PaymentPlanHeader>();
        }

        /// <summary>
        /// Stores the new id from Save on the header and returns it. UpdateObject always returns 0,
        /// whatever Save returns.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            this.Id = Save(loggedInUserId);
            return this.Id.Value;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            return 0;
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            var cnnDB = DbProviderFactory.GetDbProvider(school_id.Value);
            cnnDB.PaymentPlanHeaderDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Needs school_id to be set; school_id.Value throws InvalidOperationException when it is
        /// null.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int id = 0;
            try
            {
                var cnnDB = DbProviderFactory.GetDbProvider(school_id.Value);
                id = cnnDB.PaymentPlanHeaderSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                if (ex.Message.IndexOf("UX_payment_plan_header_description", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_PAYMENT_PLAN_HEADER_DESCRIPTION_UNIQUE", nBlExceptions.ExceptionCode.BusinessLogic);
                else
                    throw;
            }
            return id;
        }

        /// <summary>
        /// Does nothing for a null or empty list, so no provider call is made. Otherwise every
        /// header, including those with DeleteInd set, goes to the provider in a single call. A
        /// description clash anywhere in the list surfaces as the one business error.
        /// </summary>
        public static void ListSave(int schoolId, int loggedInUserId, List<PaymentPlanHeader> headers)
        {
            if (headers != null && headers.Count > 0)
            {
                try
                {
                    var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
                    cnnDB.PaymentPlanHeaderListSave(loggedInUserId, planHeadersXml(headers));
                }
                catch (Exception ex)
                {
                    if (ex.Message.IndexOf("UX_payment_plan_header_description", StringComparison.OrdinalIgnoreCase) > -1)
                        throw new nBlExceptions.cBLException("ERR_PAYMENT_PLAN_HEADER_DESCRIPTION_UNIQUE", nBlExceptions.ExceptionCode.BusinessLogic);
                    else
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns null for a null list and an empty headers element for an empty list. Each header
        /// becomes one header element. SetAttributeValue leaves out any attribute whose value is
        /// null. For example, a new header with Id null and DeleteInd null gets neither an id nor a
        /// delete attribute, while one with Id 4 gets id="4".
        /// </summary>
        public static string planHeadersXml(List<PaymentPlanHeader> headers)
        {
            string headerXml = null;

            XElement headersXml = new XElement("headers");

            if (headers != null)
            {
                foreach (PaymentPlanHeader header in headers)
                {
                    XElement headerElement = new XElement("header");
                    headerElement.SetAttributeValue("id", header.Id);
                    headerElement.SetAttributeValue("desc", header.Description);
                    headerElement.SetAttributeValue("parent-desc", header.ParentDescription);
                    headerElement.SetAttributeValue("active", header.Active);
                    headerElement.SetAttributeValue("sort", header.SortOrder);
                    headerElement.SetAttributeValue("delete", header.DeleteInd);

                    headersXml.Add(headerElement);
                }
                headerXml = headersXml.ToString();
            }
            return headerXml;
        }
    }
}
