/*
 * Lists the role data exports and builds a single export as a table. ExportListGet maps the
 * provider's export summary rows into objects that give, for each role, its last export date, the
 * user and the record count. ExportGet runs the export for one role and loads the reader into a
 * new DataTable, and the caller becomes its owner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions.SmartTuition;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions.SmartTuition
{
    [System.Runtime.Serialization.DataContract]
        public class SmartSsoExport : BaseObj, ISmartSsoExport
    {
        #region Properties
        [DALColumn("role_id")]
        [System.Runtime.Serialization.DataMember]
        public int RoleId { get; set; }

        [DALColumn("role_description")]
        [System.Runtime.Serialization.DataMember]
        public string RoleDescription { get; set; }

        [DALColumn("export_description")]
        [System.Runtime.Serialization.DataMember]
        public string ExportDescription { get; set; }

        [DALColumn("last_export_date")]
        [System.Runtime.Serialization.DataMember]
        public DateTime? LastExportDate { get; set; }


        [DALColumn("last_export_user_id")]
        [System.Runtime.Serialization.DataMember]
        public int? LastExportUserId { get; set; }

        [DALColumn("last_export_user")]
        [System.Runtime.Serialization.DataMember]
        public string LastExportUser { get; set; }

        /// <summary>
        /// This is filled from the export_records column, which is the number of rows in the role's
        /// last export.
        /// </summary>
        [DALColumn("export_records")]
        [System.Runtime.Serialization.DataMember]
        public int RecordCount { get; set; }
        #endregion

        #region Functions()
        public static List<SmartSsoExport> ExportListGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<SmartSsoExport>(((IDbDataProviderForSmartTuition)DbProviderFactory.GetDbProvider(schoolId)).SmartSsoExportListGet());
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static DataTable ExportGet(int schoolId, int loggedInUserId, int roleId)
        {
            var rtn = new DataTable();
            // The reader is disposed as soon as Load finishes, but the table is handed on to the
            // caller. That is why the dispose warning is suppressed. The table's columns come from
            // the reader's schema, so their shape is set by the provider for each roleId.
            using (IDataReader dr = ((IDbDataProviderForSmartTuition)DbProviderFactory.GetDbProvider(schoolId)).SmartSsoExportGenerate(loggedInUserId, roleId))
            {
                rtn.Load(dr);
            }
            return rtn;
        }
        #endregion
    }
}
