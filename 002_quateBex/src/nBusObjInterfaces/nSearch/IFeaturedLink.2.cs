namespace quateBex.nBusObjInterfaces.nSearch {
	public interface IFeaturedLink:IBaseObj    
	{
        //search_links_id
        int FeaturedLinkID { get; set; }
        //priority
        int Priority { get; set; }
        //short_description
        string ShortDescription { get; set; }
        //URL
        string Url { get; set; }
        //DESCRIPTION
        string Description { get; set; }
        //KEYWORDS
        string Keywords { get; set; }
        //XML OF ADDED KEYWORDS
        string KeywordXML { get; set; }
    }
}
