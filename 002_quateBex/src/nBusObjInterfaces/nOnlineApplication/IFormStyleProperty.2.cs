/*
 * Declares one style property value for a form element, with nullable style-form and form ids and
 * a reset flag.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IFormStyleProperty :  IBaseObj
    {
        int? StyleFormId { get; set; }
        int? FormId { get; set; }
        int StyleElementId { get; set; }
        int StylePropertyId { get; set; }
        string Name { get; set; }
        string PropertyValue { get; set; }
        bool ResetInd { get; set; }
    }
}
