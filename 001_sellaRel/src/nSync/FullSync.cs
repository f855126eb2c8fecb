/*
 * Builds one page of users for a full vendor sync, together with the total user count.
 * UserFullSyncGet first checks that a role filter is given. It then passes the request's scheme
 * and host, with the filters, to the provider and turns the returned reader into UserExtendedSync
 * objects. When the page is full it sets Marker from the last user, and it reads TotalRecords from
 * a separate count query.
 */
using System.Runtime.Serialization;
using System.Data;
using Eltelix.AppFx.BBPay.ServiceProxy;
using System.Web;
using System.Web.Services.Protocols;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Authentication;
using quateBex.nBusObjInterfaces.nUserManagement;
using clEnum.cEnum;
using sellaRel.nBlExceptions;

namespace sellaRel.nSync
{
    [DataContract]
    public class FullSync : IFullSync
    {
        [DataMember(Name = "TotalRecords")]
        public int TotalRecords { get; set; }

        [DataMember(Name = "Marker")]
        public int Marker { get; set; }

        [DataMember(Name = "Users")]
        public List<UserExtendedSync> Users { get; set; }

        public static FullSync UserFullSyncGet(int schoolId, int loggedInUserId, string roleId, string baseRoleId, int? marker, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType)
        {
            FullSync myObj = new FullSync();

            // At least one of roleId and baseRoleId must be non-null; when both are null this
            // throws GENERIC_ERROR before any database call.
            if (roleId == null && baseRoleId == null)
            {
                throw new cBLException("RoleId or BaseRoleId is required.", ExceptionCode.GENERIC_ERROR);
            }


            // This needs a live HTTP request, because HttpContext.Current is read directly; only
            // the scheme and host are kept, so the port and path are dropped.
            string siteRoot = HttpContext.Current.Request.Url.Scheme
                + "://" + HttpContext.Current.Request.Url.Host;


            using (IDataReader drSet = DbProviderFactory.GetDbProvider(schoolId).UserFullSyncGet(roleId, baseRoleId, marker, vendor, integrationType, siteRoot))
            {
                myObj.Users = UserExtendedSync.UserExtendedBuilder(drSet, schoolId);
            }
            // A page of 1000 or more users counts as full. If the last user's id is 5321, Marker
            // becomes 5321 for the next call. A shorter page or a null last id leaves Marker at 0.
            if (myObj.Users.Any() && myObj.Users.Count() >= 1000)
            {
                int? lastUserId = myObj.Users.Last().user_id;
                if (lastUserId != null)
                    myObj.Marker = lastUserId.Value;
            }


            DataSet mySet = DbProviderFactory.GetDbProvider(schoolId).UserCountGet(baseRoleId, vendor, integrationType);
            if (mySet.Tables[0].Rows.Count > 0)
            {
                int tempInt = 0;
                // A non-numeric or DBNull count fails TryParse and leaves TotalRecords at 0
                // instead of throwing.
                int.TryParse(mySet.Tables[0].Rows[0]["user_count"].ToString(), out tempInt);
                myObj.TotalRecords = tempInt;
            }

            return myObj;
        }
    }
}
