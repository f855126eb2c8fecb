/*
 * Represents a payment plan, either in the school-wide list or attached to an application form or
 * a rendered contract. Static methods load plans through the enrollment-contract data provider.
 * Edited lists are sent back as one plans XML string built by GeneratePlansXml. The same XML feeds
 * both the school-wide save and the per-form save. Deletes and the choice of plan for one contract
 * go through direct provider calls with plain parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.nConstant;
using System.Globalization;
using System.Runtime.Serialization;

namespace sellaRel.nEnrollmentContract
{
    public class ContractPaymentPlan : BaseObj, IContractPaymentPlan
    {
        #region "Properties"

        private int? m_PaymentPlanId = null;
        [DataMember, DALColumn("payment_plan_id"), DALColumn("em_payment_plan_id")]
        public int? PaymentPlanId
        {
            get { return m_PaymentPlanId; }
            set { m_PaymentPlanId = value; }
        }

        private string m_Name;
        [DataMember, DALColumn("name"), DALColumn("payment_plan_name")]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private int m_NbrPayments;
        [DataMember, DALColumn("nbr_payments")]
        public int NbrPayments
        {
            get { return m_NbrPayments; }
            set { m_NbrPayments = value; }
        }

        private bool m_Active;
        [DataMember, DALColumn("active_ind")]
        public bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        /// <summary>
        /// Kept as a nullable int, not a bool. It is written as tuition_ins_ind only when it has a
        /// value.
        /// </summary>
        private int? m_TuitionInsInd;
        [DataMember, DALColumn("tuition_insurance_ind")]
        public int? TuitionInsInd
        {
            get { return m_TuitionInsInd; }
            set { m_TuitionInsInd = value; }
        }

        /// <summary>
        /// Adds "s" only above one: 1 gives "1 payment", 3 gives "3 payments", and 0 gives "0
        /// payment".
        /// </summary>
        [DataMember]
        public string DisplayTerms
        {
            get
            {
                return NbrPayments.ToString() + " payment" + (NbrPayments > 1 ? "s" : "");
            }
        }

        private string m_TuitionInsText;
        [DataMember, DALColumn("tuition_ins_text")]
        public string TuitionInsText
        {
            get { return m_TuitionInsText; }
            set { m_TuitionInsText = value; }
        }

        private bool m_InUse;
        [DataMember, DALColumn("used_ind")]
        public bool InUse
        {
            get { return m_InUse; }
            set { m_InUse = value; }
        }

        private int m_ApplicationFormId;
        [DataMember, DALColumn("oa_application_form_id")]
        public int ApplicationFormId
        {
            get { return m_ApplicationFormId; }
            set { m_ApplicationFormId = value; }
        }

        private bool m_InUseOnForm;
        [DataMember, DALColumn("used_on_form_ind")]
        public bool InUseOnForm
        {
            get { return m_InUseOnForm; }
            set { m_InUseOnForm = value; }
        }

        private DateTime? m_ExpireDate = null;
        [DataMember, DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return m_ExpireDate; }
            set { m_ExpireDate = value; }
        }

        /// <summary>
        /// Read from selected_ind but not included in the plan XML; the plan chosen for a contract
        /// is saved through ContractRenderPaymentPlanUpdate.
        /// </summary>
        private bool m_Selected = false;
        [DataMember, DALColumn("selected_ind")]
        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; }
        }

        /// <summary>
        /// Has no column or DataMember, so it is never loaded or serialized. Callers set it, and it
        /// only leaves as delete_ind in the plan XML.
        /// </summary>
        private bool m_DeleteInd = false;
        public bool DeleteInd
        {
            get { return m_DeleteInd; }
            set { m_DeleteInd = value; }
        }

        /// <summary>
        /// Not part of the plan XML; the value reaches the database only as the separate argument
        /// of ContractRenderPaymentPlanUpdate.
        /// </summary>
        private bool? m_ContractTuitionInsInd = null;
        [DataMember, DALColumn("contract_tuition_insurance_ind")]
        public bool? ContractTuitionInsInd
        {
            get { return m_ContractTuitionInsInd; }
            set { m_ContractTuitionInsInd = value; }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Loads the school's plans with no form filter.
        /// </summary>
        public static List<ContractPaymentPlan> PaymentPlanGet(int schoolId, int loggedInUserId)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractPaymentPlan> planList = cCBO.FillList<ContractPaymentPlan>(dbProvider.PaymentPlanGet());
            return planList;
        }

        /// <summary>
        /// Loads plans for the given id; includeEligible is passed to the query unchanged, null
        /// included.
        /// </summary>
        public static List<ContractPaymentPlan> ContractPaymentPlanGet(int schoolId, int loggedInUserId, int id, bool? includeEligible)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractPaymentPlan> planList = cCBO.FillList<ContractPaymentPlan>(dbProvider.ContractPaymentPlanGet(id, includeEligible));
            return planList;
        }

        /// <summary>
        /// Loads the plans for rendering a contract on the form, keyed by keyId as given.
        /// </summary>
        public static List<ContractPaymentPlan> ContractRenderPaymentPlanGet(int schoolId, int applicationFormId, int keyId)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractPaymentPlan> planList = cCBO.FillList<ContractPaymentPlan>(dbProvider.ContractRenderPaymentPlanGet(applicationFormId, keyId));
            return planList;
        }

        /// <summary>
        /// An empty list returns before logging. Otherwise all plans go to the school-wide save as
        /// one XML string, together with the user id.
        /// </summary>
        public static void PaymentPlanUpdate(int schoolId, int loggedInUserId, List<ContractPaymentPlan> plans)
        {
            if (plans.Count == 0)
                return;
            cLogger.LogBLAction(schoolId, loggedInUserId, "ContractPaymentPlan.PaymentPlanUpdate", cEnum.ActionType.Modify);
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            dbProvider.PaymentPlanSave(GeneratePlansXml(plans), loggedInUserId);
        }

        /// <summary>
        /// Same XML as PaymentPlanUpdate, but saved against one application form.
        /// </summary>
        public static void ContractPaymentPlanUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<ContractPaymentPlan> plans)
        {
            if (plans.Count == 0)
                return;
            cLogger.LogBLAction(schoolId, loggedInUserId, "ContractPaymentPlan.ContractPaymentPlanUpdate", cEnum.ActionType.Modify);
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            dbProvider.ContractPaymentPlanSave(applicationFormId, GeneratePlansXml(plans), loggedInUserId);
        }

        public static void ContractPaymentPlanDelete(int schoolId, int loggedInUserId, int applicationFormId, int paymentPlanId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ContractPaymentPlan.ContractPaymentPlanDelete", cEnum.ActionType.Modify);
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            dbProvider.ContractPaymentPlanDelete(applicationFormId, paymentPlanId);
        }

        /// <summary>
        /// Records the chosen plan and the tuition insurance choice for one contract; a null
        /// contractTuitionInsInd is passed through as null.
        /// </summary>
        public static void ContractRenderPaymentPlanUpdate(int schoolId, int loggedInUserId, int applicationFormId, int contractId, int paymentPlanId, bool? contractTuitionInsInd)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ContractPaymentPlan.ContractRenderPaymentPlanUpdate", cEnum.ActionType.Modify);
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            dbProvider.ContractRenderPaymentPlanSave(applicationFormId, contractId, paymentPlanId, contractTuitionInsInd, loggedInUserId);
        }

        /// <summary>
        /// Builds a plans element with one plan element per item. The booleans active_ind,
        /// used_on_form_ind and delete_ind are written as 0 or 1.
        /// </summary>
        private static string GeneratePlansXml(List<ContractPaymentPlan> plans)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.CheckCharacters = true;
            xmlSettings.CloseOutput = true;
            xmlSettings.OmitXmlDeclaration = true;
            XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("plans");
            foreach (ContractPaymentPlan cp in plans)
            {
                xmlWriter.WriteStartElement("plan");
                // A plan without an id is written without the id attribute. For example, a new
                // active plan "Monthly" with 10 payments carries name, nbr_payments="10",
                // active_ind="1", used_on_form_ind="0" and delete_ind="0".
                if (cp.PaymentPlanId.HasValue)
                {
                    xmlWriter.WriteAttributeString("id", cp.PaymentPlanId.Value.ToString(CultureInfo.InvariantCulture));
                }
                xmlWriter.WriteAttributeString("name", cp.Name);
                xmlWriter.WriteAttributeString("nbr_payments", cp.NbrPayments.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("active_ind", Convert.ToInt32(cp.Active).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("used_on_form_ind", Convert.ToInt32(cp.InUseOnForm).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("delete_ind", Convert.ToInt32(cp.DeleteInd).ToString(CultureInfo.InvariantCulture));
                if (cp.TuitionInsInd.HasValue)
                {
                    xmlWriter.WriteAttributeString("tuition_ins_ind", cp.TuitionInsInd.Value.ToString(CultureInfo.InvariantCulture));
                }
                if (cp.ExpireDate.HasValue)
                {
                    // With invariant culture the date is written in the pattern MM/dd/yyyy
                    // HH:mm:ss, whatever the thread culture.
                    xmlWriter.WriteAttributeString("expire_date", cp.ExpireDate.Value.ToString(CultureInfo.InvariantCulture));
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            string sortOrderXml = sb.ToString();

            return sortOrderXml;
        }

        #endregion
    }
}
