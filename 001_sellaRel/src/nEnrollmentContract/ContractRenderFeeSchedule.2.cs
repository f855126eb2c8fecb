/*
 * Loads and updates the fee schedule shown when an enrollment contract is rendered. A static
 * getter asks the school's database provider for one result set and maps its three tables, in
 * order, onto the tuition header, the fee lines and the financial aid lines. The totals are
 * computed on each read from those lists, so the lists must be filled before any total is read. A
 * separate static method logs the action and then saves one fee line through the same provider.
 */
namespace sellaRel.nEnrollmentContract
{
    using sellaRel.nAdmissions;
    using quateBex;
    using quateBex.nBusObjInterfaces.nEnrollmentContract;
    using quateBex.nDalInterfaces;
    using clEnum;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// These KnownType entries let the data-contract serializer recognize the fee and aid item
    /// types inside the serialized lists.
    /// </summary>
    [KnownType(typeof(ProspectContractFees)),
     KnownType(typeof(ProspectFinancialAid))]
    public class ContractRenderFeeSchedule : BaseObj, IContractRenderFeeSchedule
    {
        private int _contractId;
        private int _userId;
        private int _applicationFormId;
        private string _schoolYearLabel;
        private double? _tuition;
        private string _tuitionFeeName;
        private List<ProspectContractFees> _contractFees;
        private List<ProspectFinancialAid> _financialAid;

        [DataMember,
         DALColumn("contract_id")]
        public int ContractId {
            get { return _contractId; }
            set { _contractId = value; }
        }

        [DataMember,
         DALColumn("user_id")]
        public int UserId {
            get { return _userId; }
            set { _userId = value; }
        }

        [DataMember,
         DALColumn("oa_application_form_id")]
        public int ApplicationFormId {
            get { return _applicationFormId; }
            set { _applicationFormId = value; }
        }

        [DataMember,
         DALColumn("school_year_label")]
        public string SchoolYearLabel {
            get { return _schoolYearLabel; }
            set { _schoolYearLabel = value; }
        }

        [DataMember,
         DALColumn("tuition")]
        public double? Tuition {
            get { return _tuition; }
            set { _tuition = value; }
        }

        [DataMember,
         DALColumn("tuition_desc")]
        public string TuitionFeeName {
            get { return _tuitionFeeName; }
            set { _tuitionFeeName = value; }
        }

        /// <summary>
        /// With TypeNameHandling.Auto, Json.NET writes a type name only for items whose runtime
        /// type differs from the declared item type.
        /// </summary>
        [DataMember,
         DALSubInfo(typeof(ProspectContractFees)),
         JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public List<ProspectContractFees> ContractFees {
            get { return _contractFees; }
            set { _contractFees = value; }
        }

        [DataMember,
         DALSubInfo(typeof(ProspectFinancialAid)),
         JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public List<ProspectFinancialAid> FinancialAid {
            get { return _financialAid; }
            set { _financialAid = value; }
        }

        [DataMember]
        public double? TotalExpenses {
            // A missing tuition counts as zero, so the total comes from the fee lines alone. For
            // example, tuition 1000 with fees of 200 and 50 gives 1250.
            get { 
                return _tuition.GetValueOrDefault() + ContractFees.Sum(fee => fee.Amount); 
            }
        }

        [DataMember]
        public double? TotalCredits {
            get {
                // This is the sum of the granted amounts over every financial aid line.
                return FinancialAid.Sum(aid => aid.AmountGranted);
            }
        }

        [DataMember]
        public double? TotalDue {
            // A missing total counts as zero here. For example, expenses of 1250 and credits of
            // 300 give 950 due; credits larger than expenses give a negative amount.
            get {
                return TotalExpenses.GetValueOrDefault() - TotalCredits.GetValueOrDefault();
            }
        }
        public static ContractRenderFeeSchedule ContractRenderFeeScheduleGet(int schoolId, int loggedInUserId, int? applicationFormId, int? userId, int? keyId = null)
        {
            var dp = DbProviderFactory.GetDbProvider(schoolId);

            // The returned data set is read by position: table 0 is the single header row, table 1
            // holds the fee lines and table 2 holds the aid lines.
            var data = dp.ContractRenderFeeSchedule(applicationFormId, userId, keyId);

            var contractRender = cCBO.FillType<ContractRenderFeeSchedule>(data.Tables[0].CreateDataReader());
            contractRender.ContractFees = cCBO.FillList<ProspectContractFees>(data.Tables[1].CreateDataReader());
            contractRender.FinancialAid = cCBO.FillList<ProspectFinancialAid>(data.Tables[2].CreateDataReader());

            return contractRender;
        }

        public static void ContractFeeScheduleUpdate(int schoolId, int loggedInUserId, int id, int userId, ProspectContractFees data)
        {
            // The action is logged under the name "ContractRenderFeeSchedule.UpdateObject" before
            // the fee line is written.
            cLogger.LogBLAction(schoolId,
                loggedInUserId,
                "ContractRenderFeeSchedule.UpdateObject",
                cEnum.ActionType.Crud_Operation);
            DbProviderFactory.GetDbProvider(schoolId).ContractRenderFeeScheduleUpdate(id, userId, data);
        }
    }
}
