using System.Collections.Generic;

using System.Data.Common;

namespace sellaRel.nAuthorization
{
    public class VendorAuthorization : BaseObj
    {
        private int _action_id;
        private string _action_name;

        public int action_id
        {
            get { return _action_id; }
            set { _action_id = value; }
        }

        public string action_name
        {
            get { return _action_name; }
            set { _action_name = value; }
        }

        /// <summary>
        /// This method is used to see if a user would have the ability to create or update an existing entity
        /// </summary>
        /// <param name="SchoolId">school id</param>
        /// <param name="loggedInUserId">user requesting the API object</param>
        /// <param name="VendorId">vendor id</param>
        /// <returns>a list of actions a vendor has configured.</returns>
        public static List<VendorAuthorization> GetVendorActions(int SchoolId, int loggedInUserId, int VendorId)
        {
            quateBex.cLogger.LogBLAction(SchoolId, loggedInUserId, "GetVendorActions", clEnum.cEnum.ActionType.cRead);

            quateBex.cList<VendorAuthorization> retValue = cCBO.FillList<VendorAuthorization>(((quateBex.nDalInterfaces.IDbDataProviderForAuthorization)DbProviderFactory.GetDbProvider(SchoolId)).VendorAuthorizationGet(VendorId));
            
            foreach (VendorAuthorization item in retValue)
            {
                item.school_id = SchoolId;
            }

            return retValue;
        }
    }
}
