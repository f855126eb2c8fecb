/*
 * Reads, saves, views and deletes product groups, each call going to the forms-commerce provider
 * for the given school. Reads are filled into StoreProductGroup objects by cCBO. A group links a
 * product to faculty users. The group_id and faculty_user_id columns are each named on two
 * properties: the plain ones and the ForMainList ones. StoreProductGroupView is the one read that
 * handles several result sets, returning one list per table.
 */
using System.Collections.Generic;
using System.Data;

using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nFormsCommerce.nStore
{
    #region "Data Contract"
    [DataContract]
    public partial class StoreProductGroup : BaseObj
    {
        #region Properties
        [DataMember]
        [DALColumn("group_id")]
        [WebApiNotExposed]
        public int GroupId { get; set; }

        [DataMember]
        [DALColumn("group_name")]
        [WebApiNotExposed]
        public string GroupName { get; set; }

        [DataMember]
        [DALColumn("faculty_user_id")]
        [WebApiNotExposed]
        public int FacultyUserId { get; set; }

        /// <summary>
        /// GroupIdForMainList and FacultyUserIdForMainList carry the same group_id and
        /// faculty_user_id column tags as GroupId and FacultyUserId. This gives a second pair of
        /// properties tied to the same two columns.
        /// </summary>
        [DataMember]
        [DALColumn("group_id")]
        [WebApiNotExposed]
        public int GroupIdForMainList { get; set; }

        [DataMember]
        [DALColumn("faculty_user_id")]
        [WebApiNotExposed]
        public int FacultyUserIdForMainList { get; set; }

        [DataMember]
        [DALColumn("faculty_name")]
        [WebApiNotExposed]
        public string FacultyName { get; set; }

        [DataMember]
        [DALColumn("required_product")]
        [WebApiNotExposed]
        public bool RequiredProduct { get; set; }
        #endregion

        #region Methods
        #region StoreProductGroupGet
        /// <summary>
        /// Passes every filter straight to the provider and fills one StoreProductGroup per row. No
        /// filter is checked or defaulted here, so zero values reach the query as zero.
        /// </summary>
        public static List<StoreProductGroup> StoreProductGroupGet(int schoolId, int product_id, int offering_type,
                                                                    int level_num, int department_id, int grade_id, int offering_id)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupGet(product_id, offering_type,
                                                                    
                                                                    level_num, department_id, grade_id, offering_id);

            List<StoreProductGroup> l = cCBO.FillList<StoreProductGroup>(reader);

            return l;
        }

        /// <summary>
        /// Makes the same provider call as the overload above and returns its rows as filled.
        /// </summary>
        public static List<StoreProductGroup> StoreProductGroupGet(int schoolId, int product_id, int offering_type,
                                                                    int level_num, int department_id, int grade_id, int offering_id,
                                                                    int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupGet(product_id, offering_type,
                                                                    
                                                                    level_num, department_id, grade_id, offering_id);

            List<StoreProductGroup> l = cCBO.FillList<StoreProductGroup>(reader);

            return l;
        }
        #endregion
        #region StoreProductGroupSave
        /// <summary>
        /// Writes groups and members for the product and offering in one provider call. group_xml
        /// and member_xml are sent as given, with no parsing or validation in this layer, and
        /// nothing is returned.
        /// </summary>
        public static void StoreProductGroupSave(int schoolId, int product_id, int offering_id, string group_xml,
                                                    string member_xml, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupSave(product_id, offering_id, group_xml,
                                                    member_xml, last_modify_user_id);
        }

        public static void StoreProductGroupSave(int schoolId, int product_id, int offering_id, string group_xml,
                                                    string member_xml, int last_modify_user_id, int loggedInUserId)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupSave(product_id, offering_id, group_xml,
                                                    member_xml, last_modify_user_id);
        }
        #endregion
        #region StoreProductGroupView
        /// <summary>
        /// Reads a DataSet and converts each table, in order, into its own list through a
        /// DataTableReader, so ll[0] matches the first result set and ll[1] the second. A DataSet
        /// with no tables yields an empty outer list. Each table adds exactly one entry, even one
        /// with no rows.
        /// </summary>
        public static List<List<StoreProductGroup>> StoreProductGroupView(int schoolId, int product_id)
        {
            List<List<StoreProductGroup>> ll = new List<List<StoreProductGroup>>();
            DataSet ds = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupView(product_id);

            for(int i = 0; i < ds.Tables.Count; i ++)
            {
                ll.Add(cCBO.FillList<StoreProductGroup>(ds.Tables[i].CreateDataReader()));
            }

            return ll;
        }

        /// <summary>
        /// Does the same multi-table conversion as the overload above, keeping the same table
        /// order.
        /// </summary>
        public static List<List<StoreProductGroup>> StoreProductGroupView(int schoolId, int product_id, int loggedInUserId)
        {
            List<List<StoreProductGroup>> ll = new List<List<StoreProductGroup>>();
            DataSet ds = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupView(product_id);

            for(int i = 0; i < ds.Tables.Count; i ++)
            {
                ll.Add(cCBO.FillList<StoreProductGroup>(ds.Tables[i].CreateDataReader()));
            }

            return ll;
        }
        #endregion
        #region StoreProductGroupDelete
        /// <summary>
        /// Removes the group entry identified by product_id, group_id and faculty_user_id together,
        /// passing last_modify_user_id to the provider.
        /// </summary>
        public static void StoreProductGroupDelete(int schoolId, int product_id, int group_id, int faculty_user_id,
                                                    int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupDelete(product_id, group_id, faculty_user_id,
                                                    last_modify_user_id);
        }

        public static void StoreProductGroupDelete(int schoolId, int product_id, int group_id, int faculty_user_id,
                                                    int last_modify_user_id, int loggedInUserId)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductGroupDelete(product_id, group_id, faculty_user_id,
                                                    last_modify_user_id);
        }
        #endregion
        #endregion
    }
    #endregion    
}
