/*
 * Fetches role-change audit rows for a set of roles from a start date onward. RoleAuditList packs
 * the role ids into a small XML string and passes it, with the viewer id, to the school's
 * provider. It then maps each row onto a RoleAudit and stamps the school id on every item.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Data;

using quateBex;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// 
	/// </summary>
	[DataContract]
	public class RoleAudit : BaseObj
	{
		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("user_id")]
		public int UserId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("role_id")]
		public int RoleId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("date_of_change")]
		public DateTime DateOfChange { get; set; }

        /// <summary>
        /// 
        /// </summary>
		[DataMember]
		[DALColumn("operation")]
		public string Operation { get; set; }

		/// <summary>
		/// 
		/// </summary>
        public static List<RoleAudit> RoleAuditList(int schoolId, int loggedInUserId, List<int> roles, DateTime startDate) 
        {
            // Example: roles [3, 7] become "<d><r>3</r><r>7</r></d>". An empty list gives
            // "<d></d>", and a null list throws inside the foreach.
            string rolesXml = ConvertRoleIdsToXml(roles);

			IDbDataProviderForRole provider = (IDbDataProviderForRole)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.RoleAuditList(loggedInUserId, rolesXml, startDate);
			cList<RoleAudit> result = cCBO.FillList<RoleAudit>(dr);
            foreach (RoleAudit ra in result)
            {
                // Each item takes its school id from the argument, not from the reader.
                ra.school_id = schoolId;
            }
			return result;
        }

        private static string ConvertRoleIdsToXml(List<int> roles)
        {
            StringBuilder roleIdsXml = new StringBuilder();
            roleIdsXml.Append("<d>");
            foreach (int roleId in roles)
            {
                roleIdsXml.Append("<r>" + roleId + "</r>");
            }
            roleIdsXml.Append("</d>");
            return roleIdsXml.ToString();
        }
	}	
}
