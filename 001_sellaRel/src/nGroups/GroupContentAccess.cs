/*
 * Reads which user types may see which content for one group, keeping only rows the query marks as
 * a membership match. Each kept row becomes a user type id paired with its content access string.
 */
using System;
using System.Collections.Generic;
using quateBex;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nGroups
{
    [DataContract()]
    public class GroupContentAccess : BaseObj
    {
        [DataMember()]
        public Int32 UserTypeId { get; set; }
        [DataMember()]
        public string ContentAccess { get; set; }

        public GroupContentAccess() { }
        public GroupContentAccess(Int32 userTypeId, string contentAccess)
        {
            this.UserTypeId = userTypeId;
            this.ContentAccess = contentAccess;
        }

        public static List<GroupContentAccess> GroupContentAccessGet(Int32 schoolId, Int32 loggedInUserId, Int32 agId)
        {
            List<GroupContentAccess> cs = new List<GroupContentAccess>();
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).GroupContentAccessGet(loggedInUserId, agId))
            {
                using (DataTable dt = ds.Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The unboxing casts need user_is_member and user_type_id to arrive as
                        // boxed Int32; any other stored type throws InvalidCastException. Rows
                        // whose user_is_member is anything other than 1 are dropped.
                        if ((Int32)dr["user_is_member"] == 1)
                        {
                            cs.Add(new GroupContentAccess((int)dr["user_type_id"], cNull.CheckNull(dr["content"])));
                        }
                    }
                }
            }
            return cs;
        }
    }
}
