/*
 * Loads, assembles and saves the section items of an online application form. SectionItemGet reads
 * two result tables from the provider. Table 0 becomes the section items, each with an element
 * attachment. Table 1 gives one row per field or element, which is built into a FieldElementItem
 * holding a FieldItem, an ElementItem and a FieldData, then attached to the matching section item.
 * Fields that name a stored procedure get a lookup list: built in code, reused from a per-call
 * cache keyed by procedure name, or fetched through DataDirectResult.GetList. The other statics
 * validate contract sections, delete an item and save item positions as XML. The Create and Update
 * overrides save through the provider, and the update also renames and moves header image files.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using sellaRel.nTools;
using quateBex;
using System.Data;
using Newtonsoft.Json;
using sellaRel.nBlExceptions;
using clEnum;
using System.Runtime.Serialization;
using System.Xml;
using System.Runtime;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDataDirect;
using quateBex.nDalInterfaces;
using sellaRel.nDataDirect;
using sellaRel.nAdmissions;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Globalization;
using System.Linq;

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// KnownType lets DataContractSerializer recognise ElementItem and FieldBlockItem as the
    /// runtime types behind the interface-typed ElementItem and FieldBlockItem properties, and
    /// Namespace "" keeps the serialized elements out of any XML namespace.
    /// </summary>
    [KnownType(typeof(sellaRel.nOnlineApplication.ElementItem))]
    [KnownType(typeof(sellaRel.nOnlineApplication.FieldBlockItem))]
    [DataContract(Namespace = "")]

    public class SectionItem : BaseObj, ISectionItem
    {
        /// <summary>
        /// Nullable backing fields let an unfilled column stay null instead of reading as zero or
        /// false, so properties marked NullValueHandling.Ignore are left out of the JSON when
        /// unset.
        /// </summary>
        private int? _applicationFormId;
        private int? _formTypeId;
        private int? _sectionId;
        private int? _sectionItemId;
        private int? _blockInstances;
        private int? _blockRequired;
        private int? _blockMultiple;
        private bool? _allowAddAnother;
        private string _appendBlockName;
        /// <summary>
        /// Position is a byte, so it holds 0 to 255; GenerateSectionItemXml writes it as
        /// new_position.
        /// </summary>
        private byte? _position;
        private byte? _locked;
        private int? _lockedType;
        private bool? _valid;
        /// <summary>
        /// Unlike most fields here this is a plain bool, so it reads false until the ok_to_edit
        /// column fills it.
        /// </summary>
        private bool _isSectionEditable;
        private string _additionalBlockDesc;
        private bool? _preview;
        private List<FieldElementItem> _fieldElementItems;
        private IElementItem _elementItem;
        /// <summary>
        /// Backs the FieldBlockItem property.
        /// </summary>
        private IFieldBlockItem _fieldStudentBlockItem;
        private int? _userId;

        /// <summary>
        /// DALColumn names the result column each property is matched to when cCBO.FillList maps
        /// rows onto SectionItem.
        /// </summary>
        [DataMember]
        [DALColumn("oa_application_form_id")]
        public int? ApplicationFormId
        {
            get { return _applicationFormId; }
            set { _applicationFormId = value; }
        }

        [DALColumn("oa_form_type_id")]
        [DataMember]
        public int? FormTypeId
        {
            get { return _formTypeId; }
            set { _formTypeId = value; }
        }

        [DataMember]
        [DALColumn("oa_section_id")]
        public int? ApplicationSectionId
        {
            get { return _sectionId; }
            set { _sectionId = value; }
        }

        /// <summary>
        /// NullValueHandling.Ignore drops user_id from the JSON whenever it is null.
        /// </summary>
        [DALColumn("user_id")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [DataMember]
        public int? userId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [DataMember]
        [DALColumn("oa_section_item_id")]
        public int? SectionItemId
        {
            get { return _sectionItemId; }
            set { _sectionItemId = value; }
        }

        [DALColumn("block_instances")]
        [DataMember]
        public int? SectionBlockInstances
        {
            get { return _blockInstances; }
            set { _blockInstances = value; }
        }

        [DataMember]
        [DALColumn("block_required")]
        public int? BlockRequired
        {
            get { return _blockRequired; }
            set { _blockRequired = value; }
        }
        [DataMember]
        [DALColumn("multiple_ind")]
        public int? MultipleBlockInd
        {
            get { return _blockMultiple; }
            set { _blockMultiple = value; }
        }
        [DataMember]
        [DALColumn("allow_add_another")]
        public bool? AllowAddAnother
        {
            get { return _allowAddAnother; }
            set { _allowAddAnother = value; }
        }
        /// <summary>
        /// With both NullValueHandling and DefaultValueHandling set to Ignore, a null
        /// AppendBlockName is left out of the JSON entirely.
        /// </summary>
        [DataMember]
        [DALColumn("append_block_name")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string AppendBlockName
        {
            get { return _appendBlockName; }
            set { _appendBlockName = value; }
        }

        [DALColumn("section_block_position")]
        [DataMember]
        public byte? Position
        {
            get { return _position; }
            set { _position = value; }
        }

        [DataMember]
        [DALColumn("section_locked")]
        public byte? Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [DALColumn("locked_type")]
        public int? LockedType
        {
            get { return _lockedType; }
            set { _lockedType = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [DataMember]
        [DALColumn("valid")]
        public bool? Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        [DataMember]
        [DALColumn("ok_to_edit")]
        public bool IsSectionEditable
        {
            get { return _isSectionEditable; }
            set { _isSectionEditable = value; }
        }

        [DALColumn("additional_block_desc")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string AdditionalBlockDesc
        {
            get { return _additionalBlockDesc; }
            set { _additionalBlockDesc = value; }
        }

        [DataMember]
        [DALColumn("preview")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Preview
        {
            get { return _preview; }
            set { _preview = value; }
        }


        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write a $type entry for each object. This lets
        /// values held through interfaces, such as ElementItem and FieldBlockItem, be rebuilt as
        /// their concrete classes when read back.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        [DALSubInfo(typeof(FieldElementItem))]
        public List<FieldElementItem> FieldElementItems
        {
            get { return _fieldElementItems; }
            set { _fieldElementItems = value; }
        }

        [DALSubInfo(typeof(ElementItem))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IElementItem ElementItem
        {
            get { return _elementItem; }
            set { _elementItem = value; }
        }

        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(FieldBlockItem))]
        [DataMember]
        public IFieldBlockItem FieldBlockItem
        {
            get { return _fieldStudentBlockItem; }
            set { _fieldStudentBlockItem = value; }
        }

        /// <summary>
        /// These overrides pass values straight through to the _insert_date, _modified_date,
        /// _last_modify_user_id and _fieldsToNull fields with no conversion.
        /// </summary>
        public override DateTime? insert_date
        {
            get
            {
                return  _insert_date;
            }
            set
            {
                _insert_date = value;
            }
        }

        public override DateTime? modified_date
        {
            get
            {
                return  _modified_date;
            }
            set
            {
                _modified_date = value;
            }
        }

        public override int? last_modify_user_id
        {
            get
            {
                return _last_modify_user_id;
            }
            set
            {
                _last_modify_user_id = value;
            }
        }

        public override List<string> FieldsToNull
        {
            get
            {
                return _fieldsToNull;
            }
            set
            {
                _fieldsToNull = value;
            }
        }

        /// <summary>
        /// Every assignment goes through StringUtility.ScrubText, so the stored value is the
        /// scrubbed text rather than the raw input, and the getter returns it unchanged.
        /// </summary>
        public string vendor_external_id
        {
            get { return _vendorExternalId; }
            set { _vendorExternalId = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Setting Continue to true tells the DataTable or DataAdapter fill that raised the error
        /// to skip the failing row and go on instead of throwing.
        /// </summary>
        private static void FillErrorHandler(object sender, FillErrorEventArgs e)
        {
            e.Continue = true;
        }

        public static List<SectionItem> SectionItemGet(int schoolId, int loggedInUserId, int applicationFormId,bool? builder, int? sectionId, int? sectionItemId, int? keyId)
        {
            List<SectionItem> retVal;

            // The code reads Tables[0] and Tables[1], so the provider's result must contain at
            // least two tables.
            DataSet dsResults = ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationSectionItemGet(applicationFormId, sectionId, sectionItemId, keyId);
            retVal = cCBO.FillList<SectionItem>(dsResults.Tables[0].CreateDataReader(), false);
            // sia is replaced after each row, so every section item gets its own AttachmentFile; a
            // row whose attachment column is null still gets an empty one.
            nAdmissions.AttachmentFile sia = new AttachmentFile();
           
            foreach (DataRow dr in dsResults.Tables[0].Rows)
            {
                if (!DBNull.Value.Equals(dr["attachment"]))
                {
                    sia.Attachment = dr["attachment"].ToString().Trim();
                }
                // Matches the row to its item by oa_section_item_id. This relies on FillList
                // having produced an item for each table-0 row, with an ElementItem already
                // present on it.
                retVal.Find(i => i.SectionItemId == Convert.ToInt32(dr["oa_section_item_id"])).ElementItem.AttachmentFile = sia;
                sia = new AttachmentFile();
            }

            // sectionEditId holds the SectionItemId of the previous table-1 row, starting at 0.
            // dbCalls caches lookup lists by procedure name for this call only, so a cached
            // procedure runs at most once per SectionItemGet.
            int? sectionEditId = 0;
            Dictionary<string, List<DataDirectResult>> dbCalls = new Dictionary<string, List<DataDirectResult>>();
            
            foreach (DataRow dr in dsResults.Tables[1].Rows)
            {
                // New objects are made for every row so that no two field rows share a FieldItem,
                // ElementItem, FieldData or attachment.
                FieldElementItem fieldElementItem = new FieldElementItem();
                FieldItem fieldItem = new FieldItem();
                ElementItem elementItem = new ElementItem();
                AttachmentFile ai = new AttachmentFile();
                AttachmentFile aiCase = new AttachmentFile();

                FieldData data = new FieldData();

                // These four columns are converted without a DBNull check, so every table-1 row
                // must supply them.
                fieldElementItem.ApplicationFormId = Convert.ToInt32(dr["oa_application_form_id"]);
                fieldElementItem.SectionItemId = Convert.ToInt32(dr["oa_section_item_id"]);
                fieldElementItem.FieldElementItemId = Convert.ToInt32(dr["oa_field_block_item_id"]);
                fieldElementItem.Position = Convert.ToInt32(dr["block_item_position"]);
                if (!DBNull.Value.Equals(dr["oa_field_block_id"])) fieldElementItem.FieldBlockId = Convert.ToInt32(dr["oa_field_block_id"]);

                // Each optional column is copied only when it is not DBNull; otherwise the
                // property keeps its default.
                if (!DBNull.Value.Equals(dr["oa_element_id"])) elementItem.Id = Convert.ToByte(dr["oa_element_id"]);
                if (!DBNull.Value.Equals(dr["el_display_as"])) elementItem.DisplayAs = dr["el_display_as"].ToString();
                if (!DBNull.Value.Equals(dr["el_setting_1"])) elementItem.Setting1 = dr["el_setting_1"].ToString();
                if (!DBNull.Value.Equals(dr["el_setting_2"])) elementItem.Setting2 = dr["el_setting_2"].ToString();
                if (!DBNull.Value.Equals(dr["element_name"])) elementItem.Name = dr["element_name"].ToString();
                if (!DBNull.Value.Equals(dr["logo_filename"])) elementItem.LogoFilename = dr["logo_filename"].ToString();

                if (!DBNull.Value.Equals(dr["oa_field_id"])) fieldItem.Id = Convert.ToInt32(dr["oa_field_id"]);
                if (!DBNull.Value.Equals(dr["f_display_as"])) fieldItem.DisplayAs = dr["f_display_as"].ToString();
                if (!DBNull.Value.Equals(dr["f_required"])) fieldItem.Required = Convert.ToBoolean(dr["f_required"]);
                if (!DBNull.Value.Equals(dr["visible"])) fieldItem.Visible = Convert.ToBoolean(dr["visible"]);
                if (!DBNull.Value.Equals(dr["field_locked"])) fieldItem.Locked = Convert.ToBoolean(dr["field_locked"]);
                if (!DBNull.Value.Equals(dr["field_name"])) fieldItem.Name = dr["field_name"].ToString();
                if (!DBNull.Value.Equals(dr["field_block_group"])) fieldItem.BlockGroup = Convert.ToByte(dr["field_block_group"]);
                if (!DBNull.Value.Equals(dr["field_parent_id"])) fieldItem.Parent = Convert.ToInt32(dr["field_parent_id"]);
                if (!DBNull.Value.Equals(dr["display_only_ind"])) fieldItem.DisplayOnly = Convert.ToBoolean(dr["display_only_ind"]);          
                if (!DBNull.Value.Equals(dr["allow_ddlb_selection"])) fieldItem.AllowDdlbSelection = Convert.ToBoolean(dr["allow_ddlb_selection"]);
                if (!DBNull.Value.Equals(dr["mutex_group"])) fieldItem.MutexGroup = Convert.ToInt32(dr["mutex_group"]);
                if (!DBNull.Value.Equals(dr["datatype"])) fieldItem.DataType = dr["datatype"].ToString();
                if (!DBNull.Value.Equals(dr["datalen"])) fieldItem.DataLength = Convert.ToInt32(dr["datalen"].ToString());
                if (!DBNull.Value.Equals(dr["htmltype"])) fieldItem.UIType = dr["htmltype"].ToString();
                if (!DBNull.Value.Equals(dr["field_control_type"])) fieldItem.FieldControlType = dr["field_control_type"].ToString();        
                if (!DBNull.Value.Equals(dr["sp_name"])) fieldItem.SPName = dr["sp_name"].ToString();
                if (!DBNull.Value.Equals(dr["setting_1"])) fieldItem.Setting1 = dr["setting_1"].ToString();
                if (!DBNull.Value.Equals(dr["setting_2"])) fieldItem.Setting2 = dr["setting_2"].ToString();

                // DBNull.ToString() returns an empty string, so a null and an empty string both
                // leave Data unset. Any other value is stored as the raw column object, not its
                // string form.
                if (!string.IsNullOrEmpty(dr["data"].ToString())) data.Data = dr["data"];
                if (!DBNull.Value.Equals(dr["ordinal"])) data.Ordinal = Convert.ToInt32(dr["ordinal"]);
                if (!DBNull.Value.Equals(dr["can_remove"])) data.CanRemove = Convert.ToInt32(dr["can_remove"]);
                if (!DBNull.Value.Equals(dr["interest"])) data.Interest = Convert.ToInt32(dr["interest"]);
                if (!DBNull.Value.Equals(dr["oa_application_id"])) data.ApplicantDataId = Convert.ToInt32(dr["oa_application_id"]);
                if (!DBNull.Value.Equals(dr["prospect_instance_id"])) data.ApplicantProspectId = Convert.ToInt32(dr["prospect_instance_id"]);
                if (!DBNull.Value.Equals(dr["contract_id"])) data.ContractId = Convert.ToInt32(dr["contract_id"]);
                if (!DBNull.Value.Equals(dr["oa_application_form_id"])) data.ApplicationFormId = Convert.ToInt32(dr["oa_application_form_id"]);
                if (!DBNull.Value.Equals(dr["oa_field_id"])) data.FieldId = Convert.ToInt32(dr["oa_field_id"]);
                if (!DBNull.Value.Equals(dr["isDirty"])) data.IsDirty = Convert.ToBoolean(dr["isDirty"]);

                // FieldBlockId and DataType are copied from the objects just filled, so the
                // FieldData carries them next to its value.
                data.FieldBlockId = fieldElementItem.FieldBlockId;
                data.DataType = fieldItem.DataType;

                // Falls back to "data" as the XML element name when nothing has set one.
                if (data.XMLElement == null)
                {
                    data.XMLElement = "data";  // default
                }

                // For IMG and DOC fields the stored data is taken as the file name and copied into
                // the field's attachment. All other fields get an empty AttachmentFile.
                if ((fieldItem.UIType == "IMG" && data.Data != null) || (fieldItem.UIType == "DOC" && data.Data != null))
                {
                    aiCase.Attachment = data.Data.ToString();
                }

                data.AttachmentFile = aiCase;

                fieldItem.FieldData = data;

                // Only fields that name a stored procedure get a LookUpList; the rest are left
                // untouched.
                if (fieldItem.SPName != null)
                {
                    List<InputParameter> inputs = new List<InputParameter>();
                    
                    // Every procedure call gets @school_id. The switch below adds per-procedure
                    // parameters or an output column mapping.
                    quateBex.nDataDirect.InputParameter ipSchool = new quateBex.nDataDirect.InputParameter
                    {
                        Name = "@school_id",
                        DbType = DbType.Int32,
                        Value = schoolId
                    };

                    inputs.Add(ipSchool);
                    OutputColumnList outputColumnList = null;
                    // Caching is on by default, so a later field naming the same procedure in this
                    // call reuses the first result. It is turned off wherever the inputs depend on
                    // the row.
                    var cache = true;
                    List<DataDirectResult> dataDirect = new List<DataDirectResult>();

                    // Procedures not listed here keep only @school_id and a null outputColumnList.
                    switch (fieldItem.SPName)
                    { 

                        // Payment options are filtered by the application form id read from this
                        // row.
                        case "ddlb_oa_payment_options":
                            InputParameter ipOaAppFormId = new InputParameter
                            {
                                Name = "@oa_application_form_id",
                                DbType = DbType.Int32,
                                Value = data.ApplicationFormId
                            };
                            inputs.Add(ipOaAppFormId);
                            break;
                        case "ddlb_transfer_school":
                            InputParameter ipChosenInq = new InputParameter
                            {
                                Name = "@chosen_inq",
                                DbType = DbType.Int32,
                                Value = 0
                            };
                            inputs.Add(ipChosenInq);
                            break;
                        case "ddlb_adm_school_years":
                            InputParameter ipPublishInd = new InputParameter
                            {
                                Name = "@publish_ind",
                                DbType = DbType.Int32,
                                Value = 1
                            };
                            inputs.Add(ipPublishInd);
                            break;
                      
                        // @oa_app is 1 only for field block 149. @oa_block_id is 2 for blocks 32
                        // or 59 and otherwise Convert.ToInt32(null), which is 0. Because both
                        // values depend on the block, the result is not cached.
                        case "si_adm_ddlb_connections_rel_type":
                            InputParameter ipOaApp = new InputParameter
                            {
                                Name = "@oa_app",
                                DbType = DbType.Int32,
                                Value = (fieldElementItem.FieldBlockId == 149) ? 1 : 0
                            };
                            inputs.Add(ipOaApp);
                            InputParameter ipOaBlockId = new InputParameter
                            {
                                Name = "@oa_block_id",
                                DbType = DbType.Int32,
                                Value = (fieldElementItem.FieldBlockId == 32 || fieldElementItem.FieldBlockId == 59) ? 2 : Convert.ToInt32(null)
                            };
                            inputs.Add(ipOaBlockId);
                            cache = false;
                            break;
                        // @display is 9 for field block 425 and 0 otherwise. Since it varies by
                        // block, this list is not cached either.
                        case "ddlb_school_year_current":
                            InputParameter ipDisplay = new InputParameter
                            {
                                Name = "@display",
                                DbType = DbType.Int32,
                                Value = (fieldElementItem.FieldBlockId == 425) ? 9 : 0
                            };
                            inputs.Add(ipDisplay);
                            cache = false;
                            break;
                        case "fc_inq_interest_get":
                            InputParameter ipOnBoardIng = new InputParameter
                            {
                                Name = "@onBoard_inq",
                                DbType = DbType.Int32,
                                Value = 1
                            };
                            inputs.Add(ipOnBoardIng);
                            break;
                        // These three procedures share one mapping, pairing pk and
                        // short_description with dd_id and dd_description.
                        case "si_adm_admission_programs_get":
                        case "in_application_current_grade_get":
                        case "si_adm_tests_get":
                            outputColumnList = new OutputColumnList
                            {
                                { "pk", "dd_id" },
                                { "short_description", "dd_description" }
                            };
                            break;
                        // Provinces also pair country_name with dd_data, alongside the id and
                        // description pairs.
                        case "ddlb_province":
                            outputColumnList = new OutputColumnList
                            {
                                { "state_province_code", "dd_id" },
                                {"state_province_name", "dd_description"},
                                {"country_name", "dd_data"}
                            };
                            break;

                    }

                    // ddlb_account_type and ddlb_account_holder_type are built in code. They skip
                    // the cache and the database lookup, and the inputs gathered above are not
                    // used for them.
                    dataDirect = new List<DataDirectResult>();
         
                    if (fieldItem.SPName == "ddlb_account_type")
                    {
                        dataDirect = GetAccountType(schoolId, loggedInUserId, applicationFormId);
                    }
                    else if (fieldItem.SPName == "ddlb_account_holder_type")
                    {
                        dataDirect = GetAccountHolderType();
                    }
                    else
                    {
                        // For selectable lists the query is scoped to this field block item.
                        // @selected_ind is 0 in builder mode and 1 otherwise, with a null builder
                        // counting as false. The column mapping set here replaces any mapping
                        // chosen by the switch, and caching is off for every such list except
                        // fc_inq_interest_get.
                        if (fieldItem.AllowDdlbSelection)
                        {
                            //don't cache special interest lists such as prior houses
                            if (fieldItem.SPName != "fc_inq_interest_get") cache = false;
                            InputParameter ipOaBlockItemId = new InputParameter
                            {
                                Name = "@oa_field_block_item_id",
                                DbType = DbType.Int32,
                                Value = fieldElementItem.FieldElementItemId
                            };
                            inputs.Add(ipOaBlockItemId);

                            quateBex.nDataDirect.InputParameter ipSelectedInd = new quateBex.nDataDirect.InputParameter
                            {
                                Name = "@selected_ind",
                                DbType = DbType.Int32,
                                Value = (builder??false) ? 0 : 1
                            };
                            inputs.Add(ipSelectedInd);

                            outputColumnList = new OutputColumnList
                            {
                                { "dd_id", "dd_id" },
                                { "dd_description", "dd_description" },
                                { "dd_selected", "dd_selected" },
                                { "dd_default", "dd_default" },
                            };

                            // Field block 452 also asks for a category column.
                            if (fieldElementItem.FieldBlockId == 452)
                            {
                                outputColumnList.Add("category", "category");
                            }
                        }

                        // Suppose two consecutive rows for section item 7 use fc_inq_interest_get
                        // with Interest 4 and 9. The first row, if the row before it belonged to
                        // another item, fetches and caches the full list. The second row sees
                        // sectionEditId 7 and the cached entry, so it gets only the entry whose
                        // dd_id is 9. A null Interest matches nothing and gives an empty list.
                        if (fieldElementItem.SectionItemId == sectionEditId &&
                           fieldItem.SPName == "fc_inq_interest_get" &&
                           dbCalls.ContainsKey(fieldItem.SPName))
                        {
                            List<DataDirectResult> baseList = dbCalls[fieldItem.SPName];
                            dataDirect = baseList.Where(i => Convert.ToInt32(i["dd_id"]) == data.Interest).ToList();
                        }
                        else if (cache && dbCalls.ContainsKey(fieldItem.SPName))
                            dataDirect = dbCalls[fieldItem.SPName];
                        else
                        {
                            // A list is added to dbCalls only when cache is true. The branches
                            // above guarantee the key is absent at that point, so Add cannot hit a
                            // duplicate.
                            dataDirect = DataDirectResult.GetList(schoolId, fieldItem.SPName, inputs, outputColumnList);
                            if(cache)
                                dbCalls.Add(fieldItem.SPName, dataDirect);
                        }
                    }

                    fieldItem.LookUpList = dataDirect;
                }

                // For element id 3 the row's attachment column becomes the element's attachment
                // file; every other element gets an empty one.
                if (elementItem.Id == 3 && !DBNull.Value.Equals(dr["attachment"]))
                {
                    ai.Attachment = dr["attachment"].ToString();
                }
                elementItem.AttachmentFile = ai;

                fieldElementItem.FieldItem = fieldItem;
                fieldElementItem.ElementItem = elementItem;
                // The field is appended to every section item with a matching id, and a row with
                // no matching item is dropped. FieldElementItems is created on first use.
                foreach (SectionItem i in retVal)
                {
                    if (i.SectionItemId == fieldElementItem.SectionItemId)
                    {
                        if (i.FieldElementItems == null)
                        {
                            i.FieldElementItems = new List<FieldElementItem>();
                        }
                        i.FieldElementItems.Add(fieldElementItem);
                    }
                }

                // Set after the row is processed, so the next row can tell whether it continues
                // the same section item.
                sectionEditId = fieldElementItem.SectionItemId;

            }

            return retVal;
        }

        /// <summary>
        /// Loads the form to read its gateway id; a null id becomes 0. Each id from 1 to 4 yields
        /// its own fixed set of dd_id and dd_description pairs, and any other id, including 0,
        /// returns an empty list. This relies on the loaded form having a GatewayAccount.
        /// </summary>
        public static List<DataDirectResult> GetAccountType(int schoolId, int loggedInUserId, int applicationFormId)
        {
            int gatewayId = 0;
            ApplicationForm ApplicationForm = ApplicationForm.ApplicationFormGet(schoolId, loggedInUserId, applicationFormId, null);
            if (ApplicationForm.GatewayAccount.GatewayId != null)
                gatewayId = Convert.ToInt32(ApplicationForm.GatewayAccount.GatewayId);

            List<DataDirectResult> list = new List<DataDirectResult>();
   
            // For example, gateway 2 gives ids "0", "1" and "2", while gateway 4 gives "DDA" and
            // "SAV" described as checking and savings.
            switch (gatewayId)
            {
                case 1:
                    DataDirectResult dph = new DataDirectResult();
                    dph["dd_id"] = "CHECKING";
                    dph["dd_description"] = "CHECKING";
                    list.Add(dph);
                    dph = new DataDirectResult();
                    dph["dd_id"] = "SAVING";
                    dph["dd_description"] = "SAVING";
                    list.Add(dph);
                    break;
                case 2:
                    dph = new DataDirectResult();
                    dph["dd_id"] = "0";
                    dph["dd_description"] = "checking";
                    list.Add(dph);
                    dph = new DataDirectResult();
                    dph["dd_id"] = "1";
                    dph["dd_description"] = "savings";
                    list.Add(dph);
                    dph = new DataDirectResult();
                    dph["dd_id"] = "2";
                    dph["dd_description"] = "business checking";
                    list.Add(dph);
                    break;
                case 3:
                    dph = new DataDirectResult();
                    dph["dd_id"] = "checking";
                    dph["dd_description"] = "checking";
                    list.Add(dph);
                    dph = new DataDirectResult();
                    dph["dd_id"] = "savings";
                    dph["dd_description"] = "savings";
                    list.Add(dph);
                    break;
                case 4:
                    dph = new DataDirectResult();
                    dph["dd_id"] = "DDA";
                    dph["dd_description"] = "checking";
                    list.Add(dph);
                    dph = new DataDirectResult();
                    dph["dd_id"] = "SAV";
                    dph["dd_description"] = "savings";
                    list.Add(dph);
                    break;
            }


            // ToList returns a new list holding the same entries.
            return list.ToList();
        }

        /// <summary>
        /// Returns two fixed entries whose id equals their description. It needs no database
        /// access, so it takes no arguments.
        /// </summary>
        public static List<DataDirectResult> GetAccountHolderType()
        {
            List<DataDirectResult> list = new List<DataDirectResult>();
            DataDirectResult dph = new DataDirectResult();
            dph["dd_id"] = "personal";
            dph["dd_description"] = "personal";
            list.Add(dph);
            dph = new DataDirectResult();
            dph["dd_id"] = "business";
            dph["dd_description"] = "business";
            list.Add(dph);

            return list.ToList();
        }

        /// <summary>
        /// Passes the application id, submit flag and user to the provider's
        /// ContractSectionValidate and maps every returned row onto a SectionItem through FillList.
        /// Nothing is changed here.
        /// </summary>
        public static List<SectionItem> ContractSectionValidate(int schoolId, int loggedInUserId, int applicationId, bool? submit)
        {
            List<SectionItem> retVal= cCBO.FillList<SectionItem>(((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ContractSectionValidate(applicationId, submit, loggedInUserId));

            return retVal;
        }

        /// <summary>
        /// The action is logged before the delete runs, so a log entry exists even if the delete
        /// fails.
        /// </summary>
        public static void DeleteApplicationSectionItem(int schoolId, int loggedInUserId, int sectionItemId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ApplicationSection.DeleteObject", cEnum.ActionType.Update);

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationSectionItemDelete(sectionItemId);

        }

        /// <summary>
        /// An empty list returns without logging or saving. The list must not be null, because
        /// Count is read first.
        /// </summary>
        public static void SectionItemSortOrderUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<SectionItem> sectionItems)
        {
            if (!(sectionItems.Count > 0))
            {
                return;
            }

            // The XML is built as an argument before ApplicationFormPositionSave runs. One item
            // lacking an id or position therefore throws before anything is saved.
            cLogger.LogBLAction(schoolId, loggedInUserId, "SectionItemSortOrderUpdate", cEnum.ActionType.Update);

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationFormPositionSave(applicationFormId, GenerateSectionItemXml(sectionItems), "oa_section_item");
        }

        /// <summary>
        /// Produces XML of the form &lt;order&gt;&lt;row pk="…"
        /// new_position="…"/&gt;…&lt;/order&gt;. For example, items (12, 3) and (15, 1) give
        /// &lt;order&gt;&lt;row pk="12" new_position="3" /&gt;&lt;row pk="15" new_position="1"
        /// /&gt;&lt;/order&gt;.
        /// </summary>
        private static string GenerateSectionItemXml(List<SectionItem> sectionItems)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.CheckCharacters = true;
            xws.CloseOutput = true;
            // OmitXmlDeclaration means WriteStartDocument adds no <?xml?> header, so the string
            // starts at <order>.
            xws.OmitXmlDeclaration = true;

            XmlWriter xw = XmlWriter.Create(sb, xws);
            xw.WriteStartDocument();
            xw.WriteStartElement("order");

            foreach (SectionItem i in sectionItems)
            {
                if (!(i.SectionItemId.HasValue && i.Position.HasValue))
                {
                    throw new cBLException("SectionItemId and Position must exist for each row.", ExceptionCode.LogicError);
                }

                xw.WriteStartElement("row");
                // Invariant culture keeps the numbers as plain digits whatever the thread culture
                // is.
                xw.WriteAttributeString("pk", i.SectionItemId.Value.ToString(CultureInfo.InvariantCulture));
                xw.WriteAttributeString("new_position", i.Position.Value.ToString(CultureInfo.InvariantCulture));
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
            xw.WriteEndDocument();
            // Close flushes the writer's buffer into sb; reading sb before this point could return
            // incomplete XML.
            xw.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Requires school_id to be set, since .Value throws when it is null. Empty ElementItem,
        /// AttachmentFile and FieldBlockItem objects are filled in, so the provider never receives
        /// null sub-objects. The id returned by ApplicationSectionItemSave is stored in
        /// SectionItemId and returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SectionItem.CreateObject", cEnum.ActionType.Update);

            // Stamped before the save so the saved record carries the acting user.
            last_modify_user_id = loggedInUserId;
            if (ElementItem == null)
            {
                ElementItem = new ElementItem();
            }

            if (ElementItem.AttachmentFile == null)
            {
                ElementItem.AttachmentFile = new AttachmentFile();
            }
            if (FieldBlockItem == null)
            {
                FieldBlockItem = new FieldBlockItem();
            }
   
            SectionItemId = ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(school_id.Value)).ApplicationSectionItemSave(this);

            return (int)SectionItemId;
        }

        /// <summary>
        /// Saves an existing item and returns its current SectionItemId rather than the provider's
        /// return value. It relies on SectionItemId having a value. For the header image element,
        /// file names are prefixed before the save and the files are deleted or moved after it.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "SectionItem.UpdateObject", cEnum.ActionType.Update);
            last_modify_user_id = loggedInUserId;
            if (ElementItem == null)
            {
                ElementItem = new ElementItem();
            }

            if (FieldBlockItem == null)
            {
                FieldBlockItem = new FieldBlockItem();
            }
            // headerImage is true only for element id 3 with an AttachmentFile present, and it
            // gates the file work after the save.
            bool headerImage = false;
            if (ElementItem != null && ElementItem.Id == 3 && ElementItem.AttachmentFile != null)
            {
                headerImage = true;

                    // Adds the "si{id}_" prefix once. For item 42, "logo.png" becomes
                    // "si42_logo.png", and a name already starting "si42_" is left alone, so
                    // repeated saves don't stack prefixes.
                    if (!string.IsNullOrEmpty(ElementItem.AttachmentFile.Attachment) && !ElementItem.AttachmentFile.Attachment.StartsWith("si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_", StringComparison.Ordinal))
                    {
                        ElementItem.AttachmentFile.Attachment = "si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_" + ElementItem.AttachmentFile.Attachment;
                    }
                    // When the name to remove equals the element's trimmed Setting1, the
                    // attachment is cleared so the save stores no file name. This comparison uses
                    // AttachmentRemove before it is prefixed below.
                    if (!string.IsNullOrEmpty(ElementItem.AttachmentFile.AttachmentRemove) && ElementItem.AttachmentFile.AttachmentRemove == ElementItem.Setting1.Trim())
                    {
                        ElementItem.AttachmentFile.Attachment = null;
                    }
                }

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(school_id.Value)).ApplicationSectionItemSave(this);

            // File work runs only after the database save, and only when there is a file to add or
            // remove.
            if (headerImage && (!string.IsNullOrEmpty(ElementItem.AttachmentFile.Attachment) || !string.IsNullOrEmpty(ElementItem.AttachmentFile.AttachmentRemove)))
            {
                FileUtility fileUtil = new FileUtility(school_id.Value, loggedInUserId, null);
                if (!string.IsNullOrEmpty(ElementItem.AttachmentFile.AttachmentRemove))
                {
                    // Uses the same prefix rule so the delete targets the stored name. For item
                    // 42, "old.png" deletes "si42_old.png" under admissions/onlineapp.
                    if (!ElementItem.AttachmentFile.AttachmentRemove.StartsWith("si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_", StringComparison.Ordinal))
                    {
                        ElementItem.AttachmentFile.AttachmentRemove = "si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_" + ElementItem.AttachmentFile.AttachmentRemove;
                    }

                    fileUtil.fileFuncs.DeleteFile(Path.Combine("admissions", "onlineapp"), ElementItem.AttachmentFile.AttachmentRemove);
                }
                // Moves the uploaded temp file to its prefixed final name; both the final name and
                // the temp name are needed.
                if (!string.IsNullOrEmpty(ElementItem.AttachmentFile.Attachment) && !string.IsNullOrEmpty(ElementItem.AttachmentFile.AttachmentTemp))
                {
                    fileUtil.fileFuncs.MoveToFtpImages(ElementItem.AttachmentFile.AttachmentTemp, ElementItem.AttachmentFile.Attachment, Path.Combine("admissions", "onlineapp"));
                }
            }


            return (int)SectionItemId;
        }

        /// <summary>
        /// Rejects a null, zero or negative SectionItemId with MissingRequiredData.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!(SectionItemId.HasValue && SectionItemId.Value >= 1))
            {
                throw new cBLException("SectionItemId must be not null and greater than zero.", ExceptionCode.MissingRequiredData);
            }
        }
    }
}
