/*
 * Supports a list-manager criteria search over a school's data: criteria blocks of fields are
 * loaded, turned into criteria XML, saved, and run to fetch or export matching rows.
 * CriteriaLibrary.CriteriaListGet rebuilds Block objects and their Field lists from a flat row
 * set. CriteriaFieldData's static methods pass the selected blocks through GenerateCriteriaXML and
 * then to the provider to search, save criteria or save export criteria. Export runs in two
 * provider calls, fetching a field list and then results into a DataTable, and GetExportFilename
 * names the file from a saved search. Directory holds saved-search rows and wraps their provider
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using System.Data;
using quateBex.nDalInterfaces;
using System.Xml.Linq;
using System.Globalization;
using clEnum;
using System.IO;
using System.Data.SqlClient;
using System.Web;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nIntermediateLM;

namespace sellaRel
{
    namespace nIntermediateLM
    {
        public class Category : BaseObj
        {
        
            #region Properties

            int _id;
            [DALColumn("criteria_category_id")]
            [DataMember]
            public int Id
            {
                get { return _id; }
                set { _id = value; }
            }

            string _name;
            [DataMember]
            [DALColumn("criteria_name")]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            #endregion

        }


        /// <summary>
        /// One criteria block; GenerateCriteriaXML includes only blocks with Selected set, and
        /// takes their values from the Field list.
        /// </summary>
        [KnownType(typeof(Field))]
        public class Block : BaseObj, IBlock
        { 
            
            #region Properties

            int _categoryId;
            [DALColumn("criteria_category_id")]
            [DataMember]
            public int CategoryId
            {
                get { return _categoryId; }
                set { _categoryId = value; }
            }

            string _categoryName;
            [DataMember]
            [DALColumn("category_name")]
            public string CategoryName
            {
                get { return _categoryName; }
                set { _categoryName = value; }
            }

            int _id;
            [DataMember]
            [DALColumn("criteria_block_id")]
            public int Id
            {
                get { return _id; }
                set { _id = value; }
            }

            string _name;
            [DataMember]
            [DALColumn("block_name")]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            int _blockTypeId;
            [DataMember]
            [DALColumn("block_type_id")]
            public int BlockTypeId
            {
                get { return _blockTypeId; }
                set { _blockTypeId = value; }
            }

            string _spName;
            [DataMember]
            [DALColumn("sp_name")]
            public string SPName
            {
                get { return _spName; }
                set { _spName = value; }
            }

            bool _selected;
            [DALColumn("block_is_selected")]
            [DataMember]
            public bool Selected
            {
                get { return _selected; }
                set { _selected = value; }
            }

            /// <summary>
            /// May be null; both GenerateCriteriaXML and CriteriaListGet check for null before
            /// using it.
            /// </summary>
            List<Field> _field;
            [JsonProperty]
            [DALSubInfo(typeof(Field))]
            [DataMember]
            public List<Field> Field
            {
                get { return _field; }
                set { _field = value; }
            }

            #endregion

        }


        /// <summary>
        /// One result row of a criteria search, plus the static search, save and export methods.
        /// </summary>
        [KnownType(typeof(Block))]
        public class CriteriaFieldData : BaseObj
        {
 
            #region Properties

            string _enteringGrade;
            [DataMember]
            [DALColumn("entering_grade")]
            public string EnteringGrade
            {
                get { return _enteringGrade; }
                set { _enteringGrade = value; }
            }

            string _name;
            [DALColumn("full_name_last")]
            [DataMember]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            string _status;
            [DataMember]
            [DALColumn("current_status")]
            public string Status
            {
                get { return _status; }
                set { _status = value; }
            }

            string _city;
            [DALColumn("city")]
            [DataMember]
            public string City
            {
                get { return _city; }
                set { _city = value; }
            }

            string _stateProv;
            [DALColumn("state_prov")]
            [DataMember]
            public string StateProv
            {
                get { return _stateProv; }
                set { _stateProv = value; }
            }

            int _userId;
            [DataMember]
            [DALColumn("user_id")]
            public int UserId
            {
                get { return _userId; }
                set { _userId = value; }
            }

            int _prospectStatus;
            [DataMember]
            [DALColumn("prospect_status")]
            public int ProspectStatus
            {
                get { return _prospectStatus; }
                set { _prospectStatus = value; }
            }

            List<Block> _blocks;
            [JsonProperty]
            [DALSubInfo(typeof(Block))]
            [DataMember]
            public List<Block> Blocks
            {
                get { return _blocks; }
                set { _blocks = value; }
            }

            #endregion


            #region Methods

            public static List<CriteriaFieldData> CriteriaSearchGet(int schoolId, int? searchId, bool? changed, List<Block> data)
            {
                string strCriteria = "";
                List<CriteriaFieldData> criteriaFieldData;

                // Criteria XML is rebuilt only when changed is true or there is no saved search; a
                // null changed counts as false. Example: searchId 5 with changed null sends an
                // empty string with id 5, while searchId null builds XML from data, which must
                // then be non-null.
                if (changed == true || searchId == null)
                {
                    strCriteria = GenerateCriteriaXML(data);
                }

                criteriaFieldData = cCBO.FillList<CriteriaFieldData>(((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId))
                    .CriteriaResultsGet(searchId, strCriteria));
                
                return criteriaFieldData;
            }
            public static DataTable CriteriaExportGet(int schoolId, int userId, int searchId)
            {
                DataTable dt = new DataTable();
                // The string from CriteriaFieldDataExportPop is passed as the second argument of
                // CriteriaResultsGet, in the slot where CriteriaSearchGet passes criteria XML.
                string fieldNames = ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId)).CriteriaFieldDataExportPop(searchId, userId);

                using (IDataReader dr = ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId)).CriteriaResultsGet(searchId, fieldNames))
                {   
                    // DataTable.Load reads all rows, so the returned table stays usable after the
                    // using block disposes the reader.
                    dt.Load(dr);
                }

                return dt;
            }
            public static string GetExportFilename(int schoolId, int loggedInUserId, int id)
            {
                string filename = "Worklist ";

                // id filters to one saved search; only the first entry's name is used.
                List<Directory> workList = Directory.ListManagerDirectoryGet(schoolId, loggedInUserId, id);

                // With a match the name becomes "Worklist " + search name + " " + the short date +
                // ".csv"; without one it is "Worklist " + the date + ".csv". ToShortDateString
                // follows the current culture.
                if(workList.Count > 0)
                filename += workList[0].Name + ' ';
                filename += DateTime.Today.ToShortDateString() + ".csv";

                return filename;
            }
            /// <summary>
            /// Maps result column names to CriteriaFieldData property names; only list 1 is
            /// defined, and any other value yields an empty dictionary.
            /// </summary>
            public static Dictionary<string, string> GetColumnList(int columnList)
            {
                switch (columnList)
                {
                    case 1:
                        return new Dictionary<string, string>
                        {
                            {"full_name_last","Name"},
                            {"current_status","Status"},
                            {"entering_grade","EnteringGrade"},
                            {"city","City"},
                            {"state_prov","StateProv"}
                        };
                    default:
                        return new Dictionary<string, string>();
                }
            }

            public static void UpdateCriteria(int schoolId, int lastModifyUserId, int searchId, List<Block> data)
            {
                string strCriteria = "";

                // An empty list returns before logging or saving; a null list throws
                // NullReferenceException.
                if (data.Count <= 0)
                    return;

                // Can still be an empty string when no block is selected, and that string is what
                // gets saved.
                strCriteria = GenerateCriteriaXML(data);

                cLogger.LogBLAction(schoolId, lastModifyUserId, "CriteriaUpdate", cEnum.ActionType.ScreenAction);

                ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId)).CriteriaFieldDataSave(strCriteria, lastModifyUserId, searchId);

            }

            /// <summary>
            /// Builds a list element with one crit child per qualifying field of each selected
            /// block. Example: selected block 4 with field 2 valued "x" and field 3 empty gives a
            /// single crit with blockId 4, fieldId 2, value "x". An empty input returns "".
            /// </summary>
            private static string GenerateCriteriaXML(List<Block> crit)
            {
                bool blnSelected = false;

                if (crit.Count <= 0)
                    return "";

                XElement xml = new XElement("list");
                XElement field;

                foreach (Block block in crit)
                {
                    if (block.Selected)
                    {
                        blnSelected = true;

                        field = new XElement("crit");
                        field.SetAttributeValue("blockId", block.Id.ToString(CultureInfo.InvariantCulture));

                        if (block.Field != null)
                        {
                            foreach (Field f in block.Field)
                            {
                                // Fields without an id or with a null or empty value are left out;
                                // values are written as attributes, so XElement escapes characters
                                // such as & and quotes.
                                if (f.Id.HasValue && !string.IsNullOrEmpty(f.Value))
                                {
                                    field = new XElement("crit");
                                    field.SetAttributeValue("blockId", block.Id.ToString(CultureInfo.InvariantCulture));
                                    field.SetAttributeValue("fieldId", f.Id.Value.ToString(CultureInfo.InvariantCulture));
                                    field.SetAttributeValue("value", f.Value);
                                    xml.Add(field);
                                }
                            }
                        }
                    }
                }

                // blnSelected records that at least one block was selected; with none, an empty
                // string is returned instead of a list element.
                if (blnSelected)
                {
                    return xml.ToString();
                }
                else
                {
                    return "";
                }
            }

            public static void ExportCriteriaSave(int schoolId, int userId, int searchId, List<Block> data)
            {
                string strCriteria = "";
                
                // Same guard as UpdateCriteria; note the export save takes searchId, userId and
                // criteria in that order, unlike CriteriaFieldDataSave.
                if (data.Count <= 0)
                    return;

                strCriteria = GenerateCriteriaXML(data);

                cLogger.LogBLAction(schoolId, userId, "CriteriaFieldData.SaveExportCriteria", cEnum.ActionType.ScreenAction);
                ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId)).CriteriaFieldDataExportSave(searchId, userId, strCriteria);
            }

            #endregion
        
        }


        [KnownType(typeof(Field))]
        public class CriteriaLibrary : BaseObj
        {
            #region Properties

            List<Block> _block;
            [JsonProperty]
            [DALSubInfo(typeof(Block))]
            [DataMember]
            public List<Block> Block
            {
                get { return _block; }
                set { _block = value; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Each source row is one field of one block. The reader is copied into a DataTable so
            /// the rows can be scanned twice: once by cCBO to make Block objects and again for each
            /// block to gather its fields. A null reader leaves the table empty and the method
            /// returns an empty list.
            /// </summary>
            public static List<Block> CriteriaListGet(int schoolId, int loggedInUserId, int id, int? directoryId)
            {
                List<Block> agg = new List<Block>();
                List<Block> data = new List<Block>();
                int intCurrentId = 0;
                Field field;
                DataTable dt = new DataTable();

                using (IDataReader dr = ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId)).CriteriaListGet(id, directoryId))
                {
                    if (dr != null)
                    {
                        dt.Load(dr);
                    }
                }

                // Gives one Block per row, so a block with three fields appears three times in
                // agg.
                agg = cCBO.FillList<Block>(dt.CreateDataReader(), false);

                foreach (Block ldi in agg)
                {

                    // Duplicates are skipped only against the previous row, so blocks must arrive
                    // grouped by id. Example: row ids 4, 4, 7 return blocks 4 and 7, but 4, 7, 4
                    // return block 4 twice, each with both of its fields. Since intCurrentId
                    // starts at 0, a block with id 0 in the first row is not added.
                    if (ldi.Id != intCurrentId)
                    {
                        data.Add(ldi);

                        // Every row is scanned for each new block, so work grows with blocks times
                        // rows.
                        foreach (DataRow dri in dt.Rows)
                        {

                            // The direct cast throws if criteria_block_id is DBNull or not an int.
                            if ((int)dri["criteria_block_id"] == ldi.Id)
                            {


                                if (ldi.Field == null)
                                {
                                    ldi.Field = new List<Field>();
                                }

                                field = new Field();

                                // A DBNull field id leaves Field.Id without a value, so
                                // GenerateCriteriaXML later leaves that field out; dictionary_id
                                // is handled the same way.
                                if (!System.DBNull.Value.Equals(dri["criteria_field_id"])) field.Id = Convert.ToInt32(dri["criteria_field_id"]);
                                field.BlockId = (int)dri["criteria_block_id"];
                                if (!System.DBNull.Value.Equals(dri["dictionary_id"])) field.DictionaryId = Convert.ToInt32(dri["dictionary_id"]);
                                // DBNull.ToString returns an empty string, so null operator, value
                                // and label become "".
                                field.Operator = dri["operator"].ToString();
                                field.Value = dri["value"].ToString();
                                field.Label = dri["field_label"].ToString();
                                field.FieldTypeId = cNull.CheckNullInteger(dri["field_type_id"]);

                                // The block becomes selected if any of its rows is flagged;
                                // nothing here sets it back to false.
                                if (cNull.CheckNullBoolean(dri["block_is_selected"]))
                                {
                                    ldi.Selected = true;
                                }

                                ldi.Field.Add(field);
                            }
                        }
                    }

                    // Updated for every row, including the skipped duplicates.
                    intCurrentId = ldi.Id;
                }

                return data;
            }
            #endregion
        }
    
        /// <summary>
        /// One saved search in the list manager, with its criteria XML, columns and status.
        /// </summary>
        public class Directory : BaseObj, IDirectory
        {

            #region Properitie

            int? _directoryId;
            [DALColumn("directory_id")]
            [DataMember]
            public int? DirectoryId
            {
                get { return _directoryId; }
                set { _directoryId = value; }
            }

            int? _id;
            [DALColumn("saved_search_id")]
            [DataMember]
            public int? Id
            {
                get { return _id; }
                set { _id = value; }
            }

            string _name;
            [DALColumn("search_name")]
            [DataMember]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            bool _active;
            [DALColumn("active_ind")]
            [DataMember]
            public bool Active
            {
                get { return _active; }
                set { _active = value; }
            }

            DateTime? _lastRunDate;
            [DALColumn("last_run_date")]
            [DataMember]
            public DateTime? LastRunDate
            {
                get { return _lastRunDate; }
                set { _lastRunDate = value; }
            }

            string _modifiedBy;
            [DALColumn("ModifiedBy")]
            [DataMember]
            public string ModifiedBy
            {
                get { return _modifiedBy; }
                set { _modifiedBy = value; }
            }

            string _criteriaXml;
            [DALColumn("search_settings_xml")]
            [DataMember]
            public string CriteriaXml
            {
                get { return _criteriaXml; }
                set { _criteriaXml = value; }
            }

            string _columns;
            [DataMember]
            [DALColumn("search_columns")]
            public string Columns
            {
                get { return _columns; }
                set { _columns = value; }
            }

            #endregion

            #region Methods

            public static List<Directory> ListManagerDirectoryGet(int schoolId, int loggedInUserId, int? Id)
            {
                List<Directory> ss;

                // Passes null as the provider's first argument and Id as the second;
                // GetExportFilename calls this with a saved-search id.
                ss = cCBO.FillList<Directory>(((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId))
                    .ListManagerDirectoryGet(null, Id));

                return ss;
            }

            public static List<Directory> ListManagerListsGet(int schoolId, int directoryId)
            {
                return cCBO.FillList<Directory>(((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolId)).ListManagerListsGet(directoryId));
            }

            protected override int CreateObject(int loggedInUserId)
            {
                // school_id.Value throws if school_id is null; the id returned by ListManagerSave
                // is stored back and returned, and no action is logged, unlike the other saves.
                this.Id = ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(this.school_id.Value)).ListManagerSave(this);
                return this.Id.Value;
            }

            public static void ListManagerDelete(int schoolID, int savedSearchId)
            {
                ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolID)).ListManagerDelete(savedSearchId);
            }

            /// <summary>
            /// Active flag, modifying user and search name all go to the provider in a single call.
            /// </summary>
            public static void ListManagerStatusUpdate(int schoolID, int savedSearchId, bool activeInd, int lastModifyUserID, string searchName)
            {
                ((IDbDataProviderForIntermediateLM)DbProviderFactory.GetDbProvider(schoolID)).ListManagerUpdateStatus(savedSearchId, activeInd, lastModifyUserID, searchName);
            }
            #endregion
        }
    
    } //namespace end

}
