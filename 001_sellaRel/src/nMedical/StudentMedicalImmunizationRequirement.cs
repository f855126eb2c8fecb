/*
 * Lists a student's immunization requirements and saves changes to one of them. Only update is
 * overridden, so the only write made here is the school provider's requirement save. The
 * requirement text is scrubbed on every assignment.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
    [DataContract]
    public class StudentMedicalImmunizationRequirement : BaseObj, IStudentMedicalImmunizationRequirement
    {
        private string _requirement;

        [DataMember]
        [DALColumn("id")]
        public int Id { get; set; }

        /// <summary>
        /// Every assignment passes through StringUtility.ScrubText, including any values mapped
        /// from the "requirement" column.
        /// </summary>
        [DataMember]
        [DALColumn("requirement")]
        public string Requirement
        {
            get
            {
                return _requirement;
            }
            set
            {
                _requirement = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("required")]
        public bool Required { get; set; }

        [DataMember]
        [DALColumn("completed")]
        public bool Completed { get; set; }

        [DataMember]
        [DALColumn("completed_date")]
        public DateTime? CompletedDate { get; set; }

        /// <summary>
        /// Passes the user and student ids to the provider and maps each returned row by its
        /// DALColumn names.
        /// </summary>
        public static List<StudentMedicalImmunizationRequirement> StudentMedicalImmunizationRequirementList(int schoolId, int studentId, int loggedInUserId)
        {
            return cCBO.FillList<StudentMedicalImmunizationRequirement>(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalImmunizationRequirementList(loggedInUserId, studentId));
        }

        /// <summary>
        /// Requires school_id to be set. The save result is not read back, and 0 is returned.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {

            base.NotLoadedFromDb();
            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value)).StudentMedicalImmunizationRequirementSave(loggedInUserId, this);
            return 0;
        }
    }

}
