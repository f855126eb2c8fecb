/*
 * Declares a get/set contract, inheriting IBaseObj, for a text entry with album id, description,
 * long text, context label and value, and sort order.
 */
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IText : IBaseObj
    {
        int AlbumID { get; set; }

        string Description { get; set; }

        string LongText { get; set; }

        int ContextLabelID { get; set; }

        int ContextValue { get; set; }

        int SortOrder { get; set; }
    }
}
