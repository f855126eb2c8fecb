using System.Collections.Generic;
using System.Linq;
namespace quateBex.nBusObjInterfaces.nSchool {
    public interface IBlock:IBaseObj    
	{
        //LINK TYPE ID
        int OfferingType { get; set; }
        //LINK TYPE
        string OfferingTypeDescription { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        int BlockId { get; set; }
        /// <summary>
        /// DISCRIPTION
        /// </summary>
        string BlockDescription { get; set; }
        /// <summary>
        /// SORTING ORDER
        /// </summary>
        int SortOrder { get; set; }
        /// <summary>
        /// INACTIVE
        /// </summary>
        bool Inactive { get; set; }
        /// <summary>
        /// LEVEL
        /// </summary>
        int LevelNum { get; set; }
        /// <summary>
        /// scheduling: can you delete this item
        /// </summary>
        bool CanDelete { get; set; }

        /// <summary>
        /// block_type_id
        /// </summary>
        int? BlockTypeId { get; set; }
        /// <summary>
        /// block_type description
        /// </summary>
        string BlockTypeDescription { get; set; }
        /// <summary>
        /// XML string of block_id(s) that need to be sorted. Needed for sorting!
        /// </summary>
        string SortList { get; set; }
        /// <summary>
        /// List of sort key(block_id)-value(sort) pairs. Sort key and sort value are normalized from SortList. Needed for sorting!
        /// </summary>
        List<SortListItem> Sort { get; set; }
        /// <summary>
        /// XML string described by a list of pair of key(block_id)-value(sort). Needed for sorting!
        /// </summary>
        string SortXml { get; set; }
    }
}
