/*
 * Data object for an immunization requirement that is loaded from the database and saved through
 * the school's provider. MedicalImmunizationRequirementList fills the list from the provider's
 * rows by column name. The create and update overrides share Save, which turns a
 * duplicate-description failure into a validation error. Create keeps the id that Save returns,
 * while update and delete return 0.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nMedical;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalImmunizationRequirement : BaseObj, IMedicalImmunizationRequirement
    {
        #region Members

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

        [DataMember]
        [DALColumn("required")]
        public bool Required { get; set; }

        #endregion

        #region Constructors

        public MedicalImmunizationRequirement()
        { }

        #endregion

        #region Public Methods

        public static List<MedicalImmunizationRequirement> MedicalImmunizationRequirementList(int schoolId)
        {
            return FillList<MedicalImmunizationRequirement>(DbProviderFactory.GetDbProvider(schoolId).MedicalImmunizationRequirementList());
        }

        #endregion

        #region Private Methods

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The id the provider returns from the save becomes this object's Id, so it is set
            // once the create finishes.
            Id = Save(loggedInUserId);
                
            return (int)Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The save result is discarded here because the row already has its Id.
            Save(loggedInUserId);
            
            return 0;
        }

        private int Save(int loggedInUserId)
        {
            int returnVal;

            try
            {
                returnVal = DbProviderFactory.GetDbProvider((int)school_id).MedicalImmunizationRequirementSave(loggedInUserId, (IMedicalImmunizationRequirement)this);
            }
            catch (Exception ex)
            {
                // The unique index on description is found by name in the database error text, and
                // every other failure is rethrown unchanged.
                if (ex.Message.IndexOf("UX_medical_immunization_requirement_description", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // The code string is passed as the exception message, for callers to resolve
                    // as a duplicate-description validation error.
                    throw new nBlExceptions.cBLException("ERR_MEDICAL_IMMUNIZATION_REQUIREMENT_DESCRIPTION_UNIQUE",
                                               nBlExceptions.ExceptionCode.VALIDATION_BLOCKER);
                }

                // some other issue
                throw;
            }

            return returnVal;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            DbProviderFactory.GetDbProvider((int)school_id).MedicalImmunizationRequirementDelete(loggedInUserId, (IMedicalImmunizationRequirement)this);
            return 0;
        }

        #endregion

    }
}
