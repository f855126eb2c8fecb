namespace quateBex.nBusObjInterfaces.nUserManagement {
    /// <summary>
    /// A required class to sepcify student grade info. Only the relevant fields depending on the school using, are populated.
    /// </summary>
    public interface IStudentInfo {
        /// <summary>
        /// grad_year in user table, varchar (4), not null
        /// </summary>
        string GradYear { get; set; }
        /// <summary>
        /// grad_level in user table, char (3), not null
        /// </summary>
        string GradeLevel { get; set; }
        /// <summary>
        /// grade_level from grade table if the school is level school, nullable but used for displaying purpose.
        /// </summary>
        string GradeLevelDescription { get; set; }
    }
}
