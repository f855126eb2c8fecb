/*
 * Reads a school's payment plans. For one contract, identified by application form and key, it
 * reads the plans offered and saves the family's chosen plan together with its tuition insurance
 * choice. All three calls go straight to the enrollment-contract data provider and map rows onto
 * ContractPaymentPlan objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using clEnum;
using System.Globalization;

namespace sellaRel.nEnrollmentContract {
	#region ContractPaymentPlan
	[DataContract]
	public class ContractPaymentPlan : BaseObj, IContractPaymentPlan {
		#region properties
		[DataMember][DALColumn("payment_plan_id")]
		public int? PaymentPlanId { get; set; }
		/// <summary>
		/// Mapped to both the name and the payment_plan_name columns.
		/// </summary>
		[DataMember][DALColumn("name")][DALColumn("payment_plan_name")]
		public string Name { get; set; }
		[DataMember][DALColumn("school_year_label")]
		public string SchoolYearLabel { get; set; }
		[DataMember][DALColumn("nbr_payments")]
		public int NbrPayments { get; set; }
		[DataMember][DALColumn("active_ind")]
		public bool Active { get; set; }
		[DataMember][DALColumn("tuition_insurance_ind")]
		public int? TuitionInsInd { get; set; }
		[DataMember][DALColumn("tuition_ins_text")]
		public string TuitionInsText { get; set; }
		[DataMember][DALColumn("used_ind")]
		public bool InUse { get; set; }
		[DataMember][DALColumn("oa_application_form_id")]
		public int ApplicationFormId { get; set; }
		[DataMember][DALColumn("used_on_form_ind")]
		public bool InUseOnForm { get; set; }
		[DataMember][DALColumn("expire_date")]
		public DateTime? ExpireDate { get; set; }
		[DataMember][DALColumn("selected_ind")]
		public bool Selected { get; set; }
		/// <summary>
		/// DeleteInd and DisplayTerms have no column mapping and are not filled from the database.
		/// </summary>
		[DataMember]
		public bool DeleteInd { get; set; }
		[DataMember]
		public string DisplayTerms {
			// Pluralizes only above one, so 1 gives "1 payment" and 3 gives "3 payments".
			get {
				return this.NbrPayments.ToString() + " payment"
					+ (this.NbrPayments > 1 ? "s" : "");
			}
		}
		[DataMember][DALColumn("contract_tuition_insurance_ind")]
		public bool? ContractTuitionInsInd { get; set; }
		#endregion

		#region static methods
		/// <summary>
		/// paymentPlanId is passed through as is, null included; loggedInUserId is not used.
		/// </summary>
		public static List<ContractPaymentPlan> PaymentPlanGet(
				int schoolId,
				int loggedInUserId,
				int? paymentPlanId) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var obj = ((IDbDataProviderForEnrollmentContract)conn)
				.PaymentPlanGet(paymentPlanId);
			return cCBO.FillList<ContractPaymentPlan>(obj);
		}

		public static List<ContractPaymentPlan> ContractRenderPaymentPlanGet(
				int schoolId,
				int applicationFormId,
				int keyId) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var obj = ((IDbDataProviderForEnrollmentContract)conn)
				.ContractRenderPaymentPlanGet(
				applicationFormId,
				keyId);
			return cCBO.FillList<ContractPaymentPlan>(obj);
		}

		/// <summary>
		/// Saves the chosen plan and insurance flag for the form and key. loggedInUserId goes to
		/// the provider as the last argument, and a null contractTuitionInsInd is passed through
		/// unchanged.
		/// </summary>
		public static void ContractRenderPaymentPlanUpdate(
				int schoolId,
				int loggedInUserId,
				int applicationFormId,
				int keyId,
				int paymentPlanId,
				bool? contractTuitionInsInd) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			((IDbDataProviderForEnrollmentContract)conn)
				.ContractRenderPaymentPlanSave(applicationFormId,
					keyId,
					paymentPlanId,
					contractTuitionInsInd,
					loggedInUserId);
		}
		#endregion

	    // Members that only ContractPaymentPlan.2.cs had (that copy stays out of the build).
        public static List<ContractPaymentPlan> PaymentPlanGet(int schoolId, int loggedInUserId)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractPaymentPlan> planList = cCBO.FillList<ContractPaymentPlan>(dbProvider.PaymentPlanGet());
            return planList;
        }
        public static List<ContractPaymentPlan> ContractPaymentPlanGet(int schoolId, int loggedInUserId, int id, bool? includeEligible)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractPaymentPlan> planList = cCBO.FillList<ContractPaymentPlan>(dbProvider.ContractPaymentPlanGet(id, includeEligible));
            return planList;
        }
        public static void PaymentPlanUpdate(int schoolId, int loggedInUserId, List<ContractPaymentPlan> plans)
        {
            if (plans.Count == 0)
                return;
            cLogger.LogBLAction(schoolId, loggedInUserId, "ContractPaymentPlan.PaymentPlanUpdate", cEnum.ActionType.Modify);
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            dbProvider.PaymentPlanSave(GeneratePlansXml(plans), loggedInUserId);
        }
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
	}
	#endregion
}
