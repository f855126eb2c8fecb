/*
 * Keeps one school's lookup list of medical history categories. The static list method loads every
 * row for a school. The create, update and delete overrides, reached through BaseObj, pass the
 * object to that school's medical data provider. Create and update share one Save call: create
 * keeps the returned key as Id, while update discards it. A repeated description is recognised by
 * its unique index name in the database error and turned into a friendly business error, and every
 * other failure is rethrown unchanged.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalHistoryCategory : BaseObj, IMedicalHistoryCategory
    {
        // Column name is set to 'id'; auto-generation should generate this value
        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("active")]
        public bool Active { get; set; }

        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("in_use")]
        public bool InUse { get; set; }

        /// <summary>
        /// Chooses the provider from schoolId alone and passes no user id, then maps each returned
        /// row by its DALColumn names.
        /// </summary>
        public static List<MedicalHistoryCategory> MedicalHistoryCategoryList(int schoolId)
        {
            return cCBO.FillList<MedicalHistoryCategory>(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).MedicalHistoryCategoryList());
        }

        protected override int CreateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            this.Id = Save(loggedInUserId);
            return this.Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            this.Save(loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Shared by create and update. school_id must already be set, because .Value throws when
        /// it is null.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            try
            {
                return ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                    .MedicalHistoryCategorySave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // Looks for the index name anywhere in the message, ignoring case. For example,
                // saving a second category with an existing description breaks that index and
                // reaches the caller as ERR_MEDICAL_HISTORY_CATEGORY_DESCRIPTION_UNIQUE.
                if (ex.Message.IndexOf("UX_medical_history_category_description", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_MEDICAL_HISTORY_CATEGORY_DESCRIPTION_UNIQUE", nBlExceptions.ExceptionCode.FriendlyMessage);

                // A bare throw keeps the original exception and stack trace for every other error.
                throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .MedicalHistoryCategoryDelete(loggedInUserId, this);
            return 0;
        }

        // Members that only MedicalHistoryCategory.2.cs had (that copy stays out of the build).
		public static List<MedicalHistoryCategory> MedicalHistoryCategoryList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalHistoryCategory.MedicalHistoryCategoryList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalHistoryCategory>(data.MedicalHistoryCategoryList());
		}
    }
}
