namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface IFeaturedContent 	{
        /// <summary>
        /// Content Pk (can not be changed)
        /// </summary>
        int ContentId { get; set; }
        /// <summary>
        /// a combination of gorup id and category id
        /// </summary>
        int ContentPK { get; set; }
    }
}
