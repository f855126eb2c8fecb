/*
 * Maps attendance excuse rows to objects and saves, deletes and reorders them through the school's
 * attendance data provider. Reads fetch the full excuse list, and the public list is that same
 * result filtered in memory on PublicInd. CreateObject and UpdateObject both call
 * AttendanceExcuseSave, so inserting and updating share one provider method, and all three
 * persistence overrides get the provider from the object's own school_id. AttendanceExcuseSort
 * does not change the objects' fields; it sends the order of the list to the provider as an XML
 * document.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces.nAttendance;

namespace sellaRel.nAttendance
{
    [KnownType(typeof(AttendanceExcuse))]
    [DataContract(Namespace = "")]
    public class AttendanceExcuse : BaseObj, IAttendanceExcuse
    {
        #region Properties

        [DataMember, DALColumn("category_description", DALColumn.Primary.None)]
        public string CategoryDescription { get; set; }

        [DataMember, DALColumn("excuse_category_id", DALColumn.Primary.None)]
        public int CategoryId { get; set; }

        [DataMember, DALColumn("excuse_type_id", DALColumn.Primary.None)]
        public int ExcuseTypeId { get; set; }

        [DataMember, DALColumn("excuse_description", DALColumn.Primary.None)]
        public string ExcuseDescription { get; set; }

        [DataMember, DALColumn("excused_description", DALColumn.Primary.None)]
        public string ExcusedDescription { get; set; }

        [DataMember, DALColumn("public_ind", DALColumn.Primary.None)]
        public bool PublicInd { get; set; }

        [DataMember, DALColumn("excused", DALColumn.Primary.None)]
        public int Excused { get; set; }

        [DataMember, DALColumn("final_sort", DALColumn.Primary.None)]
        public int FinalSort { get; set; }

        [DataMember, DALColumn("sort_order", DALColumn.Primary.None)]
        public int SortOrder { get; set; }

        [DataMember, DALColumn("inactive_excuse", DALColumn.Primary.None)]
        public bool InactiveExcuse { get; set; }

        [DataMember, DALColumn("has_records", DALColumn.Primary.None)]
        public bool HasRecords { get; set; }

        [DataMember, DALColumn("edit_level", DALColumn.Primary.None)]
        public int EditLevel { get; set; }

        [DataMember, DALColumn("system_ind", DALColumn.Primary.None)]
        public bool SystemInd { get; set; }

        /// <summary>
        /// Remove has no DALColumn, so among these properties it is the only data-contract member
        /// without a column mapping.
        /// </summary>
        [DataMember]
        public bool Remove { get; set; }

        #endregion

        #region Business methods

        /// <summary>
        /// Get the list of Attendance Excuse for the given school
        /// </summary>
        /// <param name="schoolId">Id of school</param>
        /// <param name="loggedInUserId">Id of Logged-in user</param>
        /// <returns>List of Excuse</returns>
        public static List<AttendanceExcuse> AttendanceExcuseGet(int schoolId, int loggedInUserId)
        {
            // The provider is chosen by schoolId, and the user id is passed on to the provider's
            // excuse query.
            var provider = (nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<AttendanceExcuse>(provider.AttendanceExcuseGet(loggedInUserId));
        }

        /// <summary>
        /// Get the list of public Attendance Excuse for the given school
        /// </summary>
        /// <param name="schoolId">Id of school</param>
        /// <param name="loggedInUserId">Id of Logged-in user</param>
        /// <returns>List of Excuse</returns>
        public static List<AttendanceExcuse> AttendanceExcusePublicGet(int schoolId, int loggedInUserId)
        {
            // Builds on AttendanceExcuseGet and keeps only items with PublicInd true, so it runs
            // the same query plus an in-memory FindAll; an empty source gives an empty list.
            return AttendanceExcuseGet(schoolId, loggedInUserId).FindAll(delegate(AttendanceExcuse item)
                                                                             {
                                                                                 return item.PublicInd;
                                                                             });
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id must have a value, because Nullable.Value throws InvalidOperationException
            // when it is null, before anything is logged or saved.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AttendanceExcuse.CreateObject", cEnum.ActionType.DataMapping);
            return ((nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(school_id.Value)).AttendanceExcuseSave(this);
        }

        /// <summary>
        /// Matches CreateObject except for the logged action name; create and update go through the
        /// same AttendanceExcuseSave call and return its int result.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AttendanceExcuse.UpdateObject", cEnum.ActionType.DataMapping);
            return ((nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(school_id.Value)).AttendanceExcuseSave(this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AttendanceExcuse.DeleteObject", cEnum.ActionType.DataMapping);
            ((nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(school_id.Value)).AttendanceExcuseDelete(this);
            // Returns 0 whatever the provider's delete did, so the result carries no id or count.
            return 0;
        }

        /// <summary>
        /// Using XML to save from List
        /// </summary>
        /// <param name="schoolId">context school id</param>
        /// <param name="excuseList">list of excuse</param>
        public static void AttendanceExcuseSort(int schoolId, int categoryId, int categorySort, List<AttendanceExcuse> excuseList)
        {
            // The document has the form categories, then one category element with id and order,
            // then one excuse element with id and order for each item in the list.
            XElement el = new XElement("categories");
            XElement el1;

            // Add category
            XElement el2 = new XElement("category");
            el2.SetAttributeValue("id", categoryId);
            el2.SetAttributeValue("order", categorySort);
            el.Add(el2);

            foreach (var i in excuseList) // step foreach excuse
            {
                el1 = new XElement("excuse");
                el1.SetAttributeValue("id", i.ExcuseTypeId);
                // The order attribute is the item's zero-based position as found by IndexOf, so
                // the list order sets the new sort; for example, excuse types [7, 4] give type 7
                // order 0 and type 4 order 1.
                el1.SetAttributeValue("order", excuseList.IndexOf(i));
                el2.Add(el1);
            }

            var provider = (nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId);
            // The XML goes to the provider as a string; an empty excuseList still sends the
            // category with its order and no excuse elements.
            provider.AttendanceCategorySort(el.ToString());
        }
        #endregion
    }
}
