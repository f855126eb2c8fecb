#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForContent {

        #region GenericCategories

        //Get Sub-Categories
        IDataReader GetSubCategories(int categoryId, ContentEnum contentId, int? contextLabelId, int? contextValue);

        //This procedure is used to import all learning management content from one section to another.
        void ImportExistingContent(string sectionXml, string contentXml, Int32 lastModifiedUserId);
        #endregion
	}
}
