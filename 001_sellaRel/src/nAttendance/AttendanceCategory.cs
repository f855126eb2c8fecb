/*
 * Loads, saves and reorders excuse categories, each holding the excuses that belong to it. A
 * category and its excuses are read from one data set as two passes over the same rows. On save,
 * the excuse list is flattened into an XML string that travels with the category to the data
 * provider. Sorting sends only ids and order numbers for categories and their excuses in a single
 * XML document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using quateBex;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nAttendance;

namespace sellaRel.nAttendance
{
    [DataContract]
    public class AttendanceCategory : BaseObj, IAttendanceCategory
    {

        [DALColumn("category_description")]
        [DataMember]
        public string CategoryDescription { get; set; }

        [DALColumn("excuse_category_id")]
        [DataMember]
        public int CategoryId { get; set; }

        [DALColumn("category_sort")]
        [DataMember]
        public int CategorySort { get; set; }

        [DALColumn("category_inactive")]
        [DataMember]
        public bool CategoryInactive { get; set; }

        [DataMember]
        [DALColumn("system_ind")]

        public bool SystemInd { get; set; }

        [DALColumn("edit_level")]
        [DataMember]
        public int EditLevel { get; set; }

        /// <summary>
        /// Must be non-null before GenerateXml, a save or AttendanceCategorySort runs, since each
        /// of them enumerates it.
        /// </summary>
        [DataMember]
        public List<AttendanceExcuse> ExcuseList { get; set; }

        /// <summary>
        /// Set only by GenerateXml, so it reflects ExcuseList as of the last call and not later
        /// edits.
        /// </summary>
        public string ExcuseXml { get; set; }

        /// <summary>
        /// Writes one excuse element per excuse into an excuses root; an empty ExcuseList gives
        /// just an empty excuses element.
        /// </summary>
        public void GenerateXml()
        {
            XElement xml = new XElement("excuses");

            foreach (AttendanceExcuse e in ExcuseList)
            {
                XElement ex = new XElement("excuse");
                ex.SetAttributeValue("id", e.ExcuseTypeId);
                ex.SetAttributeValue("dscrp", e.ExcuseDescription);
                ex.SetAttributeValue("excused", e.Excused);
                ex.SetAttributeValue("order", e.SortOrder);
                ex.SetAttributeValue("public_ind", e.PublicInd);
                ex.SetAttributeValue("inactive", e.InactiveExcuse);
                ex.SetAttributeValue("rmv", e.Remove);
                // A zero AttTypeId is sent as 2, so an excuse with no type set still carries a
                // non-zero type; any other value passes through unchanged.
                ex.SetAttributeValue("type", (e.AttTypeId == 0 ? 2 : e.AttTypeId));

                xml.Add(ex);
            }
            ExcuseXml = xml.ToString();

        }

        public static List<AttendanceCategory> AttendanceCategoryList(int schoolId, int loggedInUserId)
        {
            List<AttendanceCategory> acList = new List<AttendanceCategory>();
            // Passing 0 as the category id asks for the general list; the same rows are read twice
            // below, once as excuses and once as categories.
            using (var ds = DbProviderFactory.GetDbProvider(schoolId).AttendanceCategoryList(0))
            {
                List<AttendanceExcuse> exList = cCBO.FillList<AttendanceExcuse>(ds.CreateDataReader());
                // The rows can repeat a category once per excuse, so grouping by CategoryId and
                // taking the first row keeps one object per category; with rows for category 3
                // holding excuses 10 and 11, one category 3 results.
                foreach (AttendanceCategory ac in from x in cCBO.FillList<AttendanceCategory>(ds.CreateDataReader())
                                                  group x by x.CategoryId
                                                      into g
                                                      select g.First())
                {
                    // Rows with ExcuseTypeId of 0 or less are left out, so a category row without
                    // an excuse gives an empty list rather than a blank excuse.
                    ac.ExcuseList = new List<AttendanceExcuse>(from x in exList
                                                               where x.ExcuseTypeId > 0
                                                               && ac.CategoryId == x.CategoryId
                                                               select x);
                    acList.Add(ac);
                }

            }
            return acList;
        }

        public static AttendanceCategory AttendanceCategoryGet(int schoolId, int loggedInUserId, int CategoryId)
        {
            AttendanceCategory ac;
            using (var ds = DbProviderFactory.GetDbProvider(schoolId).AttendanceCategoryList(CategoryId))
            {
                // The category fields come from the rows, and the excuse list is then filled from
                // the same rows with the ExcuseTypeId filter used in the list method.
                ac = cCBO.FillType<AttendanceCategory>(ds.CreateDataReader());
                ac.ExcuseList = cCBO.FillList<AttendanceExcuse>(ds.CreateDataReader()).Where(x => x.ExcuseTypeId > 0).ToList();
            }
            return ac;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // The XML is rebuilt just before saving so that the provider receives the current
            // ExcuseList; school_id must have a value or .Value throws.
            GenerateXml();
            return DbProviderFactory.GetDbProvider(school_id.Value).AttendanceCategorySave(this);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            GenerateXml();
            return DbProviderFactory.GetDbProvider(school_id.Value).AttendanceCategorySave(this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).AttendanceCategoryDelete(this);
            // Always returns 0, whatever the provider did.
            return 0;
        }

        /// <summary>
        /// Only ids and order numbers are written; descriptions and flags are not sent, so this
        /// changes ordering alone.
        /// </summary>
        public static void AttendanceCategorySort(int schoolId, List<AttendanceCategory> categoryList)
        {
            XElement xml = new XElement("categories");

            foreach (AttendanceCategory c in categoryList)
            {
                XElement xc = new XElement("category");
                xc.SetAttributeValue("id", c.CategoryId);
                xc.SetAttributeValue("order", c.CategorySort);
                // An empty excuse list leaves the category element with no children; a null list
                // throws here.
                if (c.ExcuseList.Count > 0)
                {
                    foreach (AttendanceExcuse e in c.ExcuseList)
                    {
                        XElement ex = new XElement("excuse");
                        ex.SetAttributeValue("id", e.ExcuseTypeId);
                        ex.SetAttributeValue("order", e.SortOrder);
                        xc.Add(ex);
                    }

                }
                xml.Add(xc);
            }

            DbProviderFactory.GetDbProvider(schoolId).AttendanceCategorySort(xml.ToString());
        }

    }
}
