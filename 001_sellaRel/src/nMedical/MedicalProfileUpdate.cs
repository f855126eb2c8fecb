/*
 * Row type for students whose medical profile changed, with the last change times for allergies,
 * conditions and medications, filled by column name from the provider's update list for the
 * logged-in user.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalProfileUpdate
    {
        [DALColumn("student_id")]
        public int? StudentId { get; set; }

        [DALColumn("name")]
        public string StudentName { get; set; }

        [DALColumn("allergy_last_modified")]
        public DateTime? AllergyLastModified { get; set; }

        [DALColumn("condition_modified")]
        public DateTime? ConditionLastModified { get; set; }

        [DALColumn("medication_modified")]
        public DateTime? MedicationLastModified { get; set; }

        #region Public Methods

        public static List<MedicalProfileUpdate> MedicalProfileUpdateList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<MedicalProfileUpdate>(
                DbProviderFactory.GetDbProvider(schoolId)
                .MedicalProfileUpdateList(loggedInUserId));
        }

        #endregion
    }
}
