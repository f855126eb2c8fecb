/*
 * Represents an attendance excuse category together with its excuse types, loaded from and saved
 * to the school's data provider. Reads map one DataSet twice, once into excuses and once into
 * categories, and then attach each excuse to its category. Saves turn ExcuseList into an XML
 * string in ExcuseXml and pass the whole object to the provider. A separate static call sends only
 * the ids and sort orders of categories and excuses as XML.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace sellaRel.nAttendance
{
    public class AttendanceCategory : BaseObj, IAttendanceCategory
    {
        [DataMember]
        [DALColumn("category_description")]
        public string CategoryDescription { get; set; }

        [DataMember]
        [DALColumn("excuse_category_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("category_sort")]
        public int CategorySort { get; set; }

        [DataMember]
        [DALColumn("category_inactive")]
        public bool CategoryInactive { get; set; }

        [DataMember]
        [DALColumn("system_ind")]
        public bool SystemInd { get; set; }

        [DataMember]
        [DALColumn("edit_level")]
        public int EditLevel { get; set; }

        /// <summary>
        /// Must be non-null before saving or sorting, because GenerateXml and
        /// AttendanceCategorySort iterate it.
        /// </summary>
        [DataMember]
        public List<AttendanceExcuse> ExcuseList {get; set;}

        /// <summary>
        /// Filled by GenerateXml just before each create or update; it is not read from the
        /// database.
        /// </summary>
        public string ExcuseXml { get; set; }

        /// <summary>
        /// Builds one excuse element per ExcuseList entry, with its id, description, excused flag,
        /// order, public flag, inactive flag and remove flag as attributes.
        /// </summary>
        public void GenerateXml()
        {
            XElement excuse_list = new XElement ("excuses");
            foreach(AttendanceExcuse excuse in ExcuseList)
            {
                XElement excuse_node = new XElement ("excuse");
                excuse_node.SetAttributeValue ("id", excuse.ExcuseTypeId);
                excuse_node.SetAttributeValue ("dscrp", excuse.ExcuseDescription);
                excuse_node.SetAttributeValue ("excused", excuse.Excused);
                excuse_node.SetAttributeValue ("order", excuse.SortOrder);
                excuse_node.SetAttributeValue ("public_ind", excuse.PublicInd);
                excuse_node.SetAttributeValue ("inactive", excuse.InactiveExcuse);
                excuse_node.SetAttributeValue ("rmv", excuse.Remove);
                excuse_list.Add (excuse_node);
            }
            ExcuseXml = excuse_list.ToString ();
        }

        /// <summary>
        /// Passing 0 to the provider requests the list of all categories, not a single id.
        /// </summary>
        public static List<AttendanceCategory> AttendanceCategoryList(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction (schoolId, loggedInUserId, "AttendanceCategory.AttendanceCategoryList", clEnum.cEnum.ActionType.Read);
            var categories = new List<AttendanceCategory> ();
            using (DataSet ds = ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider (schoolId)).AttendanceCategoryList (0))
            {
                // A new reader is made for each FillList, because a data reader reads forward only
                // and is used up by the first mapping.
                List<AttendanceExcuse> excuseList = cCBO.FillList<AttendanceExcuse> (ds.CreateDataReader ());
                // Category rows repeat once per joined excuse, so grouping by CategoryId and
                // taking First keeps one object per category.
                var catList = cCBO.FillList<AttendanceCategory> (ds.CreateDataReader ())
                        .GroupBy (x => x.CategoryId)
                        .Select (x => x.First ());
                foreach (AttendanceCategory category in catList)
                {
                    // Example: rows (cat 3, excuse 7), (cat 3, excuse 9), (cat 5, excuse 0) give
                    // category 3 excuses 7 and 9; category 5 gets none, since ExcuseTypeId 0 is
                    // dropped.
                    category.ExcuseList = new List<AttendanceExcuse> (excuseList.Where (x => x.ExcuseTypeId > 0 && category.CategoryId == x.CategoryId));
                    categories.Add (category);
                }
            }
            return categories;
        }

        /// <summary>
        /// The excuse filter checks only ExcuseTypeId &gt; 0, not the category, so it depends on
        /// the provider returning rows for CategoryId alone.
        /// </summary>
        public static AttendanceCategory AttendanceCategoryGet(int schoolId, int loggedInUserId, int CategoryId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AttendanceCategory.AttendanceCategoryGet", clEnum.cEnum.ActionType.Read);
            AttendanceCategory category;
            using(DataSet ds = ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider (schoolId)).AttendanceCategoryList (CategoryId))
            {
                category = cCBO.FillType<AttendanceCategory> (ds.CreateDataReader ());
                category.ExcuseList = cCBO.FillList<AttendanceExcuse> (ds.CreateDataReader ()).Where (x => x.ExcuseTypeId > 0).ToList ();
            }
            return category;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AttendanceCategory.CreateObject", clEnum.cEnum.ActionType.Write);
            // ExcuseXml has to be regenerated before the save so that it matches the current
            // ExcuseList.
            GenerateXml();
            return ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(school_id.Value)).AttendanceCategorySave(this);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AttendanceCategory.UpdateObject", clEnum.cEnum.ActionType.Write);
            GenerateXml();
            // Create and update share one provider save; the provider's return value is passed
            // back.
            return ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(school_id.Value)).AttendanceCategorySave(this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AttendanceCategory.DeleteObject", clEnum.cEnum.ActionType.Write);
            ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider (school_id.Value)).AttendanceCategoryDelete(this);
            // Returns 0 regardless of the provider's result.
            return 0;
        }

        /// <summary>
        /// Sends a single XML document of category ids and orders, each with nested excuse ids and
        /// orders, so all sort orders are sent in one provider call.
        /// </summary>
        public static void AttendanceCategorySort(int schoolId, List<AttendanceCategory> categoryList)
        {
            XElement category_list = new XElement ("categories");
            foreach(AttendanceCategory category in categoryList)
            {
                XElement category_node = new XElement ("category");
                category_node.SetAttributeValue ("id", category.CategoryId);
                category_node.SetAttributeValue ("order", category.CategorySort);
                if (category.ExcuseList.Count > 0)
                {
                    foreach(AttendanceExcuse excuse in category.ExcuseList)
                    {
                        XElement excuse_node = new XElement ("excuse");
                        excuse_node.SetAttributeValue ("id", excuse.ExcuseTypeId);
                        excuse_node.SetAttributeValue ("order", excuse.SortOrder);
                        category_node.Add (excuse_node);
                    }
                }
                category_list.Add (category_node);
            }
            ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId)).AttendanceCategorySort (category_list.ToString ());
        }
    }
}
