/*
 * Creates, deletes, backs up, refreshes and lists demo sites through the school's database
 * provider, cast to IDbDataProviderForWhConsole. Create searches the provider's result sets for a
 * database name. The other three actions pass the user name and id straight through. The list is
 * filled from a reader by cCBO.FillList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using System.Data;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Web;

namespace sellaRel.nDemo
{
    public class DemoSite
    {
        /// <summary>
        /// Carries two DALColumn names, master_id and siteId; dbname likewise carries master_name
        /// and dbname.
        /// </summary>
        [DataMember]
        [DALColumn("master_id")]
        [DALColumn("siteId")]
        public string siteId { get; set; }

        [DataMember]
        [DALColumn("master_name")]
        [DALColumn("dbname")]
        public string dbname { get; set; }

        [DataMember]
        public Boolean trainingUrl { get; set; }

        /// <summary>
        /// Steps through result sets until one whose first column is named dbname. If none is found
        /// or that set has no row, it throws. From the first value it keeps the text after the last
        /// underscore, so "demo_training_42" gives dbname "42", and trainingUrl true because the
        /// lower-cased check finds "training". With no underscore, LastIndexOf gives -1 and the
        /// whole string is kept.
        /// </summary>
        public static DemoSite Create(int schoolId, string whusername, int whUserId, Boolean sandbox, int? dbVersion, DateTime? freezedate, string purposeString)
        {
            DemoSite item = new DemoSite();
            using(var reader = ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).DemoSiteCreate(whusername, whUserId, sandbox, dbVersion, freezedate, purposeString))
            {
                string colName = reader.GetName(0);
                while(colName!="dbname")
                {
                    if (!reader.NextResult())
                        break;
                    colName = reader.GetName(0);
                }
                if (colName=="dbname" && reader.Read())
                {
                    var v = reader.GetValue(0).ToString();
                    item.dbname = v.Substring(v.LastIndexOf("_") + 1);
                    item.trainingUrl = v.ToLower().Contains("training");
                }
                else
                {
                    throw new Exception("Creation of a new Sandbox/Demo site failed");
                }
            }
            return item;

        }

        public static void Delete(int schoolId, string whusername, int whUserId)
        {
            ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).DemoSiteDelete(whusername, whUserId).Close();
        }

        public static void Backup(int schoolId, string whusername, int whUserId)
        {
            ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).DemoSiteBackup(whusername, whUserId).Close();
        }

        public static void Refresh(int schoolId, string whusername, int whUserId)
        {
            ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).DemoSiteRefresh(whusername, whUserId).Close();
        }

        public static List<DemoSite> GetMasterDbList(int schoolId, int whUserId)
        {
            var list = new List<DemoSite>();
            using (IDataReader reader = ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).DemoSiteMasterList())
            {
                // A null reader leaves the list empty rather than failing.
                if (reader != null)
                {
                    list = cCBO.FillList<DemoSite>(reader);
                }
            }
            return list;
        }
    }
}
