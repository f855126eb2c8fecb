/*
 * Maps store product group rows to StoreProductGroup objects and passes product group reads, saves
 * and deletes for one school to the data provider picked by schoolId. Each operation comes as a
 * pair of static overloads. The plain overload calls DbProviderFactory.GetDbProvider(schoolId)
 * and, for reads, turns the returned reader or DataSet into lists with FillList. The overload that
 * also takes loggedInUserId first records the action with cLogger.LogBLAction as a Read or Write,
 * then does the same work. No state is kept between calls, and each call looks up the provider
 * again from schoolId.
 */
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;

namespace sellaRel.nFormsCommerce.nStore
{
    public class StoreProductGroup : BaseObj
    {
        #region private variables

        /// <summary>
        /// Backing field for GroupId; the group_id column is named by the property's DALColumn
        /// attribute, not by this field.
        /// </summary>
        private int _faculty_group_id = 0;
        /// <summary>
        /// Backing field for GroupIdForMainList, kept apart from _faculty_group_id even though both
        /// properties name the group_id column.
        /// </summary>
        private int _groupIdForMainList = 0;
        private int _facultyIdForMainList = 0;
        private string _group_faculty_name;
        private int _faculty_user_id = 0;
        private string _faculty_name;
        /// <summary>
        /// Starts as false, so RequiredProduct reads false until something sets it.
        /// </summary>
        private bool _reqProduct = false;

        #endregion
 
        #region data members

        /// <summary>
        /// Every mapped property in this class pairs a DALColumn name with WebApiNotExposed.
        /// </summary>
        [DALColumn("group_id"), WebApiNotExposed]
        public int GroupId
        {
            get
            {
                return _faculty_group_id;
            }
            set
            {
                _faculty_group_id = value;
            }
        }
       
        [DALColumn("group_name"), WebApiNotExposed]
        public string GroupName
        {
            get
            {
                return _group_faculty_name;
            }
            set
            {
                _group_faculty_name = value;
            }
        }

        [DALColumn("faculty_user_id"), WebApiNotExposed]
        public int FacultyUserId
        {
            get
            {
                return _faculty_user_id;
            }
            set
            {
                _faculty_user_id = value;
            }
        }

        /// <summary>
        /// Names the same group_id column as GroupId but stores into its own field, so setting one
        /// property leaves the other unchanged.
        /// </summary>
        [DALColumn("group_id"), WebApiNotExposed]
        public int GroupIdForMainList
        {
            get
            {
                return _groupIdForMainList;
            }
            set
            {
                _groupIdForMainList = value;
            }
        }

        /// <summary>
        /// Shares the faculty_user_id column name with FacultyUserId while keeping a separate
        /// backing field, the same pairing as GroupIdForMainList.
        /// </summary>
        [DALColumn("faculty_user_id"), WebApiNotExposed]
        public int FacultyUserIdForMainList
        {
            get
            {
                return _facultyIdForMainList;
            }
            set
            {
                _facultyIdForMainList = value;
            }
        }

        [DALColumn("faculty_name"), WebApiNotExposed]
        public string FacultyName
        {
            get
            {
                return _faculty_name;
            }
            set
            {
                _faculty_name = value;
            }
        }

        [DALColumn("required_product"), WebApiNotExposed]
        public bool RequiredProduct
        {
            get
            {
                return _reqProduct;
            }
            set
            {
                _reqProduct = value;
            }
        }
        #endregion

		#region overloaded StoreProductGroupGet
		/// <summary>
		/// Sends all six filter values unchanged to the provider and converts the returned reader
		/// into a list with FillList; no filter is checked or defaulted here.
		/// </summary>
		public static List<StoreProductGroup> StoreProductGroupGet(int schoolId, int product_id, int offering_type, int level_num, int department_id, int grade_id, int offering_id)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreProductGroupGet(
                              product_id, offering_type, level_num, department_id, grade_id, offering_id);

            List<StoreProductGroup> list = FillList<StoreProductGroup>(reader);
       
            return list;
        }
		/// <summary>
		/// Logs a Read under loggedInUserId, then delegates to the unlogged overload with the same
		/// arguments, so both overloads return the same list.
		/// </summary>
		public static List<StoreProductGroup> StoreProductGroupGet(int schoolId, int product_id, int offering_type, 
            int level_num, int department_id, int grade_id, int offering_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreProductGroupGet", cEnum.ActionType.Read);
			return StoreProductGroupGet(schoolId, product_id, offering_type, level_num, department_id, grade_id, offering_id);
		}
		#endregion
		
		#region overloaded StoreProductGroupSave
		/// <summary>
		/// group_xml and member_xml are handed to the provider as strings, without being parsed or
		/// validated here.
		/// </summary>
		public static void StoreProductGroupSave(int schoolId, int product_id, int offering_id, string group_xml, string member_xml, int last_modify_user_id)
        {
           DbProviderFactory.GetDbProvider(schoolId).StoreProductGroupSave(product_id, offering_id, group_xml, member_xml, last_modify_user_id);
        }
		/// <summary>
		/// The Write is logged before the save, so the log entry exists even if the save then
		/// throws.
		/// </summary>
		public static void StoreProductGroupSave(int schoolId, int product_id, int offering_id, string group_xml, string member_xml, int last_modify_user_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreProductGroupSave", cEnum.ActionType.Write);
			StoreProductGroupSave(schoolId, product_id, offering_id, group_xml, member_xml, last_modify_user_id);
		}
		#endregion
		
		#region overloaded StoreProductGroupView
		/// <summary>
		/// Each table of the returned DataSet becomes its own inner list, in table order. For
		/// example, a DataSet with two tables yields an outer list of two lists, and one with no
		/// tables yields an empty outer list.
		/// </summary>
		public static List<List<StoreProductGroup>> StoreProductGroupView(int schoolId, int product_id)
        {
            List<List<StoreProductGroup>> outerList = new List<List<StoreProductGroup>>();
			
			DataSet ds = DbProviderFactory.GetDbProvider(schoolId).StoreProductGroupView(product_id);

            for (int i = 0; i < ds.Tables.Count; i++)
            {
                outerList.Add(FillList<StoreProductGroup>(ds.Tables[i].CreateDataReader()));
            }

            return outerList;
        }
		/// <summary>
		/// Logs a Read first, then builds the nested lists with the same per-table loop as the
		/// unlogged overload instead of calling it.
		/// </summary>
		public static List<List<StoreProductGroup>> StoreProductGroupView(int schoolId, int product_id, int loggedInUserId)
		{
            List<List<StoreProductGroup>> outerList = new List<List<StoreProductGroup>>();

			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreProductGroupView", cEnum.ActionType.Read);
			DataSet ds = DbProviderFactory.GetDbProvider(schoolId).StoreProductGroupView(product_id);

            for (int i = 0; i < ds.Tables.Count; i++)
            {
            	outerList.Add(FillList<StoreProductGroup>(ds.Tables[i].CreateDataReader()));
            }
            
            return outerList;
		}
		#endregion

		#region overloaded StoreProductGroupDelete
		/// <summary>
		/// Passes product_id, group_id and faculty_user_id to the provider together with
		/// last_modify_user_id; what gets removed is decided there.
		/// </summary>
		public static void StoreProductGroupDelete(int schoolId, int product_id, int group_id, int faculty_user_id, int last_modify_user_id)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreProductGroupDelete(product_id, group_id, faculty_user_id, last_modify_user_id);
        }
		/// <summary>
		/// Logs a Write, then delegates to the unlogged delete.
		/// </summary>
		public static void StoreProductGroupDelete(int schoolId, int product_id, int group_id, int faculty_user_id, int last_modify_user_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreProductGroupDelete", cEnum.ActionType.Write);
			StoreProductGroupDelete(schoolId, product_id, group_id, faculty_user_id, last_modify_user_id);
		}
		#endregion		
    }
}
