/*
 * Looks up layout data for a group and reads a single named layout argument for one content type.
 * GroupContentLayoutArgGet first loads the user's GroupAccess to learn which layout group and
 * school to read. It then scans the layout DataSet's first table for rows of the requested
 * content, and its second table for arguments tied to those rows.
 */
using System;
using System.Data;
using quateBex;
using quateBex.nDbProvider_cMSSql;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nGroups
{
    public class GroupContentLayout : BaseObj
    {
        public static DataSet GroupContentLayoutGet(int schoolId, int agSchoolId, int agId)
        {
            return ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).GroupContentLayoutGet(agSchoolId, agId);
        }

        public static string GroupContentLayoutArgGet(int schoolId, int userId, AssociationEnum association, int pk, ContentEnum content, string arg)
        {
            // Get access record information
            GroupAccess groupAccess = GroupAccess.GroupAccessGet(schoolId, userId, association, pk);
            
            // Get layout arguments value
            string layoutArgValue = String.Empty;
            using (DataSet lay = GroupContentLayout.GroupContentLayoutGet(schoolId, groupAccess.LayoutAgSchoolId, groupAccess.LayoutAgId))
            {
                using (DataTable tablob = lay.Tables[0])
                {
                    foreach (DataRow lob in tablob.Rows)
                    {
                        // For each layout row whose content_id matches, the whole argument table
                        // is scanned for rows whose pk equals that row's ag_index_id and whose
                        // arg_ref equals arg. A later match overwrites an earlier one, and
                        // String.Empty is returned when nothing matches.
                        if (cNull.CheckNullInteger(lob["content_id"]) == (int)content)
                        {
                            using (DataTable targ = lay.Tables[1])
                            {
                                foreach (DataRow rarg in targ.Rows)
                                {
                                    if (cNull.CheckNullInteger(rarg["pk"]) == cNull.CheckNullInteger(lob["ag_index_id"])
                                        && arg == cNull.CheckNull(rarg["arg_ref"]))
                                    {
                                        layoutArgValue = cNull.CheckNull(rarg["arg_value"]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return layoutArgValue;
        }
    }
}
