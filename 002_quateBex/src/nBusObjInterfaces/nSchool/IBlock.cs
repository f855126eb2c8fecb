/*
 * Describes a block for an offering type, with description, sort order, level, inactive and delete
 * flags, and an optional block type.
 */
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nSchool
{
    public interface IBlock : IBaseObj
    {
        cEnum.OfferingTypeEnum OfferingType { get; set; }
        string OfferingTypeDescription { get; set; }
        int BlockId { get; set; }
        string BlockDescription { get; set; }
        int SortOrder { get; set; }
        bool Inactive { get; set; }
        int LevelNum { get; set; }
        bool CanDelete { get; set; }

        cEnum.BlockType? BlockTypeId { get; set; }
        string BlockTypeDescription { get; set; }

        /// <summary>
        /// Sort order is held three ways: a string list, a typed SortListItem list and a read-only
        /// XML form; nothing in this contract ties them together, so an implementer must keep them
        /// consistent.
        /// </summary>
        string SortList { get; set; }
        List<SortListItem> Sort { get; set; }
        string SortXml { get; }
    }
}
