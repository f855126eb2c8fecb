namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface IArchivedContent 	{
        /// <summary>
        /// Association Id (Read only)
        /// </summary>
        int AssociationId { get; set; }
        /// <summary>
        /// Content Id (Read Only)
        /// </summary>
        int ContentId { get; set; }
        /// <summary>
        /// content_pk int (nullable, default value is null)
        /// </summary>
        int? ContentPK { get; set; }
        /// <summary>
        /// list of groups which represent by key=association_id;value=association_name
        /// </summary>
        string Groups { get; set; }
        /// <summary>
        /// A string that stand for list of categories that this item checked to, where item 1..x are seperated by '|' representing one item, and item is composed of unique key and description, representing by list of key=category_id; value=Category
        /// </summary>
        string Cats { get; set; }
    }
}
