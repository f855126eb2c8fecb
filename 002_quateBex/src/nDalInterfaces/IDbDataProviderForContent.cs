using System.Data;
using clEnum;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'Content'
    /// </summary>
    public interface IDbDataProviderForContent
    {
        /// <summary>
        /// Gets a list of objects that are associated to the parent and of a particular content.
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="contentId"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <returns></returns>
        IDataReader GetSubCategories(int categoryId, cEnum.ContentEnum contentId, int? contextLabelId, int? contextValue);

        /// <summary>
        /// This method imports content into a site with format validation.
        /// </summary>
        /// <param name="sectionXml"></param>
        /// <param name="contentXml"></param>
        /// <param name="lastModifiedUserId"></param>
        void ImportExistingContent(string sectionXml, string contentXml, int lastModifiedUserId);
    }
}
