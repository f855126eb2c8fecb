/*
 * Contract for a lookup table row. It holds an id, a description and an active flag, plus usage
 * counts, sort order and creation data.
 */
using System;

namespace quateBex.nBusObjInterfaces
{
    public interface ITableEntry
    {
        int? Id { get; set; }
        string Description { get; set; }
        bool Active { get; set; }
        int? TimesUsed { get; set; }
        int? SortOrder { get; set; }
        DateTime? LastUsedOn { get; set; }
        string CreatedBy { get; set; }
        DateTime? CreatedOn { get; set; }
    }

}
