/*
 * Reads archived content rows through the school info data provider of the school, either as a
 * paged search list or as a select list for one content id. Each row can then save itself as
 * selected or delete itself. Each row carries paging totals alongside its own fields. Both
 * instance methods need school_id to be set, and both return 0.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class ArchivedContent : BaseObj, IArchivedContent
    {
        #region "Class Properties"
        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }
        [DataMember]
        [DALColumn("association_icon")]
        public string AssociationIcon { get; set; }

        [DataMember]
        [DALColumn("content_id")]
        public int ContentId { get; set; }

        /// <summary>
        /// Nullable key of the archived row. It is passed, with ContentId and AssociationId, to
        /// identify the row on delete.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        public int? ContentPK { get; set; }

        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }
        /// <summary>
        /// Paging totals are repeated on each row. MaxPageNum and TotalRows come from the same
        /// result set as the content.
        /// </summary>
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        /// <summary>
        /// Cats and Groups carry no DALColumn attribute.
        /// </summary>
        [DataMember]
        public string Cats { get; set; }

        [DataMember]
        public string Groups { get; set; }
        #endregion

        #region "Static DB Methods"
        /// <summary>
        /// Search text, page size and page number go straight to the provider. The nullable paging
        /// arguments allow a call without paging.
        /// </summary>
        public static List<ArchivedContent> ArchivedContentListGet(int schoolId, bool manage, int loggedInUserId, int contentId, string search, int? rowsPerPage, int? pageNumber)
        {
            IDataReader dr = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).ArchivedContentListGet(manage, loggedInUserId, contentId, search, rowsPerPage, pageNumber);
            return cCBO.FillList<ArchivedContent>(dr);
        }

        public static List<ArchivedContent> ArchivedContentSelectListGet(int schoolId, int loggedInUserId, int contentId)
        {
            IDataReader dr = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).ArchivedContentSelectListGet(contentId);
            return cCBO.FillList<ArchivedContent>(dr);
        }
        #endregion
        #region "Interactive Methods"
        /// <summary>
        /// Passes the whole object and the user to ArchivedContentSaveSelected.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(school_id.Value)).ArchivedContentSaveSelected(loggedInUserId, this);
            return 0;
        }
        /// <summary>
        /// Identifies the row by ContentId, AssociationId and the nullable ContentPK, rather than
        /// by passing the object.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(school_id.Value)).ArchivedContentDelete(loggedInUserId, this.ContentId, this.AssociationId, this.ContentPK);
            return 0;
        }
        #endregion
    }
}
