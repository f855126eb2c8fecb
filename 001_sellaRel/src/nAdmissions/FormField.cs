/*
 * The kind of input a custom field of a prospect takes, read from the field's type code in the
 * prospect XML: "vc" text, "dt" date, "in" a choice from a list.
 */
namespace sellaRel.nAdmissions
{
    public enum FormField
    {
        Textbox,
        DatePicker,
        Dropdown
    }
}
