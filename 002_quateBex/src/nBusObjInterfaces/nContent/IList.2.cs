/*
 * Declares a simple get/set contract, inheriting IBaseObj, for a titled item with short and long
 * descriptions, sort order and category name.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IList : IBaseObj
    {
        int Id { get; set; }

        string Title { get; set; }

        string ShortDescription { get; set; }

        string LongDescription { get; set; }

        int SortOrder { get; set; }

        string CategoryName { get; set; }
    }
}
