using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IContentSubCategory<T> : IBaseObj
    {
        /// <summary>
        /// Gets /sets list of the content items in the Topic/article category.
        /// </summary>
        List<T> ItemData { get; set; }

        /// <summary>
        /// Gets/sets TopicCategory id
        /// </summary>
        int SubCategoryID { get; set; }

        /// <summary>
        /// Gets/sets TopicCategory Name
        /// </summary>
        string SubCategory { get; set; }

        /// <summary>
        /// Gets/sets display sort order of topic Category
        /// Value is an integer number
        /// </summary>
        int SubCategorySort { get; set; }

        bool Uncategorized { get; set; }

        /// <summary>
        /// Gets or sets the cateogry id.
        /// </summary>
        int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the content type of the 1st level Category.
        /// </summary>
        ContentEnum ContentId { get; set; }

    }
}
