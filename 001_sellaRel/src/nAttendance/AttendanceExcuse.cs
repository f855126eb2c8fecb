/*
 * Maps attendance excuse rows to serializable objects and saves them through the school's data
 * provider. Reads return every excuse visible to the user, and a second read narrows that list to
 * public excuses in memory. Create and update share one save call. Reordering sends a single XML
 * document that describes one category and its excuses. Every instance operation reads school_id,
 * so it must hold a value before a save or delete.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Data;
using System.Xml.Linq;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAttendance;

namespace sellaRel.nAttendance
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(AttendanceExcuse))]
    public class AttendanceExcuse : BaseObj, IAttendanceExcuse
    {
        [DataMember]
        [DALColumn("category_description")]
        public string CategoryDescription { get; set; }

        [DataMember]
        [DALColumn("excuse_category_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("excuse_type_id")]
        public int ExcuseTypeId { get; set; }

        [DataMember]
        [DALColumn("excuse_description")]
        public string ExcuseDescription { get; set; }

        [DataMember]
        [DALColumn("excused_description")]
        public string ExcusedDescription { get; set; }
        
        [DataMember]
        [DALColumn("public_ind")]
        public bool PublicInd { get; set; }

        [DataMember]
        [DALColumn("excused")]
        public int Excused { get; set; }

        [DataMember]
        [DALColumn("final_sort")]
        public int FinalSort { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("inactive_excuse")]
        public bool InactiveExcuse { get; set; }

        [DataMember]
        [DALColumn("has_records")]
        public bool HasRecords { get; set; }

        [DataMember]
        [DALColumn("edit_level")]
        public int EditLevel { get; set; }

        [DataMember]
        [DALColumn("system_ind")]
        public bool SystemInd { get; set; }

        /// <summary>
        /// Remove is the only property with no DALColumn mapping; it travels only with the
        /// serialized object.
        /// </summary>
        [DataMember]
        public bool Remove { get; set; }

        [DataMember]
        [DALColumn("att_type_id")]
        public int AttTypeId { get; set; }

        [DataMember]
        [DALColumn("att_type")]
        public string AttType { get; set; }

        public static List<AttendanceExcuse> AttendanceExcuseGet(int schoolId, int loggedInUserId)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).AttendanceExcuseGet(loggedInUserId);
            return cCBO.FillList<AttendanceExcuse>(rdr);
        }
        /// <summary>
        /// Runs the full query and filters the result in memory, so the provider sees the same
        /// request as AttendanceExcuseGet. An empty full list gives an empty public list.
        /// </summary>
        public static List<AttendanceExcuse> AttendanceExcusePublicGet(int schoolId, int loggedInUserId)
        {
            List<AttendanceExcuse> publicExcuses = AttendanceExcuseGet(schoolId, loggedInUserId);
            return publicExcuses.FindAll(item => item.PublicInd == true);
        }

        /// <summary>
        /// Create and update both go to AttendanceExcuseSave, so the provider works out insert or
        /// update from the object's own fields. The id it returns is passed back unchanged.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            int originTypeCatId = DbProviderFactory.GetDbProvider(this.school_id.Value).AttendanceExcuseSave(this);
            return originTypeCatId;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            int originTypeCatId = DbProviderFactory.GetDbProvider(this.school_id.Value).AttendanceExcuseSave(this);
            return originTypeCatId;
        }

        /// <summary>
        /// Delete ignores the user id and always reports 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).AttendanceExcuseDelete(this);
            return 0;
        }

        /// <summary>
        /// Builds one category element with its sort position and nests one excuse element per
        /// entry. Each excuse's order is its zero-based index in excuseList, so excuses A, B and C
        /// get orders 0, 1 and 2. IndexOf returns the first match, so the same object listed twice
        /// gets the same order both times.
        /// </summary>
        public static void AttendanceExcuseSort(int schoolId, int categoryId, int categorySort, List<AttendanceExcuse> excuseList)
        {
            XElement categoriesXml = new XElement("categories");
            XElement cat = new XElement("category");
            cat.SetAttributeValue("id", categoryId);
            cat.SetAttributeValue("order", categorySort);
            categoriesXml.Add(cat);

            foreach (AttendanceExcuse excuse in excuseList)
            {
                XElement ex = new XElement("excuse");
                ex.SetAttributeValue("id", excuse.ExcuseTypeId);
                ex.SetAttributeValue("order", excuseList.IndexOf(excuse));
                cat.Add(ex);
            }

            // The whole ordering goes out as one XML string, so the category and all its excuses
            // reach the provider in a single call.
            DbProviderFactory.GetDbProvider(schoolId).AttendanceCategorySort(categoriesXml.ToString());
        }
    }
}
