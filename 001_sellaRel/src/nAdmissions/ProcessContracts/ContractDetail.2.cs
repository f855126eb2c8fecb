/*
 * Loads the enrollment contracts for an id from the school's admissions provider and turns each
 * contract's stored e-signature XML into a list of ContractSignature objects. ContractDetailGet
 * fetches the rows and calls FillSigXML once for each contract whose eSigXML is non-empty.
 * FillSigXML needs no database access and can also be called on its own with any signature
 * fragment.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using clEnum.cEnum;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using sellaRel.nEnrollmentContract;

using Newtonsoft.Json;

namespace sellaRel.nAdmissions.ProcessContracts
{
    public class ContractDetail : BaseObj
    {
        [DataMember]
        [DALColumn("contract_id")]
        public int Id { get; set; }

        [DataMember]
        [DALColumn("contract_type")]
        public string ContractType { get; set; }

        [DataMember]
        [DALColumn("school_year_label")]
        public string Year { get; set; }

        [DataMember]
        [DALColumn("payment_plan_name")]
        public string PaymentPlanName { get; set; }

        [DataMember]
        [DALColumn("nbr_payment")]
        public int? NbrPayments { get; set; }

        [DataMember]
        [DALColumn("plan_insurance")]
        public int? PlanInsurance { get; set; }

        [DataMember]
        [DALColumn("tuition_selected")]
        public int? TuitionSelected { get; set; }

        [DataMember]
        [DALColumn("apply_for_financial_aid_ind")]
        public bool? FinAidInd { get; set; }

        [DataMember]
        [DALColumn("deposit_amt_due")]
        public double? DepositDue { get; set; }

        [DataMember]
        [DALColumn("deposit_rec_date")]
        public DateTime? DepositPaidDt { get; set; }

        [DataMember]
        [DALColumn("eSig_XML")]
        public string eSigXML { get; set; }


        /// <summary>
        /// Has no DALColumn, so it is filled only by ContractDetailGet. It stays null when eSigXML
        /// is null or empty.
        /// </summary>
        [DataMember]
        public List<ContractSignature> Signatures { get; set; }

        /// <summary>
        /// Contracts without signature XML are returned unchanged. Every signature string that is
        /// present is parsed right away, so one malformed string makes the whole call throw.
        /// </summary>
        public static List<ContractDetail> ContractDetailGet(int schoolId, int loggedInUserId, int id)
        {

            List<ContractDetail> contracts = cCBO.FillList<ContractDetail>(((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ContractDetailGet(id));

            foreach (ContractDetail contract in contracts)
            {
                if (!string.IsNullOrEmpty(contract.eSigXML))
                {
                    contract.Signatures = FillSigXML(contract.eSigXML);

                }

            }
            return contracts;
        }


        /// <summary>
        /// Reads every node in the fragment and builds one signature for each eSig element. For
        /// example, "&lt;eSig signed_text=\"A\" user_name=\"B\"/&gt;" gives SignedText A and
        /// LastName B, and SignedDate keeps its default value.
        /// </summary>
        public static List<ContractSignature> FillSigXML(string eSigXML)
        {
            // The fragment constructor reads the string as element content, so several top-level
            // eSig elements with no wrapping root are accepted. With the resolver set to null,
            // external references are not fetched.
            XmlTextReader reader = new XmlTextReader(eSigXML, XmlNodeType.Element, null);
            reader.XmlResolver = null;
            List<ContractSignature> Signatures = new List<ContractSignature>();

            while (reader.Read())
            {
                // An eSig element with no attributes is skipped. Nested or sibling eSig elements
                // each add their own entry, in document order.
                if (reader.Name == "eSig" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                {
                    ContractSignature sig = new ContractSignature();
                    string val;
                    val = reader.GetAttribute("signed_text");
                    if (val != null) sig.SignedText = val;

                    val = reader.GetAttribute("signed_date");
                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException if the text is not a date.
                    if (val != null) sig.SignedDate = Convert.ToDateTime(val);

                    val = reader.GetAttribute("user_name");
                    if (val != null) sig.LastName = val;

                    Signatures.Add(sig);
                }
            }
            return Signatures;
        }


    }
}
