/*
 * Reads per-user-type content access for a group and keeps only the rows where the logged-in user
 * is a member. GroupContentAccessGet walks the first table of the provider's DataSet. It builds
 * one object per qualifying row from that row's user type and content columns.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDbProvider_cMSSql;
using quateBex.nDalInterfaces;
using System.Data;
using clEnum.cEnum;

namespace sellaRel.nGroups
{
    public class GroupContentAccess : BaseObj
    {
        #region Variables

        private int _userTypeId;
        private string _contentAccess;

        #endregion

        #region Properties

        public int UserTypeId
        {
            get { return _userTypeId; }
            set { _userTypeId = value; }
        }

        public string ContentAccess
        {
            get { return _contentAccess; }
            set { _contentAccess = value; }
        }

        #endregion

        #region Constructors

        public GroupContentAccess() { }

        public GroupContentAccess(int userTypeId, 
                                    string contentAccess)
        {
            this.UserTypeId = userTypeId;
            this.ContentAccess = contentAccess;
        }

        #endregion

        #region Public Static Functions

        public static List<GroupContentAccess> GroupContentAccessGet(int schoolId, int loggedInUserId, int agId)
        {
            List<GroupContentAccess> colContentAccess = new List<GroupContentAccess>();

            using (DataSet dst = ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).GroupContentAccessGet(loggedInUserId, agId))
            {
                using (DataTable dt = dst.Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The direct (int) casts need user_is_member and user_type_id to be
                        // non-null ints, or they throw InvalidCastException. The content column
                        // instead passes through cNull.CheckNull.
                        if ((int)dr["user_is_member"] == 1)
                        {
                            colContentAccess.Add(new GroupContentAccess((int)dr["user_type_id"], cNull.CheckNull(dr["content"])));
                        }
                    }
                }
            }
            // An empty list is returned when no row has user_is_member equal to 1.
            return colContentAccess;
        }

        #endregion
    }
}
