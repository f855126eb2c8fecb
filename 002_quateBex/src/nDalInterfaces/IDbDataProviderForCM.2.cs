/*
 * Offers two unrelated calls: the content tags for a user, returned as rows, and a single Int32
 * content group looked up by context label id and a content type string.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForCM {

        #region Tag Content
        IDataReader ContentTagGetList(int loggedInUserId);
        #endregion

        #region Unsorted

        Int32 GetContentGroup(int ContextLabelID, string ContentType);

        #endregion
	}
}
