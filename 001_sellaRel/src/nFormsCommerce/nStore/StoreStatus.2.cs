/*
 * Maps store status rows to StoreStatus objects and forwards status reads, saves and deletes for a
 * school to that school's data provider. Reads turn the provider's reader into a list with
 * FillList. A save sends all statuses at once as one XML string, and a delete goes by status id.
 * Overloads that take loggedInUserId log the action with cLogger.LogBLAction before doing the
 * work.
 */
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;

namespace sellaRel.nFormsCommerce.nStore
{
    public class StoreStatus : BaseObj
    {
        #region data members

        /// <summary>
        /// Backing fields for the mapped properties below; within this class each is set only
        /// through its property.
        /// </summary>
        private int _statusId;
        private string _status;
        private bool _defaultStatus;
        private bool _ccProcessed;
        private int _orderCount;
        private int _sortOrder;

        [DALColumn("status_id"), WebApiNotExposed]
        public int StatusId
        {
            get
            {
                return _statusId;
            }
            set
            {
                _statusId = value;
            }
        }

        [WebApiNotExposed]
        [DALColumn("status")]
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        [DALColumn("defaultstatus"), WebApiNotExposed]
        public bool DefaultStatus
        {
            get
            {
                return _defaultStatus;
            }
            set
            {
                _defaultStatus = value;
            }
        }

        [DALColumn("cc_processed"), WebApiNotExposed]
        public bool CCProcessed
        {
            get
            {
                return _ccProcessed;
            }
            set
            {
                _ccProcessed = value;
            }
        }

        /// <summary>
        /// Filled from the order_count column; nothing here counts anything, so it holds whatever
        /// the provider returns.
        /// </summary>
        [DALColumn("order_count"), WebApiNotExposed]
        public int OrderCount
        {
            get
            {
                return _orderCount;
            }
            set
            {
                _orderCount = value;
            }
        }

        [DALColumn("sort_order"), WebApiNotExposed]
        public int SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }
        #endregion

        #region overloaded StoreStatusGet
        /// <summary>
        /// Takes no filter besides the school, so the list holds every row the provider's reader
        /// yields.
        /// </summary>
        public static List<StoreStatus> StoreStatusGet(int schoolId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreStatusGet();

            List<StoreStatus> list = FillList<StoreStatus>(reader);

            return list;
        }
        /// <summary>
        /// Logs a Read, then repeats the provider call and FillList instead of calling the unlogged
        /// overload.
        /// </summary>
        public static List<StoreStatus> StoreStatusGet(int schoolId, int loggedInUserId)
        {
        	cLogger.LogBLAction(schoolId, loggedInUserId, "StoreStatusGet", cEnum.ActionType.Read);
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreStatusGet();

            List<StoreStatus> list = FillList<StoreStatus>(reader);

            return list;
        }
        #endregion

        #region overloaded StoreStatusSave
        /// <summary>
        /// statusXml is passed through unparsed, so its shape is whatever the provider accepts.
        /// </summary>
        public static void StoreStatusSave(int schoolId, string statusXml, int last_modify_user_id)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreStatusSave(statusXml, last_modify_user_id);
        }
        /// <summary>
        /// Logs a Write, then delegates to the unlogged save.
        /// </summary>
        public static void StoreStatusSave(int schoolId, string statusXml, int last_modify_user_id, int loggedInUserId)
		{
        	cLogger.LogBLAction(schoolId, loggedInUserId, "StoreStatusSave", cEnum.ActionType.Write);
			StoreStatusSave(schoolId, statusXml, last_modify_user_id);
		}
		#endregion
		
		#region overloaded StoreStatusDelete
		/// <summary>
		/// Passes status_id and last_modify_user_id to the provider; no check is made here first.
		/// </summary>
		public static void StoreStatusDelete(int schoolId, int status_id, int last_modify_user_id)
        {
           DbProviderFactory.GetDbProvider(schoolId).StoreStatusDelete(status_id, last_modify_user_id);
        }
		/// <summary>
		/// Logs a Write, then delegates to the unlogged delete.
		/// </summary>
		public static void StoreStatusDelete(int schoolId, int status_id, int last_modify_user_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreStatusDelete", cEnum.ActionType.Write);
			StoreStatusDelete(schoolId, status_id, last_modify_user_id);
		}
		#endregion		
    }
}
