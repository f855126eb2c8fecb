/*
 * Holds graduation year, grade level and grade level description as strings, each tagged with its
 * column name through DALColumn and marked as a DataMember.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    /// <summary>
    /// cStudentInfoBase relying on loading all inherited properties from DB
    /// </summary>
    public class cStudentInfoBase : IStudentInfo
    {
        [System.Runtime.Serialization.DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("grade_level")]
        public string GradeLevel { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("grade_level_description")]
        public string GradeLevelDescription { get; set; }
    }
}
