/*
 * Builds one batch of users for a sync request. It checks that a role filter is given, reads user
 * rows from the school's data provider, sets a Marker from the last user when the batch is full,
 * and fills TotalRecords from a separate count query. It reads the current HTTP request, so it
 * only works while one is being handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using clEnum.cEnum;

namespace sellaRel.nSync
{
    public class FullSync : IFullSync
    {
        [DataMember(Name = "TotalRecords")]
        public int TotalRecords { get; set; }

        [DataMember(Name = "Marker")]
        public int Marker { get; set; }

        [DataMember(Name = "Users")]
        public List<UserExtendedSync> Users { get; set; }

        public static FullSync UserFullSyncGet(int schoolId, int loggedInUserId, string roleId, string baseRoleId, 
                                                int? marker, IntgVendor vendor, IntgIntegrationType integrationType)
        {
            var ret = new FullSync();

            cLogger.LogBLAction(schoolId, loggedInUserId, "UserFullSyncGet");

            if (roleId == null && baseRoleId == null)
            {
                throw new nBlExceptions.cBLException("RoleId or BaseRoleId is required.", nBlExceptions.ExceptionCode.NULL_PARAMETER_FOUND);
            }

            // Only the scheme and the host are joined with "://"; the port and the path are
            // dropped.
            var urlRoot = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Host;

            using (var dr = DbProviderFactory.GetDbProvider(schoolId).UserFullSyncGet(roleId, baseRoleId,
                                                                                        marker, vendor, integrationType,
                                                                                        urlRoot))
            {
                ret.Users = UserExtendedSync.UserExtendedBuilder(dr, schoolId);
            }

            // Marker stays 0 unless at least 1000 users came back and the last one has a user_id.
            // For example, 1000 rows ending with user 5312 set Marker to 5312.
            if (ret.Users.Any() && ret.Users.Count() >= 1000)
            {
                var lastUser = ret.Users.Last();
                if (lastUser.user_id.HasValue)
                {
                    ret.Marker = lastUser.user_id.Value;
                }
            }

            // The count uses baseRoleId alone. With no rows, or with a user_count that doesn't
            // parse, TotalRecords is left at 0.
            var ds = DbProviderFactory.GetDbProvider(schoolId).UserCountGet(baseRoleId);

            if (ds.Tables[0].Rows.Count > 0)
            {
                int count = 0;
                int.TryParse(ds.Tables[0].Rows[0]["user_count"].ToString(), out count);
                ret.TotalRecords = count;
            }

            return ret;
        }

    }
}
