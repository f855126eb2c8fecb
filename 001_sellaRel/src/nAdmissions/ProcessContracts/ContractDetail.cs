/*
 * Loads the contract rows for one id through the data provider and maps them onto ContractDetail
 * objects by their DALColumn names. It then expands each row's stored e-signature XML into a list
 * of ContractSignature entries. ContractDetailGet drives the flow and calls FillSigXML only for
 * rows whose eSigXML is non-empty, so the other rows keep Signatures unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using quateBex;
using Newtonsoft.Json;
using sellaRel.nEnrollmentContract;
using quateBex.nDalInterfaces;
using System.Web.UI;

using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions.ProcessContracts
{
    [DataContract]
    public class ContractDetail : BaseObj
    {
        [DALColumn("contract_id")]
        [DataMember]
        public int Id { get; set; }
        [DALColumn("contract_type")]
        [DataMember]
        public String ContractType { get; set; }
        [DALColumn("school_year_label")]
        [DataMember]
        public String Year { get; set; }
        [DALColumn("payment_plan_name")]
        [DataMember]
        public String PaymentPlanName { get; set; }
        [DALColumn("nbr_payment")]
        [DataMember]
        public int? NbrPayments { get; set; }
        [DALColumn("plan_insurance")]
        [DataMember]
        public int? PlanInsurance { get; set; }
        [DALColumn("tuition_selected")]
        [DataMember]
        public int? TuitionSelected { get; set; }
        [DALColumn("apply_for_financial_aid_ind")]
        [DataMember]
        public bool? FinAidInd { get; set; }
        [DALColumn("deposit_amt_due")]
        [DataMember]
        public double? DepositDue { get; set; }
        [DALColumn("deposit_rec_date")]
        [DataMember]
        public DateTime? DepositPaidDt { get; set; }
        [DALColumn("eSig_XML")]
        [DataMember]
        public String eSigXML { get; set; }
        /// <summary>
        /// Has no DALColumn; it is filled from eSigXML after loading rather than from a column.
        /// </summary>
        [DataMember]
        public List<ContractSignature> Signatures { get; set; }

        /// <summary>
        /// Get contract details for a prospect
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static List<ContractDetail> ContractDetailGet(int schoolId, int loggedInUserId, int id)
        {

            List<ContractDetail> contractDetail = cCBO.FillList<ContractDetail>(DbProviderFactory.GetDbProvider(schoolId).ContractDetailGet(id));
            foreach (ContractDetail c in contractDetail)
            {
                if (!String.IsNullOrEmpty(c.eSigXML))
                {
                    c.Signatures = FillSigXML(c.eSigXML);
                }
            }

            return contractDetail;
        }

        /// <summary>
        /// Get signatures from Xml field.
        /// </summary>
        /// <param name="eSigXML"></param>
        /// <returns></returns>
        public static List<ContractSignature> FillSigXML(String eSigXML)
        {
            // The reader is opened in fragment mode with Element context, so the text may hold
            // several top-level <eSig> elements without a single root. Malformed text makes Read
            // throw XmlException.
            using (XmlTextReader r = new XmlTextReader(eSigXML, XmlNodeType.Element, null))
            {
                // A null resolver stops the reader from fetching external resources the XML refers
                // to.
                r.XmlResolver = null;
                List<ContractSignature> signatures = new List<ContractSignature>();
                while (r.Read())
                {
                    if (r.Name == "eSig")
                    {
                        // End tags named eSig are skipped by the NodeType check, and an eSig
                        // without attributes adds nothing. For example, <eSig signed_text="A"
                        // user_name="B"/> yields one signature with SignedText A, LastName B and
                        // an unset SignedDate.
                        if (r.NodeType == XmlNodeType.Element && r.AttributeCount > 0)
                        {
                            ContractSignature cs = new ContractSignature();
                            string xmlVal = r.GetAttribute("signed_text");
                            if (xmlVal != null)
                                cs.SignedText = xmlVal;
                            xmlVal = r.GetAttribute("signed_date");
                            if (xmlVal != null)
                                cs.SignedDate = Convert.ToDateTime(xmlVal);
                            xmlVal = r.GetAttribute("user_name");
                            if (xmlVal != null)
                                cs.LastName = xmlVal;
                            signatures.Add(cs);
                        }
                    }
                }
                return signatures;
            }
        }
    }
}
