/*
 * Builds the fee schedule a family sees on a contract: one header row with tuition, the list of
 * contract fees, and the financial aid granted. The three parts come from one provider call as
 * three tables in that fixed order. The totals are computed on read from these lists, so they
 * always reflect their current contents.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

using sellaRel.nAdmissions;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using Newtonsoft.Json;

namespace sellaRel.nEnrollmentContract {
	#region ContractRenderFeeSchedule
	[DataContract]
	[KnownType(typeof(ProspectContractFees))]
	[KnownType(typeof(ProspectFinancialAid))]
	public class ContractRenderFeeSchedule : BaseObj,
			IContractRenderFeeSchedule {
		#region properties
		[DataMember][DALColumn("contract_id")]
		public int ContractId { get; set; }
		[DataMember][DALColumn("user_id")]
		public int UserId { get; set; }
		[DataMember][DALColumn("oa_application_form_id")]
		public int ApplicationFormId { get; set; }
		[DataMember][DALColumn("school_year_label")]
		public string SchoolYearLabel { get; set; }
		[DataMember][DALColumn("tuition")]
		public decimal? Tuition { get; set; }
		[DataMember][DALColumn("tuition_desc")]
		public string TuitionFeeName { get; set; }
		/// <summary>
		/// Json.NET writes type names for the items in these lists, and KnownType lets the data
		/// contract serializer accept the same types.
		/// </summary>
		[JsonProperty(TypeNameHandling=TypeNameHandling.Objects)]
		[DataMember][DALSubInfo(typeof(ProspectContractFees))]
		public List<ProspectContractFees> ContractFees { get; set; }
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		[DataMember][DALSubInfo(typeof(ProspectFinancialAid))]
		public List<ProspectFinancialAid> FinancialAid { get; set; }
		[DataMember]
		public decimal? TotalExpenses {
			get {
				// Sum skips null fee amounts, so tuition 10000 with fees of 500 and null gives
				// 10500. ContractFees must be loaded before this is read.
				return this.Tuition.GetValueOrDefault(0.0M)
					+ this.ContractFees.Sum(
						fee => fee.Amount);
			}
		}
		[DataMember]
		public decimal? TotalCredits {
			get {
				return this.FinancialAid.Sum(
						aid => aid.AmountGranted);
			}
		}
		[DataMember]
		public decimal? TotalDue {
			get {
				decimal totalDue = (this.TotalExpenses ?? 0.0M)
					- (this.TotalCredits ?? 0.0M);
				// Floored at zero so that aid above expenses never shows a negative balance;
				// expenses of 10500 with credits of 12000 give 0.
				if (totalDue < 0.0M)
					totalDue = 0.0M;
				return totalDue;
			}
		}
		#endregion

		#region static methods
		public static ContractRenderFeeSchedule ContractRenderFeeScheduleGet(
				int schoolId,
				int loggedInUserId,
				int? applicationFormId,
				int? userId,
				int? keyId = null) {

			ContractRenderFeeSchedule feeSchedule = null;
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var ds = ((IDbDataProviderForEnrollmentContract)conn)
				.ContractRenderFeeSchedule(
				applicationFormId,
				userId,
				keyId);
			// Table 0 is the header, table 1 the fees and table 2 the aid. The lists are assigned
			// after the header row is mapped.
			feeSchedule = cCBO.FillType<ContractRenderFeeSchedule>(
				ds.Tables[0].CreateDataReader());
			feeSchedule.ContractFees = cCBO.FillList<ProspectContractFees>(
				ds.Tables[1].CreateDataReader());
			feeSchedule.FinancialAid = cCBO.FillList<ProspectFinancialAid>(
				ds.Tables[2].CreateDataReader());
			return feeSchedule;
		}

		public static void ContractFeeScheduleUpdate(
				int schoolId,
				int loggedInUserId,
				int id,
				int userId,
				ProspectContractFees data) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);

			((IDbDataProviderForEnrollmentContract)conn)
				.ContractRenderFeeScheduleUpdate(id, userId, data);
		}
		#endregion
	}
	#endregion
}
