/*
 * Maps a financial aid type between the school's data provider and callers. DALColumn attributes
 * name the columns each property is filled from, and DataMember marks what is serialized. The
 * static list methods pick the provider by schoolId and turn its result into objects. The create,
 * update and delete overrides work through the provider for the object's own school_id. Saves turn
 * a duplicate-description failure into a business exception and pass every other failure through
 * unchanged.
 */
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nFinancials
{
    [DataContract()]
    public class FinancialAidType : BaseObj, IFinancialAidType
    {
        private string _created_by;

        [DataMember]
		[DALColumn("pk")]
        [DALColumn("financial_aid_id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("active")]
        public bool Active { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Description { get; set; }

		[DataMember]
		[DALColumn("sort_order")]
		public int? SortOrder { get; set; }

        [DataMember]
        [DALColumn("times_used")]
        public int? TimesUsed { get; set; }

        [DataMember]
        [DALColumn("last_used_date")]
        public DateTime? LastUsedOn { get; set; }

        [DALColumn("insert_by")]
        [DataMember]
        public string CreatedBy
        {
            get { return _created_by; }
            // Every assigned value goes through StringUtility.ScrubText, so the stored creator can
            // differ from what the caller set.
            set { _created_by = StringUtility.ScrubText(value); }
        }

        [DALColumn("insert_date")]
        [DataMember]
        public DateTime? CreatedOn { get; set; }

        public static List<FinancialAidType> FinancialAidTypeList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<FinancialAidType>(DbProviderFactory.GetDbProvider(schoolId).FinancialAidTypeList());
        }

        public static List<FinancialAidType> FinancialAidTypeDetailList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<FinancialAidType>(DbProviderFactory.GetDbProvider(schoolId).FinancialAidTypeDetailList());
        }

        /// <summary>
        /// The key returned by Save is stored in Id before it is returned, so the object knows its
        /// own key after a create.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = Save(loggedInUserId);
            return Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The key that Save returns is not used on update, and 0 is always returned.
            Save(loggedInUserId);
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // This uses school_id.Value, as Save does, so a null school_id throws
            // InvalidOperationException before the provider is reached.
            DbProviderFactory.GetDbProvider(school_id.Value).FinancialAidTypeDelete(loggedInUserId, this);
            return 0;
        }

        private int Save(int loggedInUserId)
        {
            try
            {
                return DbProviderFactory.GetDbProvider(school_id.Value).FinancialAidTypeSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // Only a failure whose message contains the unique index name, matched without
                // regard to case, becomes cBLException with the description-unique code. Any other
                // failure is rethrown with a bare throw, which keeps the original stack trace.
                if (ex.Message.IndexOf("UX_si_adm_financial_aid_description", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_FINANCIAL_AID_TYPE_DESCRIPTION_UNIQUE", ExceptionCode.FinancialAidType_description_unique);
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
