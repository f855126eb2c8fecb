/*
 * Holds one school-wide on/off flag for immunization requirement tracking. Get reads the flag for
 * the school through the provider. An update sends the current Enabled value to the provider's
 * toggle call and returns 0.
 */
using quateBex.nBusObjInterfaces.nMedical;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
    [DataContract]
    public class StudentMedicalImmunizationRequirementTracking : BaseObj, IStudentMedicalImmunizationRequirementTracking
    {
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// The returned object already has school_id set, so UpdateObject can use it without
        /// further setup.
        /// </summary>
        public static StudentMedicalImmunizationRequirementTracking Get(int schoolId, int loggedInUserId)
        {
            StudentMedicalImmunizationRequirementTracking requirementTracking = new StudentMedicalImmunizationRequirementTracking() { school_id = schoolId };
            requirementTracking.Enabled =  ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalImmunizationRequirementTrackingGet(loggedInUserId);

            return requirementTracking;
        }

        /// <summary>
        /// The current Enabled value is passed to the toggle call as an explicit argument.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {

            base.NotLoadedFromDb();
            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value)).StudentMedicalImmunizationRequirementTrackingToggle(loggedInUserId, this.Enabled);

            return 0;
        }
    }

}
