namespace quateBex.nBusObjInterfaces.nSchool
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class for storing school sort list items
    /// </summary>
    [DataContract]
    public class SortListItem
    {
        /// <summary>
        /// Gets or sets the block_id
        /// </summary>
        [DALColumn("block_id")]
        [DataMember]
        public int BlockId { get; set; }

        /// <summary>
        /// Gets or sets the sort_order
        /// </summary>
        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }
    }
}
