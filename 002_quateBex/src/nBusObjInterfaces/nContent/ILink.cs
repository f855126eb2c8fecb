/*
 * Describes one link: its id, descriptions and URL, context label and value, a library resource, a
 * new-window flag, a target site and page task, and an item type.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface ILink : IBaseObj
	{
		int LinkID { get; set; }


		string Description { get; set; }


		string ShortDescription { get; set; }


		string Url { get; set; }


		int ContextLabelID { get; set; }


		int ContextValue { get; set; }


		int LibraryResourceId { get; set; }


		bool NewBrowser { get; set; }

        int LinkToSiteId { get; set; }

        int LinkToPageTaskId { get; set; }

		/// <summary>
		/// LinkItemType is a plain int with no enum type.
		/// </summary>
		int LinkItemType { get; set; }
    }
}
