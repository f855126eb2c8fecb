/*
 * Lists role-change audit rows (user, role, date of change, operation) for a set of roles from a
 * start date onward. RoleAuditList logs the view and packs the role ids into a small XML string.
 * It passes that string, the viewer and the start date to the school's provider. It then maps each
 * reader row onto the DALColumn-tagged properties and stamps the school id on every result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nUserManagement
{
    public class RoleAudit : BaseObj
    {
        private int _userId;
        [DALColumn("user_id")]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private int _roleId;
        [DALColumn("role_id")]
        public int RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        private DateTime _dateOfChange;
        [DALColumn("date_of_change")]
        public DateTime DateOfChange
        {
            get { return _dateOfChange; }
            set { _dateOfChange = value; }
        }

        private string _operation;
        [DALColumn("operation")]
        public string Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        public static List<RoleAudit> RoleAuditList(int schoolId, int loggedInUserId, List<int> roles, DateTime startDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RoleAuditList", ActionType.View);
            // The provider takes the role filter as a single XML string, not as a list.
            string rolesXml = ConvertRoleIdsToXml(roles);
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).RoleAuditList(loggedInUserId, rolesXml, startDate);
            // FillList builds one RoleAudit per reader row, filling properties by the column names
            // in their DALColumn tags.
            cList<RoleAudit> auditList = cCBO.FillList<RoleAudit>(dr);

            // Each row carries the school it came from, because the reader does not supply
            // school_id.
            foreach (RoleAudit ra in auditList)
            {
                ra.school_id = schoolId;
            }
            return auditList;
        }

        /// <summary>
        /// Builds &lt;d&gt;&lt;r&gt;id&lt;/r&gt;...&lt;/d&gt;, so roles [3, 7] give
        /// "&lt;d&gt;&lt;r&gt;3&lt;/r&gt;&lt;r&gt;7&lt;/r&gt;&lt;/d&gt;" and an empty list gives
        /// "&lt;d&gt;&lt;/d&gt;". The ids are ints, so they need no XML escaping.
        /// </summary>
        private static string ConvertRoleIdsToXml(List<int> roles)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<d>");
            foreach (int roleId in roles)
            {
                xml.Append("<r>" + roleId + "</r>");
            }
            xml.Append("</d>");

            return xml.ToString();
        }
    }
}
