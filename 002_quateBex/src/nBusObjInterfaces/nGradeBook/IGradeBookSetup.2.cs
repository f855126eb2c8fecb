namespace quateBex.nBusObjInterfaces.nGradeBook
{
    public interface iGradeBookSetup : IBaseObj
    {
        /// <summary>
        /// Get/Set SectionId
        /// </summary>
        int SectionId { get; set; }

        /// <summary>
        /// Get/Set AutoSave
        /// </summary>
        bool AutoSave { get; set; }

        /// <summary>
        /// Get/Set DefaultCurrentAssign
        /// </summary>
        bool DefaultCurrentAssign { get; set; }

    }
}
