/*
 * Loads, saves and deletes the store's order statuses for one school through its forms-commerce
 * provider. Reads fill one StoreStatus per row, carrying its default and card-processed flags,
 * order count and sort position. Saves send all status changes as one XML string, while deletes
 * act on a single status_id.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nStore
{
    #region "Data Contract"
    [DataContract]
    public partial class StoreStatus : BaseObj
    {
        #region Properties
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("status_id")]
        public int StatusId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("status")]
        public string Status { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("defaultstatus")]
        public bool DefaultStatus { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("cc_processed")]
        public bool CCProcessed { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("order_count")]
        public int OrderCount { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
        #endregion

        #region Methods
        #region StoreStatusGet
        /// <summary>
        /// Takes no filter: the provider returns every status row for the school, and each row
        /// becomes one StoreStatus.
        /// </summary>
        public static List<StoreStatus> StoreStatusGet(int schoolId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreStatusGet();

            List<StoreStatus> l = cCBO.FillList<StoreStatus>(reader);

            return l;
        }

        /// <summary>
        /// Makes the same provider call as the overload above and returns the rows as filled.
        /// </summary>
        public static List<StoreStatus> StoreStatusGet(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreStatusGet();

            List<StoreStatus> l = cCBO.FillList<StoreStatus>(reader);

            return l;
        }
        #endregion
        #region StoreStatusSave
        /// <summary>
        /// Sends statusXml as given, together with last_modify_user_id, in one provider call. The
        /// XML isn't parsed or checked in this layer, and nothing is returned.
        /// </summary>
        public static void StoreStatusSave(int schoolId, string statusXml, int last_modify_user_id)
        {
                ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreStatusSave(statusXml, last_modify_user_id);
                
        }

        public static void StoreStatusSave(int schoolId, string statusXml, int last_modify_user_id, int loggedInUserId)
        {
                ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreStatusSave(statusXml, last_modify_user_id);
        }
        #endregion
        #region StoreStatusDelete
        /// <summary>
        /// Deletes by status_id alone, recording last_modify_user_id. Nothing is returned.
        /// </summary>
        public static void StoreStatusDelete(int schoolId, int status_id, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreStatusDelete(status_id, last_modify_user_id);
        }

        public static void StoreStatusDelete(int schoolId, int status_id, int last_modify_user_id, int loggedInUserId)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreStatusDelete(status_id, last_modify_user_id);
        }
        #endregion
        #endregion
    }
    #endregion
}
