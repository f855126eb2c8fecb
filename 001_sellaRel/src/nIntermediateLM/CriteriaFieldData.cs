/*
 * Runs, saves and exports prospect searches built from criteria blocks. GenerateCriteriaXML is the
 * shared step: it turns the filled fields of the selected blocks into a list XML string.
 * CriteriaSearchGet sends that string with a search id to fetch result rows, UpdateCriteria stores
 * it as the search's criteria, and ExportCriteriaSave stores it as export settings.
 * CriteriaExportGet fetches export field XML from the provider and runs the results call with it
 * into a DataTable. GetExportFilename and GetColumnList supply the export's file name and its
 * column-to-property map.
 */
namespace sellaRel.nIntermediateLM
{
    using quateBex;
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Web;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [KnownType(typeof(Block))]
    [DataContract]
    public class CriteriaFieldData : BaseObj
    {
        #region Properties
        [DataMember]
        [DALColumn("entering_grade")]
        public string EnteringGrade { get; set; }

        [DataMember]
        public string Gender { get; set; }

        [DataMember]
        [DALColumn("full_name_last")]
        public string Name
        { get; set; }

        [DataMember]
        [DALColumn("current_status")]
        public string Status { get; set; }

        [DataMember]
        [DALColumn("city")]
        public string City { get; set; }

        [DataMember]
        [DALColumn("state_prov")]
        public string StateProv { get; set; }

        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("prospect_status")]
        public int ProspectStatus { get; set; }

        [DataMember]
        [DALColumn("sending_school_name")]
        public string CurrentSchool { get; set; }

        [DataMember]
        [DALColumn("boarding_day")]
        public string BoardingDay { get; set; }

        [DataMember]
        [DALColumn("entering_year")]
        public string EnteringYear { get; set; }

        [DataMember]
        [DALColumn("international")]
        public string International { get; set; }

        /// <summary>
        /// Result rows can carry their blocks as sub-items. TypeNameHandling.None keeps Json.NET
        /// type names out of them.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(Block))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.None)]
        public List<Block> Blocks
        {get; set;}
        #endregion
        #region Methods

        /// <summary>
        /// Builds criteria XML from data only when changed is true or searchId is null; a null
        /// changed counts as false. Otherwise xmlData stays an empty string and goes to the
        /// provider with the search id.
        /// </summary>
        public static List<CriteriaFieldData> CriteriaSearchGet(int schoolId, int? searchId, bool? changed, List<Block> data)
        {
            var xmlData = "";
            List<CriteriaFieldData> cResults;

            // For example, searchId 12 with changed false sends (12, ""), while a null searchId
            // sends (null, xml) even when changed is false. If no block is selected, the XML is
            // also an empty string.
            if (changed == true || searchId == null)
            {
                xmlData = GenerateCriteriaXML(data);
            }

            // FillList maps each returned row to a CriteriaFieldData through the DALColumn names.
            cResults = cCBO.FillList<CriteriaFieldData>(DbProviderFactory.GetDbProvider(schoolId).CriteriaResultsGet(searchId, xmlData));

            return cResults;
        }

        /// <summary>
        /// The DataTable is returned undisposed, so the caller owns it; that is what the CA2000
        /// suppression covers.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static DataTable CriteriaExportGet(int schoolId, int userId, int searchId)
        {
            var dtResults = new DataTable();
            // The steps run in this order: the export field XML for this search and user is
            // fetched first, then passed as the criteria string to the same results call that
            // CriteriaSearchGet uses.
            var fieldXml = DbProviderFactory.GetDbProvider(schoolId).CriteriaFieldDataExportPop(searchId, userId);

            using (var dataReader = DbProviderFactory.GetDbProvider(schoolId).CriteriaResultsGet(searchId, fieldXml))
            {
                // Load copies every row into the table before the reader is disposed by the using
                // block.
                dtResults.Load(dataReader);
            }

            return dtResults;
        }

        /// <summary>
        /// Produces "Worklist &lt;search name&gt; &lt;date&gt;.csv" using only the first matching
        /// entry's name. With no match the name is left out, giving "Worklist &lt;date&gt;.csv".
        /// The date is formatted in the current culture's short date form.
        /// </summary>
        public static string GetExportFilename(int schoolId, int loggedInUserId, int id)
        {
            var filename = "Worklist ";
            var searchXList = Directory.ListManagerDirectoryGet(schoolId, loggedInUserId, id);

            if (searchXList.Count > 0)
            {
                filename += searchXList[0].Name + " ";
            }

            filename += DateTime.Today.ToShortDateString() + ".csv";
            return filename;
        }

        /// <summary>
        /// Maps result column names to the property names shown for them. Only list 1 is defined:
        /// the student's name, gender, status, grade, city, state, school, email and phone,
        /// followed by first name, last name, email and phone for parents 1 to 6. Any other number
        /// returns an empty dictionary, never null.
        /// </summary>
        public static Dictionary<string, string> GetColumnList(int columnList)
        {
            Dictionary<string, string> listFields;
            switch (columnList)
            {
                case 1:
                    listFields = new Dictionary<string, string>
                    {
                             {"full_name_last", "Name"}
                            ,{"gender",         "Gender"}
                            ,{"current_status", "Status"}
                            ,{"entering_grade", "EnteringGrade"}
                            ,{"city",           "City"}
                            ,{"state_prov",     "StateProv"}
                            ,{"sending_school_name", "CurrentSchool"}
                            ,{"email",          "Email"}
                            ,{"phone_number",   "HomePhone"}
                            ,{"p1_firstname",   "Parent1FirstName"}
                            ,{"p1_lastname",    "Parent1LastName"}
                            ,{"p1_email",       "Parent1Email"}
                            ,{"p1_phone_number",   "Parent1HomePhone"}
                            ,{"p2_firstname",   "Parent2FirstName"}
                            ,{"p2_lastname",    "Parent2LastName"}
                            ,{"p2_email",       "Parent2Email"}
                            ,{"p2_phone_number", "Parent2HomePhone"}
                            ,{"p3_firstname",   "Parent3FirstName"}
                            ,{"p3_lastname",    "Parent3LastName"}
                            ,{"p3_email",       "Parent3Email"}
                            ,{"p3_phone_number", "Parent3HomePhone"}
                            ,{"p4_firstname",   "Parent4FirstName"}
                            ,{"p4_lastname",    "Parent4LastName"}
                            ,{"p4_email",       "Parent4Email"}
                            ,{"p4_phone_number",   "Parent4HomePhone"}
                            ,{"p5_firstname",   "Parent5FirstName"}
                            ,{"p5_lastname",    "Parent5LastName"}
                            ,{"p5_email",       "Parent5Email"}
                            ,{"p5_phone_number",   "Parent5HomePhone"}
                            ,{"p6_firstname",   "Parent6FirstName"}
                            ,{"p6_lastname",    "Parent6LastName"}
                            ,{"p6_email",       "Parent6Email"}
                            ,{"p6_phone_number",   "Parent6HomePhone"}

                    };
                    break;
                default:
                    listFields = new Dictionary<string, string>();
                    break;
            }
            return listFields;
        }

        /// <summary>
        /// An empty list returns before any provider call. A non-empty list with no selected block
        /// sends an empty string to CriteriaFieldDataSave. A null list throws on Count.
        /// </summary>
        public static void UpdateCriteria(int schoolId, int lastModifyUserId, int searchId, List<Block> data)
        {
            var xmlData = "";

            if (data.Count <= 0)
            {
                return;
            }
            xmlData = GenerateCriteriaXML(data);
            DbProviderFactory.GetDbProvider(schoolId).CriteriaFieldDataSave(xmlData, lastModifyUserId, searchId);
        }

        /// <summary>
        /// Returns an empty string for an empty list or when no block is selected. Otherwise it
        /// returns a list element with one crit child per usable field.
        /// </summary>
        private static string GenerateCriteriaXML(List<Block> crit)
        {
            var foundInputs = false;
            var criteriaXml = new XElement("list");

            if (crit.Count <= 0)
            {
                return "";
            }
            else
            {
                foreach (var block in crit)
                {
                    if (block.Selected == true)
                    {
                        foundInputs = true;

                        var c = new XElement("crit");
                        c.SetAttributeValue("blockId", block.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        if (block.Field != null)
                        {
                            foreach (var f in block.Field)
                            {
                                // A field is written only if it has an id and a non-empty value;
                                // fields failing either test are dropped. For example, selected
                                // block 4 with field 9 = "10" and field 11 = "" yields one
                                // element: crit blockId 4, fieldId 9, value 10.
                                if (f.Id != null && !string.IsNullOrEmpty(f.Value))
                                {
                                    c = new XElement("crit");
                                    c.SetAttributeValue("blockId", block.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    c.SetAttributeValue("fieldId", f.Id.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    c.SetAttributeValue("value", f.Value);
                                    criteriaXml.Add(c);
                                }
                            }
                        }
                    }
                }
            }

            // foundInputs tracks selected blocks, not written fields. So a selected block with no
            // filled fields still returns "<list />" rather than an empty string.
            if (foundInputs)
            {
                return criteriaXml.ToString();
            }

            return "";
        }

        /// <summary>
        /// Uses the same empty-list guard as UpdateCriteria, then stores the XML through
        /// CriteriaFieldDataExportSave for the same search and user pair that CriteriaExportGet
        /// reads with.
        /// </summary>
        public static void ExportCriteriaSave(int schoolId, int userId, int searchId, List<Block> data)
        {
            var xmlData = "";

            if (data.Count <= 0)
            {
                return;
            }

            xmlData = GenerateCriteriaXML(data);
            DbProviderFactory.GetDbProvider(schoolId).CriteriaFieldDataExportSave(searchId, userId, xmlData);
        }
    }
    #endregion
}
