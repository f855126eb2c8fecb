/*
 * An official note type: nullable id and sort order, approval, email-on-create, current-year-only
 * and inactive flags, a category, and grade levels, access groups and templates each as one XML
 * string.
 */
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
