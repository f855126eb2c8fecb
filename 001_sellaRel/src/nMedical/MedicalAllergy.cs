/*
 * Keeps one school's lookup list of allergies. The static list reads every allergy row for a
 * school. The overrides that BaseObj calls for create, update and delete hand the object to the
 * school's medical provider. Create and update go through one Save that returns the key, which
 * only create keeps as Id. A duplicate description is detected by the unique index name in the
 * error message and shown to the user as a friendly error, and other failures are rethrown.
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
    public class MedicalAllergy : BaseObj, IMedicalAllergy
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
        /// Uses schoolId both to choose the provider and as the only scope of the list. No user id
        /// is passed.
        /// </summary>
        public static List<MedicalAllergy> MedicalAllergyList(int schoolId)
        {
            return cCBO.FillList<MedicalAllergy>(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).MedicalAllergyList());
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
        /// The single save path for new and changed allergies. school_id must be set first or
        /// .Value throws.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            try
            {
                return ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                    .MedicalAllergySave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // For example, adding an allergy whose description already exists breaks
                // UX_medical_allergy_description. The message match ignores case and yields
                // ERR_MEDICAL_ALLERGY_DESCRIPTION_UNIQUE.
                if (ex.Message.IndexOf("UX_medical_allergy_description", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_MEDICAL_ALLERGY_DESCRIPTION_UNIQUE", nBlExceptions.ExceptionCode.FriendlyMessage);

                // Errors that do not name that index propagate unchanged.
                throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .MedicalAllergyDelete(loggedInUserId, this);
            return 0;
        }

        // Members that only MedicalAllergy.2.cs had (that copy stays out of the build).
		public static List<MedicalAllergy> MedicalAllergyList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalAllergy.MedicalAllergyList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalAllergy>(data.MedicalAllergyList());
		}
    }

}
