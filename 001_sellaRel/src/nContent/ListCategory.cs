/*
 * Represents a list category with its display options and image size limits, and lists, loads,
 * saves and deletes it through the school's list data provider. Reads go through static methods
 * that turn the provider's reader into objects. Writes go through the CreateObject, UpdateObject
 * and DeleteObject overrides, which all need school_id set. Deleting also removes the category's
 * image files from disk, using the file names the provider returns from the delete call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class ListCategory : nCommon.GroupItem, quateBex.nBusObjInterfaces.nContent.IListCategory
    {
        #region Attributes

        /// <summary>
        /// An explicit backing field for SecurityRolesXml, so that its setter can mark the object
        /// dirty.
        /// </summary>
        private string _securityRolesXml;

        #endregion // Attribute

        #region Properties

        /// <summary>
        /// The id and name come from the id and description columns, serialize as GroupId and
        /// GroupName, and are stored in GroupItem.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("id")]
        public override int group_id
        {
            get
            {
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }

        [DataMember(Name = "GroupName")]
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

        [DataMember]
        [DALColumn("long_description_ind")]
        public bool LongDescriptionInd { get; set; }

        [DataMember]
        [DALColumn("brief_description_ind")]
        public bool BriefDescriptionInd { get; set; }

        [DataMember]
        [DALColumn("caption_ind")]
        public bool CaptionInd { get; set; }

        /// <summary>
        /// Image limits are nullable, and the thumbnail and zoom sizes each sit beside their own
        /// on/off flag, thumb and zoom.
        /// </summary>
        [DataMember]
        [DALColumn("max_image")]
        public int? ImageMax { get; set; }

        [DataMember]
        [DALColumn("standard_max_height")]
        public int? StandardMaxHeight { get; set; }

        [DataMember]
        [DALColumn("standard_max_width")]
        public int? StandardMaxWidth { get; set; }

        [DataMember]
        [DALColumn("thumb")]
        public bool ThumbInd { get; set; }

        [DataMember]
        [DALColumn("thumb_max_height")]
        public int? ThumbMaxHeight { get; set; }

        [DataMember]
        [DALColumn("thumb_max_width")]
        public int? ThumbMaxWidth { get; set; }

        [DataMember]
        [DALColumn("zoom")]
        public bool ZoomInd { get; set; }

        [DataMember]
        [DALColumn("zoom_max_height")]
        public int? ZoomMaxHeight { get; set; }

        [DataMember]
        [DALColumn("zoom_max_width")]
        public int? ZoomMaxWidth { get; set; }

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        [DataMember]
        [DALColumn("is_public")]
        public short IsPublic { get; set; }

        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        /// <summary>
        /// Marked WebApiNotExposed and given two column names, security_roles_xml and
        /// security_roles. Unlike the other properties, its setter calls MakeDirty on every set,
        /// even when the same value is assigned again.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("security_roles_xml")]
        [DALColumn("security_roles")]
        public string SecurityRolesXml 
        {
            get
            {
                return _securityRolesXml;
            }
            set
            {
                MakeDirty();
                _securityRolesXml = value;
            }
        }
        #endregion //Properties

        /// <summary>
        /// Search and paging values go unchanged to the list provider, and cCBO.FillList turns its
        /// reader into ListCategory objects.
        /// </summary>
        public static List<ListCategory> ListCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            quateBex.nDalInterfaces.IDbDataProviderForList dataProvider =
                (quateBex.nDalInterfaces.IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = dataProvider.ListCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);

            List<ListCategory> returnList = cCBO.FillList<ListCategory>(dr);

            return returnList;
        }

        public static ListCategory ListCategoryDetail(int schoolId, int categoryId, int loggedInUserId)
        {
            // Ids of zero or below are rejected with code REQUIRED_PROPERTY_NOT_SET before the
            // provider is reached.
            if (categoryId <= 0)
            {
                throw new sellaRel.nBlExceptions.cBLException("categoryId must be greater than zero.", nBlExceptions.ExceptionCode.REQUIRED_PROPERTY_NOT_SET);
            }

            // Asks for the detail view with ContentEnum.List and builds a single object with
            // cCBO.FillType.
            IDataReader dr = ((quateBex.nDalInterfaces.IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId)).ListCategoryDetailView(categoryId, (int)clEnum.cEnum.ContentEnum.List);

            return cCBO.FillType<ListCategory>(dr);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // group_id is reset to 0 before the save, so the provider receives the object with no
            // id; the object then takes the id the provider returns.
            this.group_id = 0;
            this.group_id = ((quateBex.nDalInterfaces.IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value)).ListCategorySave(loggedInUserId, this);
            return this.group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Uses the same ListCategorySave call as CreateObject but keeps the current group_id,
            // then stores whatever id comes back.
            this.group_id = ((quateBex.nDalInterfaces.IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value)).ListCategorySave(loggedInUserId, this);
            return this.group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // A group_id below 1 throws before any provider call or file removal.
            if (this.group_id < 1)
            {
                throw new sellaRel.nBlExceptions.cBLException("List Category ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQUIRED_PROPERTY_NOT_SET);

            }

            using (IDataReader dr = ((quateBex.nDalInterfaces.IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value)).ListCategoryDelete(loggedInUserId, group_id))
            {
                // File removal runs only after the provider's delete and is driven by the rows that
                // delete returns.
                RemoveListPhotoFiles(dr);
            }

            return this.group_id;
        }

        #region - Private or protected methods -
        private void RemoveListPhotoFiles(IDataReader reader)
        {
            // The path is the ftpimagesPhysicalPath app setting, then the school id, then list and
            // a backslash. A setting of D:\img\ with school 12 gives D:\img\12\list\. A missing
            // setting concatenates as an empty string, so the path starts with the school id.
            string listCtgryImgPath = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value + "\\list\\";

            while (reader.Read())
            {
                // Each row's file_name is appended to that path and the file is deleted.
                if (reader["file_name"] != null && reader["file_name"] != DBNull.Value)
                {
                    // Any exception from a single delete is swallowed, so one failing file does
                    // not stop the remaining rows.
                    try
                    {
                        System.IO.File.Delete(listCtgryImgPath + reader["file_name"]);
                    }
                    catch (Exception)
                    {
                        //File not found, not a problem
                    }
                }
            }
        }
        #endregion
    }
}
