/*
 * Represents a saved search list: its directory, name, active flag, last run, editor, criteria XML
 * and column list. It passes reads, saves, deletes and status changes to the school's database
 * provider. Reads come back as row sets mapped through the DALColumn names. Saving goes through
 * CreateObject, which hands the whole object to the provider and keeps the id it returns.
 */
namespace sellaRel.nIntermediateLM
{
    #region
    using quateBex;
    using global::Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Web;
    using System.Xml.Serialization;
    #endregion
    [DataContract]
    public class Directory : BaseObj, quateBex.nBusObjInterfaces.nIntermediateLM.IDirectory
    {
        #region Properties
        [DataMember]
        [DALColumn("directory_id")]
        public int? DirectoryId
        { get; set; }

        [DataMember]
        [DALColumn("saved_search_id")]
        public int? Id
        { get; set; }

        [DataMember]
        [DALColumn("search_name")]
        public string Name
        { get; set; }

        [DataMember]
        [DALColumn("active_ind")]
        public bool Active
        { get; set; }

        [DataMember]
        [DALColumn("last_run_date")]
        public DateTime? LastRunDate
        { get; set; }

        [DataMember]
        [DALColumn("modified_by")]
        public string ModifiedBy
        { get; set; }

        [DataMember]
        [DALColumn("search_settings_xml")]
        public string CriteriaXml
        { get; set; }

        [DataMember]
        [DALColumn("search_columns")]
        public string Columns
        { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Passes null as the provider's first argument and Id as the second. GetExportFilename
        /// calls this with a search id and reads only the first entry.
        /// </summary>
        public static List<Directory> ListManagerDirectoryGet(int schoolId, int loggedInUserId, int? Id)
        {
            List<Directory> list = cCBO.FillList<Directory>(DbProviderFactory.GetDbProvider(schoolId).ListManagerDirectoryGet(null, Id));

            return list;
        }

        public static List<Directory> ListManagerListsGet(int schoolId, int directoryId)
        {
            return cCBO.FillList<Directory>(DbProviderFactory.GetDbProvider(schoolId).ListManagerListsGet(directoryId));
        }

        /// <summary>
        /// school_id from BaseObj must be set before saving, because .Value throws on null. The id
        /// the provider returns is stored in Id and returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            Id = DbProviderFactory.GetDbProvider(school_id.Value).ListManagerSave(this);

            return Id.Value;
        }

        public static void ListManagerDelete(int schoolID, int savedSearchId)
        {
            DbProviderFactory.GetDbProvider(schoolID).ListManagerDelete(savedSearchId);
        }

        /// <summary>
        /// The active flag and the search name go to the provider together in one call.
        /// </summary>
        public static void ListManagerStatusUpdate(int schoolID, int savedSearchId, bool activeInd, int lastModifyUserID, string searchName)
        {
            DbProviderFactory.GetDbProvider(schoolID).ListManagerUpdateStatus(savedSearchId, activeInd, lastModifyUserID, searchName);
        }
        #endregion
    }
}
