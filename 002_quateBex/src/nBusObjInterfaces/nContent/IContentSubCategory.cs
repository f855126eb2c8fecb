/*
 * Groups content items of type T under one subcategory, with its id, name and sort position, the
 * parent category id, and a content kind from cEnum.ContentEnum.
 */
using System.Collections.Generic;
using clEnum;
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nContent
{
	public interface IContentSubCategory<T> : IBaseObj
	{
		/// <summary>
		/// The setter can replace the whole list of items at once.
		/// </summary>
		List<T> ItemData { get; set; }

		int SubCategoryID { get; set; }

		string SubCategory { get; set; }

		int SubCategorySort { get; set; }

		bool Uncategorized { get; set; }

		int CategoryId { get; set; }

		cEnum.ContentEnum ContentId { get; set; }
	}
}
