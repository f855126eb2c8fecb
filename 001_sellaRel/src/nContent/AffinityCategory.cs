/*
 * Reads, saves and deletes categories of affinity pages through the school's database provider.
 * The class reuses GroupItem's group_id and group_name, remapping them to the id and description
 * columns and serializing them as GroupId and GroupName. It adds category columns for browsing,
 * visibility, paging totals and security roles. The static list and detail methods build objects
 * with cCBO, while CreateObject, UpdateObject and DeleteObject override base hooks that all need
 * school_id to hold a value. Create and update both call AffinityCategorySave and keep the id it
 * returns in group_id.
 */
using System.Collections.Generic;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using quateBex.nBusObjInterfaces.nContent;
using quateBex;

// ReSharper disable once CheckNamespace
namespace sellaRel.nContent {
    #region AffinityCategory Object

    /// <summary>
    /// Container for a category of Affinity Pages.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class AffinityCategory : GroupItem, IAffinityCategory {


        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        /// <value>The category id.</value>
        [quateBex.DALColumn("id")]
        [System.Runtime.Serialization.DataMember(Name="GroupId")]
        public override int group_id {
            get {
                // Only the column mapping and serialized name change; storage stays in the base
                // class.
                return base.group_id;
            }
            set {
                base.group_id = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>Name of the category.</value>
        [quateBex.DALColumn("description")]
        [System.Runtime.Serialization.DataMember(Name="GroupName")]
        public override string group_name {
            get {
                return base.group_name;
            }
            set {
                base.group_name = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this category can be displayed when browsing Affinity pages.
        /// </summary>
        /// <value><c>true</c> if this category can be displayed when browsing Affinity pages; otherwise, <c>false</c>.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("affinity_page_ind")]
        public bool AffinityPageInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Gets or sets UsedIn.
        /// </summary>
        /// <value>UsedIn is a bit mask for the page type this category can be used in.  Normal group = 1, plisting = 2</value>
        [quateBex.DALColumn("used_in")]
        [System.Runtime.Serialization.DataMember]
        public int UsedIn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Affinity Category public_group_ind is true.
        /// </summary>
        /// <value><c>true</c> if Affinity Group is Public; otherwise, <c>false</c>.</value>
        [quateBex.DALColumn("public_group_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// Gets or sets the max_page_num.
        /// </summary>
        /// <value>Integer.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }      

        [quateBex.DALColumn("total_rows")]
        [System.Runtime.Serialization.DataMember]
        public int TotalRows { get; set; }

        [quateBex.DALColumn("total_members")]
        [System.Runtime.Serialization.DataMember]
        public int TotalMembers { get; set; }

        /// <summary>
        /// An int column that is separate from the bool PublicGroupInd; the two are mapped
        /// independently.
        /// </summary>
        [quateBex.DALColumn("is_public")]
        [System.Runtime.Serialization.DataMember]
        public int IsPublic {get; set;}

        /// <summary>
        /// Holds the security_roles column as an XML string, which is not parsed here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        /// <summary>
        ///  Gets the list of Affinity Categories for the current user.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns>List of Affinity Pages.</returns>
        public static List<AffinityCategory> AffinityCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber) {
            // search, rowsPerPage and pageNumber reach the provider unchanged, nulls included; no
            // paging happens in this class.
            var dr = DbProviderFactory.GetDbProvider(schoolId).AffinityCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            return (List<AffinityCategory>)cCBO.FillList<AffinityCategory>(dr);
        } // AffinityCategoryList

        public static AffinityCategory AffinityCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {

            // Zero and negative ids are rejected with InvalidParameter before any database call.
            if (categoryId <= 0) { throw new cBLException("categoryId must be greater than zero.", ExceptionCode.InvalidParameter, null); }

            var dr = DbProviderFactory.GetDbProvider(schoolId).AffinityCategoryDetail(loggedInUserId, categoryId);
            // FillType maps a single row into one AffinityCategory.
            var result = (AffinityCategory)cCBO.FillType<AffinityCategory>(dr);
            return result;

        }

        /// <summary>
        /// Creates the Category Affinity Object.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns>The id of the Category Affinity Object.</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            //0702 set groupId = 0 to ensure null auto-id works.
            this.group_id = 0;            
            // school_id.Value throws InvalidOperationException when school_id is null, so it must
            // be set before saving. The id the provider returns replaces group_id, so the object
            // carries its new key afterwards.
            this.group_id = DbProviderFactory.GetDbProvider(school_id.Value).AffinityCategorySave(loggedInUserId, this.group_id, this);
            return this.group_id;
        }

        /// <summary>
        /// Updates the Category Affinity Object.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns>The id of the Category Affinity Object.</returns>
        protected override int UpdateObject(int loggedInUserId) {
            // Same save call as CreateObject but with the existing group_id; whatever id the
            // provider returns is written back as the object's id.
            this.group_id = DbProviderFactory.GetDbProvider(school_id.Value).AffinityCategorySave(loggedInUserId, this.group_id, this);
            return this.group_id;

        }

        /// <summary>
        /// Deletes the Category Affinity Object.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns>Always returns zero.</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            // A zero or negative id is rejected before the provider is called.
            if ((this.group_id <= 0))
            {
                throw new cBLException("Affinity Category ID must be greater than zero and not null.", ExceptionCode.InvalidParameter);
            }

            DbProviderFactory.GetDbProvider(school_id.Value).AffinityCategoryDelete(loggedInUserId, this.group_id);
            // The return value carries no information; 0 comes back whether or not a row was
            // removed.
            return 0;
        } // DeleteObject

    }
    #endregion
}
