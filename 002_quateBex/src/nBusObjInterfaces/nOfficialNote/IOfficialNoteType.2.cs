namespace quateBex.nBusObjInterfaces.nOfficialNote
{
    public interface IOfficialNoteType : IBaseObj
    {
        int? OfficialNoteTypeId { get; set; }
        string ShortDescription { get; set; }
        int? SortOrder { get; set; }
        bool ApprovalRequired { get; set; }
        bool EmailOnCreate { get; set; }
        bool CurrentYearOnly { get; set; }
        bool Inactive { get; set; }
        string GradeLevelXml { get; set; }
        string AccessGroupXml { get; set; }

        int CategoryId { get; set; }

        string TemplateXml { get; set; }
    }
}
