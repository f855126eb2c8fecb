/*
 * Holds one financial-aid decision type, maps its properties to result columns through DALColumn
 * attributes, and reads and writes these records through the school's admissions data provider.
 * FinAidDecisionTypeGet resolves the provider for the given school, casts it to
 * IDbDataProviderForAdmissions and turns the returned rows into a list. The CreateObject and
 * UpdateObject overrides of BaseObj both call NotLoadedFromDb and then Save, which picks the
 * provider from the inherited school_id. Description and DecisionTypeName pass every assigned
 * value through StringUtility.ScrubText before storing it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json;

using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nTools;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class FinAidDecisionType : BaseObj, nBusObjInterfaces.IFinAidDecisionType
    {
        #region Fields
        private string _description;
        private string _decisionTypeName;
        #endregion

        #region Properties
        [DALColumn("pk")]
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Description
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Listed under two column names; DecisionTypeName below is mapped the same way.
        /// </summary>
        [DALColumn("si_adm_finaid_decision_type_id")]
        [DALColumn("type_id")]
        [DataMember]
        public cEnum.FinancialAidDecision DecisionTypeId { get; set; }

        [DALColumn("description")]
        [DALColumn("type_short_description")]
        [DataMember]
        public string DecisionTypeName
        {
            get { return _decisionTypeName; }
            set { _decisionTypeName = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }
        #endregion

        #region Public Methods
        public static List<FinAidDecisionType> FinAidDecisionTypeGet(int schoolId, int loggedInUserId, int? id)
        {
            var dbFinAidDecisionType = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            return dbFinAidDecisionType.FinAidDecisionTypeGet(id).FillList<FinAidDecisionType>();
        }
        #endregion

        #region Overrides
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The int that Save returns is stored as Id and is also what this method returns, so
            // Id.Value is read from a value just set.
            this.Id = Save(loggedInUserId);
            return this.Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            // Returns 0 whatever Save returned; the value from Save is discarded on update.
            return 0;
        }
        #endregion

        #region Private Methods
        private int Save(int loggedInUserId)
        {
            // school_id must hold a value before saving, since reading .Value on an empty nullable
            // throws InvalidOperationException.
            var dbFinAidDecisionType = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value);
            return dbFinAidDecisionType.FinAidDecisionTypeSave(this, loggedInUserId);
        }
        #endregion
    }
}
