/*
 * Reads a group's content layout and looks up single layout arguments within it.
 */
using System.Data;
using clEnum;
using System.Security.Permissions;
using quateBex;

namespace sellaRel.nGroups
{
    public static class GroupContentLayout
    {
        public static DataSet GroupContentLayoutGet(int schoolId, int agSchoolId, int agId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).GroupContentLayoutGet(agSchoolId, agId);
        }

        /// <summary>
        /// Resolves the user's access record only to learn which layout group and school to read,
        /// then scans the layout's first table for rows of the requested content. For each such row
        /// it searches the second table for an attribute whose pk equals the row's ag_index_id and
        /// whose arg_ref equals arg. Returns an empty string when nothing matches. When several
        /// attributes match, the last one scanned wins: two hits with values "a" then "b" return
        /// "b".
        /// </summary>
        public static string GroupContentLayoutArgGet(int schoolId, int userId, cEnum.AssociationEnum association, int pk, cEnum.ContentEnum content, string arg)
        {
            GroupAccess ga = GroupAccess.GroupAccessGet(schoolId, userId, association, pk);
            string returnValue = string.Empty;

            using (DataSet groupContentLayout = GroupContentLayoutGet(schoolId, ga.LayoutAgSchoolId, ga.LayoutAgId))
            {
                using (DataTable groupContentLayoutTable = groupContentLayout.Tables[0])
                {
                    foreach (DataRow row in groupContentLayoutTable.Rows)
                    {
                        if (cNull.CheckNullInteger(row["content_id"]) == (int)content)
                        {
                            using (DataTable groupAttributes = groupContentLayout.Tables[1])
                            {
                                foreach (DataRow groupAttributesrow in groupAttributes.Rows)
                                {

                                    if (cNull.CheckNullInteger(groupAttributesrow["pk"]) == cNull.CheckNullInteger(row["ag_index_id"]) && arg == cNull.CheckNull(groupAttributesrow["arg_ref"]))
                                    {
                                        returnValue = cNull.CheckNull(groupAttributesrow["arg_value"]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return returnValue;
        }
    }
}
