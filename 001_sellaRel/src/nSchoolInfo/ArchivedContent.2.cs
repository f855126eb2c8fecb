/*
 * Lists, saves and deletes archived content associations for a school through the school-info data
 * provider. Each method first logs a business action, then gets the provider for the school id and
 * makes one call. The list methods turn the returned rows into objects with cCBO.FillList, while
 * UpdateObject and DeleteObject return 0 rather than a key.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nSchoolInfo
{
    public class ArchivedContent : BaseObj, IArchivedContent
    {
        [DALColumn("association_id")]
        public Int32 AssociationId { get; set; }

        [DALColumn("association_icon")]
        public String AssociationIcon { get; set; }

        [DALColumn("content_id")]
        public Int32 ContentId { get; set; }

        [DALColumn("pk")]
        public Int32? ContentPK { get; set; }

        [DALColumn("description")]
        public String Description { get; set; }

        /// <summary>
        /// The paging totals are stored on each ArchivedContent row rather than in a separate
        /// result.
        /// </summary>
        [DALColumn("max_page_num")]
        public Int32 MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        public Int32 TotalRows { get; set; }

        /// <summary>
        /// Cats and Groups carry no DALColumn tag, unlike the fields above.
        /// </summary>
        public String Cats { get; set; }

        public String Groups { get; set; }

        public static List<ArchivedContent> ArchivedContentListGet(Int32 schoolId, Boolean manage, Int32 loggedInUserId, Int32 contentId, String search, Int32? rowsPerPage, Int32? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ArchivedContent.ArchivedContentListGet", cEnum.ActionType.View);

            var dp = (IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);
            // The search text and the nullable paging values go to the provider as given. No
            // defaults are applied here when rowsPerPage or pageNumber is null.
            var dr = dp.ArchivedContentListGet(manage, loggedInUserId, contentId, search, rowsPerPage, pageNumber);

            return cCBO.FillList<ArchivedContent>(dr);
        }

        public static List<ArchivedContent> ArchivedContentSelectListGet(Int32 schoolId, Int32 loggedInUserId, Int32 contentId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ArchivedContent.ArchivedContentSelectListGet", cEnum.ActionType.View);

            var dp = (IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);
            // Only contentId reaches the provider; loggedInUserId is used only for the log entry.
            var dr = dp.ArchivedContentSelectListGet(contentId);

            return cCBO.FillList<ArchivedContent>(dr);
        }

        protected override Int32 UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ArchivedContent.UpdateObject", cEnum.ActionType.Update);

            var dp = (IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider((int)school_id);
            // The whole object is passed along with the user id, so the fields set on it decide
            // what is saved.
            dp.ArchivedContentSaveSelected(loggedInUserId, this);

            return 0;
        }

        protected override Int32 DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ArchivedContent.DeleteObject", cEnum.ActionType.Update);

            var dp = (IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider((int)school_id);
            // The row is identified by ContentId, AssociationId and ContentPK, and ContentPK may
            // be null.
            dp.ArchivedContentDelete(loggedInUserId, ContentId, AssociationId, ContentPK);

            return 0;
        }
    }
}
