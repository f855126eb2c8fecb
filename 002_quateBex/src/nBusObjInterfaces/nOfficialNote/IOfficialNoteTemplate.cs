/*
 * An official note template: type, style, status and mode as int codes, body and subject line,
 * logo and watermark flags, an app category, and placeholders held both as a list and as XML.
 */
namespace quateBex.nBusObjInterfaces.nOfficialNote
{
    using System.Collections.Generic;

    public interface IOfficialNoteTemplate : IBaseObj
    {
        int TemplateId { get; set; }
        string Description { get; set; }
        int TemplateType { get; set; }
        int TemplateStyle { get; set; }
        int Status { get; set; }
        string Body { get; set; }
        bool SchoolLogo { get; set; }
        bool SchoolWatermark { get; set; }
        int AppCategoryId { get; set; }
        int TemplateMode { get; set; }
        int NewTemplateId { get; set; }
        string SubjectLine { get; set; }
        /// <summary>
        /// PlaceHolders and PlaceHolderXml are separately settable, so nothing in this contract
        /// keeps the two in step.
        /// </summary>
        List<PlaceHolderItem> PlaceHolders { get; set; }
        string PlaceHolderXml { get; set; }
    }
}
