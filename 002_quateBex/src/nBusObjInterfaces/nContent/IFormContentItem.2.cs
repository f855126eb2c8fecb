/*
 * Describes one field of a form as a get/set property bag, without IBaseObj, combining form-level
 * settings such as group name, intro and multi-submit flags with field-level label, type, default,
 * choice values, layout sizes and a required flag.
 */
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IFormContentItem
    {
        string GroupName { get; set; }

        string FormIntro { get; set; }

        bool AllowMultiSubmitPrivate { get; set; }

        bool AllowMultiSubmitPublic { get; set; }

        string FormFieldLabel { get; set; }

        int FormFieldId { get; set; }

        int FormFieldType { get; set; }

        string DefaultValue { get; set; }

        List<string> SelectValue { get; set; }

        int SortOrder { get; set; }

        string Heading { get; set; }

        /// <summary>
        /// Nullable sizes let a field leave columns, rows or height unset.
        /// </summary>
        int? NumCols { get; set; }

        int? NumRows { get; set; }

        bool RequiredInd { get; set; }

        int? Height { get; set; }

        string FormatExample { get; set; }

        bool HeadingRequired { get; set; }

        string FormFieldDesc { get; set; }

        string Value { set; get; }
    }
}
