namespace quateBex.nBusObjInterfaces.nUserManagement
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// base student info iface
    /// </summary>
    [Serializable]
    public class cStudentInfoBase : IStudentInfo
    {
        /// <summary>
        /// Gets or sets the grad_year.
        /// </summary>
        /// <value>The grad_year.</value>
        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get; set; }

        /// <summary>
        /// Gets or sets the grade_level.
        /// </summary>
        /// <value>The grade_level.</value>
        [DataMember]
        [DALColumn("grade_level")]
        public string GradeLevel { get; set; }

        /// <summary>
        /// Gets or sets the grade_level_description.
        /// </summary>
        /// <value>The grade_level_description.</value>
        [DataMember]
        [DALColumn("grade_level_description")]
        public string GradeLevelDescription { get; set; }

    }
}
