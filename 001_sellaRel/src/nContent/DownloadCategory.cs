/*
 * Represents a download category as a group item whose properties are read from database rows and
 * serialized as a data contract. The static methods read a paged list or a single category through
 * the school's database provider and turn the reader into objects with cCBO. The protected Create,
 * Update and Delete overrides are the persistence hooks of the GroupItem base. Create and update
 * both go through DownloadCategorySave and write the returned id back into group_id. Delete asks
 * the provider to remove the category, then walks the rows it returns and deletes each listed file
 * from storage. Every method logs its action before it touches the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum.nPageableQueryEnums;
using sellaRel.nCommon;
using clEnum.nSearchEnums;
using quateBex.nBusObjInterfaces.nContent;
using IDownloadCategory = quateBex.nBusObjInterfaces.nContent.IDownloadCategory;
using cFile = clFileUtils.nLocal.cFile;
using clFileUtils.nLocal;

namespace sellaRel.nContent
{
    /// <summary>
    /// Exposed as a data contract with an empty namespace; only members marked DataMember are
    /// serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class DownloadCategory : GroupItem, IDownloadCategory
    {
        private string _longDescription;
        private bool _sharedInd;
        private string _previewUrl;
        private int _usedIn;
        private bool _publicGroupInd;
        private short _isPublic;
        private string _securityRolesXml;
        private int _maxPageNum;
        private int _totalRows;

        // Override the group id and name from group
        #region Group methods

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("id")]
        public override int group_id
        {
            // Passes straight through to the base property; the override exists only to attach the
            // id column and DataMember attributes above.
            get
            {
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }

        /// <summary>
        /// Re-labels the inherited name with the description column; unlike group_id it has no
        /// DataMember attribute.
        /// </summary>
        [DALColumn("description")]
        public override string group_name
        {
            get
            {
                return base.group_name;
            }
            set
            {
                base.group_name = value;
            }
        }

        #endregion

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("long_description")]
        public string LongDescription
        {
            get { return _longDescription; }
            set { _longDescription = value; }
        }

        [DALColumn("shared_ind")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SharedInd
        {
            get { return _sharedInd; }
            set { _sharedInd = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("preview_url")]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set { _previewUrl = value; }
        }

        [DALColumn("used_in")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UsedIn
        {
            get { return _usedIn; }
            set { _usedIn = value; }
        }

        [DALColumn("public_group_ind")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PublicGroupInd
        {
            get { return _publicGroupInd; }
            set { _publicGroupInd = value; }
        }

        [DALColumn("is_public")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short IsPublic
        {
            get { return _isPublic; }
            set { _isPublic = value; }
        }

        [DALColumn("security_roles")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set { _securityRolesXml = value; }
        }

        /// <summary>
        /// MaxPageNum and TotalRows are columns returned with each row, so every item of a paged
        /// list carries the paging totals alongside its own fields.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("max_page_num")]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set { _maxPageNum = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("total_rows")]
        public int TotalRows
        {
            get { return _totalRows; }
            set { _totalRows = value; }
        }

        #region Static methods
        /// <summary>
        /// rowsPerPage and pageNumber go to the provider as given, nulls included, and each reader
        /// row becomes one DownloadCategory; the list is returned without further filtering.
        /// </summary>
        public static List<DownloadCategory> DownloadCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId,loggedInUserId,"DownloadCategory.DownloadCategoryList",clEnum.cEnum.ActionType.READ_ACTION);
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).DownloadCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<DownloadCategory> lstObject = cCBO.FillList<DownloadCategory>(rdr);
            return lstObject;
        }

        /// <summary>
        /// loggedInUserId is used only for the log entry, and the constant 3 is passed to the
        /// provider unchanged; FillType builds a single object from the reader.
        /// </summary>
        public static DownloadCategory DownloadCategoryDetailView(int schoolId, int groupId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId,loggedInUserId,"DownloadCategory.DownloadCategoryDetailView",clEnum.cEnum.ActionType.READ_ACTION);
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).DownloadCategoryDetailView(groupId, 3);
            DownloadCategory lstObject = cCBO.FillType<DownloadCategory>(rdr);
            return lstObject;
       }
        #endregion

        #region Instance Methods

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "DownloadCategory.CreateObject", clEnum.cEnum.ActionType.MODIFY_ACTION);

            // The whole object is handed to DownloadCategorySave, so resetting the id first means
            // the provider sees id 0 whatever id this object held before; the returned id then
            // replaces it.
            group_id = 0;
            group_id = DbProviderFactory.GetDbProvider((int)school_id).DownloadCategorySave(loggedInUserId, this);

            return group_id;

        }

        protected override int UpdateObject(int loggedInUserId)
        {
             cLogger.LogBLAction((int)school_id, loggedInUserId, "DownloadCategory.UpdateObject", clEnum.cEnum.ActionType.MODIFY_ACTION);

             // Unlike CreateObject the current group_id is kept, so the same save call receives
             // the existing id, and its return value overwrites group_id.
             group_id = DbProviderFactory.GetDbProvider((int)school_id).DownloadCategorySave(loggedInUserId, this);

             return group_id;
        }


        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "DownloadCategory.DeleteObject", clEnum.cEnum.ActionType.MODIFY_ACTION);

            // Checked after logging but before any database call; zero or negative ids throw
            // cBLException with INVALID_VALUE.
            if (group_id < 1)
            {
                throw new nBlExceptions.cBLException("Download Category ID must be not null and must be greater than zero.", nBlExceptions.ExceptionCode.INVALID_VALUE);
            }

           IDataReader rdr;
            // The delete call returns a reader whose rows carry a filename column; those rows
            // drive the file removal below.
            rdr =   DbProviderFactory.GetDbProvider((int)school_id).DownloadCategoryDelete(loggedInUserId, group_id);
            // The finally disposes the reader even when removing a file throws.
            try
            {
                RemoveDownloadFiles(rdr, loggedInUserId);
            }
            finally
            {
                rdr.Dispose();
            }

            return group_id;

        }

         // Helper method
        private void RemoveDownloadFiles(IDataReader reader, int loggedInUserId)
        {
           // Each row's file is deleted from the download area. Rows whose filename is null or
           // DBNull are skipped, and the loop ends when Read returns false, so an empty reader
           // deletes nothing.
           cFile oFile = new cFile((int)school_id, loggedInUserId);

            while (reader.Read())
            {
                if (reader["filename"] != null && !(reader["filename"] is DBNull))
                {
                    oFile.DeleteExistingImage((string)reader["filename"], "download");
                }
            }
        }

    
        #endregion

    }
}
