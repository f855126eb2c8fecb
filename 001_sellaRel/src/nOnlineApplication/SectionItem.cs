/*
 * Loads, saves and reorders the section items of an online application form. Each item carries its
 * field-and-element entries, per-field data, attachment names and drop-down lookup lists. The read
 * methods pass a two-table DataSet to a loader: table 0 gives the items and their attachments, and
 * table 1 gives one row per field element, which is appended to the item with the same
 * oa_section_item_id. While walking table 1 the loader keeps a per-call cache of lookup lists
 * keyed by stored procedure name and remembers the previous row's section item, so the order of
 * table-1 rows affects which lists a field receives. UpdateObject writes the row first and only
 * then deletes or moves attachment files; sort order is saved as an XML list of id/position pairs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft;
using Newtonsoft.Json;

using sellaRel;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDataDirect;
using quateBex.nDalInterfaces;
using sellaRel.nDataDirect;
using sellaRel.nAdmissions;
using System.IO;
using sellaRel.nTools;
using clEnum;
using System.Runtime;
using quateBex.nBusObjInterfaces.nAdmissions;

#endregion

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// Data contract with an empty namespace; the KnownType entries let DataContractSerializer
    /// accept ElementItem and FieldBlockItem behind the interface-typed ElementItem and
    /// FieldBlockItem properties.
    /// </summary>
    [DataContract(Namespace="")]
	[KnownType(typeof(FieldBlockItem))]
	[KnownType(typeof(ElementItem))]
    public class SectionItem : BaseObj, ISectionItem
    {
        #region Properties

        //Basic fields of SectionItem used in Busines    
       [DataMember]
		[DALColumn("oa_application_form_id")]
        public int? ApplicationFormId { get; set; }

		/// <summary>
		/// Maps the same oa_form_type_id column as FormTypeId but has no DataMember, so it is left
		/// out of data-contract output; SectionItemLoad reads it from the first item to choose the
		/// attachment folder and whether to build the block-enabling map.
		/// </summary>
		[DALColumn("oa_form_type_id")]
		public int? FormType { get; set; }

	    [DataMember]	
		[DALColumn("oa_form_type_id")]
		public int? FormTypeId { get; set; }

	    [DataMember]	
		[DALColumn("oa_section_id")]
		public int? ApplicationSectionId { get; set; }
			
	    /// <summary>
	    /// Null is left out of JSON output, as for LockedType, Valid and Preview below.
	    /// </summary>
	    [DataMember]	
		[DALColumn("user_id")]
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int? userId { get; set; }
			
	    [DataMember]	
		[DALColumn("oa_section_item_id")]
		public int? SectionItemId { get; set; }
			
	    [DataMember]	
		[DALColumn("block_instances")]
		public int? SectionBlockInstances { get; set; }
			
	    [DataMember]	
		[DALColumn("block_required")]
		public int? BlockRequired { get; set; }
			
	    [DataMember]	
		[DALColumn("multiple_ind")]
		public int? MultipleBlockInd { get; set; }
			
	    [DataMember]	
		[DALColumn("allow_add_another")]
		public bool? AllowAddAnother { get; set; }
			
	    [DataMember]	
		[DALColumn("enable_user_edit")]
		public bool? EnableUserEdit { get; set; }
			
	    [DataMember]
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]		
		[DALColumn("append_block_name")]
		public string AppendBlockName { get; set; }
			
	    /// <summary>
	    /// Byte-sized, so positions run from 0 to 255; GenerateSectionItemXml requires it together
	    /// with SectionItemId for every item being reordered.
	    /// </summary>
	    [DataMember]	
		[DALColumn("section_block_position")]
		public byte? Position { get; set; }
			
	    [DataMember]	
		[DALColumn("section_locked")]
		public byte? Locked { get; set; }
			
	    [DataMember]	
		[DALColumn("locked_type")]
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int? LockedType { get; set; }
			
	    [DataMember]	
		[DALColumn("valid")]
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]		
		public bool? Valid { get; set; }

		/// <summary>
		/// Unlike the other flags this is a plain bool, so it reads false until set.
		/// </summary>
		[DALColumn("ok_to_edit")]	
        [DataMember]	
		public bool IsSectionEditable { get; set; }

		[DataMember]	
		[DALColumn("additional_block_desc")]
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string AdditionalBlockDesc { get; set; }
		
	    [DataMember]	
		[DALColumn("preview")]
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? Preview { get; set; }
        
        /// <summary>
        /// Filled by the loaders rather than by a column: one entry per table-1 row whose
        /// oa_section_item_id matches this item, in row order, and null when no row matches.
        /// TypeNameHandling.Auto makes Json.NET write a $type marker when an element's runtime type
        /// differs from the declared type.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(FieldElementItem))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public List<FieldElementItem> FieldElementItems { get; set; }

		/// <summary>
		/// Both loaders set AttachmentFile on this object for every table-0 row, so it has to be
		/// populated by the time the first table is mapped.
		/// </summary>
		[DataMember]
        [DALSubInfo(typeof(ElementItem))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IElementItem ElementItem { get; set; }

		/// <summary>
		/// CreateObject and UpdateObject replace a null value with an empty FieldBlockItem before
		/// saving.
		/// </summary>
		[DALSubInfo(typeof(FieldBlockItem))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DataMember]
        public IFieldBlockItem FieldBlockItem { get; set; }
        #endregion

        #region Static Methods

        public static List<SectionItem> SectionItemGet(int schoolId, int loggedInUserId, int? masterUserId, int applicationFormId, bool? builder, int? sectionId, int? keyId)
        {
            return SectionItem.SectionItemGet(schoolId, loggedInUserId, masterUserId, applicationFormId, builder, sectionId, null, null, keyId);
        }

		public static List<SectionItem> SectionItemGet(int schoolId, int loggedInUserId, int masterUserId, int applicationFormId, int? sectionId, int? sectionItemId, int? keyId)
        {
            return SectionItem.SectionItemGet(schoolId, loggedInUserId, masterUserId, applicationFormId, null, sectionId, sectionItemId, null, keyId);
        }
        
        /// <summary>
        /// Narrows the read to one field element of one section item; sectionId and builder stay
        /// null.
        /// </summary>
        public static List<SectionItem> SectionItemFieldElementGet(int schoolId, int loggedInUserId, int masterUserId, int applicationFormId, int sectionItemId, int fieldElementItemId, int? keyId)
        {
            return SectionItem.SectionItemGet(schoolId, loggedInUserId, masterUserId, applicationFormId, null, null, sectionItemId, fieldElementItemId, keyId);
        }

		public static List<SectionItem> SectionItemDataGet(int schoolId, int loggedInUserId, int masterUserId, int formDataId, int? blockId) 
		{
            IDbDataProviderForOnlineApplication DB = DbProviderFactory.GetDbProvider(schoolId);
			DataSet ds = DB.ApplicationSectionItemGet(formDataId, blockId, loggedInUserId, masterUserId);
			return SectionItem.SectionItemLoad(schoolId, loggedInUserId, false, ds);
        }

		/// <summary>
		/// Shared path for the three read overloads above: gets the school's provider, runs the
		/// section item query with every filter, and hands the DataSet to SectionItemLoad.
		/// </summary>
		private static List<SectionItem> SectionItemGet(int schoolId, int loggedInUserId, int? masterUserId, int applicationFormId, bool? builder, int? sectionId, int? sectionItemId, int? fieldElementItemId, int? keyId)
		{
			IDbDataProviderForOnlineApplication DB = DbProviderFactory.GetDbProvider(schoolId);
            DataSet ds = DB.ApplicationSectionItemGet(applicationFormId, sectionId, sectionItemId, fieldElementItemId, keyId, loggedInUserId, masterUserId);
			return SectionItem.SectionItemLoad(schoolId, loggedInUserId, builder, ds);
		}
	
		/// <summary>
		/// Builds SectionItem objects from a two-table DataSet: table 0 has one row per section
		/// item with its attachment column, and table 1 has one row per field element with field,
		/// element and data columns. Each table-1 row becomes a FieldElementItem appended to its
		/// matching item. Both tables and every column read by name must be present.
		/// </summary>
		private static List<SectionItem> SectionItemLoad(int schoolId, int loggedInUserId, bool? builder, DataSet ds)
        {
			// Stays null when table 0 is empty, which also skips the block-enabling pass because
			// null == 16 is false.
			int? formType = null;

			//Fill list of SectionItem class 
            List<SectionItem> secItem = cCBO.FillList<SectionItem>(ds.Tables[0].CreateDataReader(), false);

			// The first item's form type stands for the whole result: one attachment folder is
			// looked up and shared by every item's attachment.
			if (secItem.Count > 0) {
				formType = secItem[0].FormType.Value;

				string attachmentFolder = sellaRel.nOnlineForm.OnlineForm.GetAttachmentFolder(formType.Value, true);

				foreach(DataRow dr in ds.Tables[0].Rows) {
					// A fresh AttachmentFile per row, so no two items share one instance; the
					// stored name is trimmed, and it is left unset for DBNull.
					AttachmentFile att = new AttachmentFile(){
						school_id = schoolId,
                        Folder = attachmentFolder,
						EncodeUrls = false
					};
					if(!DBNull.Value.Equals(dr["attachment"])) {
						att.Attachment = dr["attachment"].ToString().Trim();
					}

                    // Matches the table-0 row back to its mapped item by oa_section_item_id; the
                    // first item with that id receives the attachment.
                    secItem.Find(delegate(SectionItem i)
                    {
                        return i.SectionItemId == Convert.ToInt32(dr["oa_section_item_id"]);
                    }).ElementItem.AttachmentFile = att;
				}
			}
			
            // Section item id of the previous table-1 row; it starts at 0, so the first row never
            // counts as a repeat in the fc_inq_interest_get check.
            Nullable<int> previousSectionItemId = new Nullable<int>(0);

			//store the results from data driven pages keyed by the stored proc or table used to get them
            Dictionary<string, List<DataDirectResult>> results = new Dictionary<string, List<DataDirectResult>>();

			//add any special cases for disabling blocks
			Dictionary<int, Dictionary<int, bool>> enableBlocks = new Dictionary<int, Dictionary<int, bool>>();
			// Only form type 16 builds the map sectionItemId → (ordinal → enabled) from table-1
			// rows of the listed field blocks. A block counts as enabled only when its data text
			// is exactly "true" (case-sensitive); DBNull or any other text gives false. A second
			// row with the same section item and ordinal makes Dictionary.Add throw
			// ArgumentException.
			if(formType == 16) {
				foreach (DataRow dr in ds.Tables[1].Rows) {
					// Rows without a field block cannot be flag rows, and skipping them avoids
					// converting DBNull.
					if (DBNull.Value.Equals(dr["oa_field_block_id"])) { continue; }
					int? blockId = Convert.ToInt32(dr["oa_field_block_id"]);

					//Scholarships and Grants or Financial Aid
					if(blockId == 682 || blockId == 696) {
						int sectionItemId = Convert.ToInt32(dr["oa_section_item_id"]);
						int ordinal = Convert.ToInt32(dr["ordinal"]);
						bool enabled = !string.IsNullOrEmpty(dr["data"].ToString()) && dr["data"].ToString() == "true";
						// Creates the inner map the first time a section item is seen, then adds
						// later ordinals to it. Example: rows (item 9, ordinal 1, "true") and
						// (item 9, ordinal 2, "") give enableBlocks[9] = {1: true, 2: false}.
						if(enableBlocks.ContainsKey(sectionItemId)) {
							Dictionary<int, bool> blocks = enableBlocks[sectionItemId];
							blocks.Add(ordinal, enabled);
						} else {
							Dictionary<int, bool> blocks = new Dictionary<int,bool>();
							blocks.Add(ordinal, enabled);
							enableBlocks.Add(sectionItemId, blocks);
						}
					}
				}
			}

			// Main pass over table 1: each row builds a new FieldElementItem with its FieldItem,
			// ElementItem and FieldData, sets optional properties only when the column is not
			// DBNull, resolves any lookup list, and attaches the result to its section item.
			foreach (DataRow dr in ds.Tables[1].Rows)
			{
                FieldElementItem fei = new FieldElementItem();
                FieldItem f = new FieldItem();
                ElementItem e = new ElementItem();        
                // act receives the element's own attachment (element id 3) and attachment receives
                // the field data's IMG/DOC file name; both are assigned even when left empty.
                AttachmentFile act = new AttachmentFile();
                AttachmentFile attachment = new AttachmentFile();
				FieldData fd = new FieldData();

                // These four columns are converted without a DBNull check, so every table-1 row
                // must carry them.
                fei.ApplicationFormId = Convert.ToInt32(dr["oa_application_form_id"]);
                fei.SectionItemId = Convert.ToInt32(dr["oa_section_item_id"]);
                fei.FieldElementItemId = Convert.ToInt32(dr["oa_field_block_item_id"]);
                fei.Position = Convert.ToInt32(dr["block_item_position"]);

                if (!DBNull.Value.Equals(dr["sub_block_position"])) { fei.SubBlockPosition = Convert.ToInt32(dr["sub_block_position"]); }
                if (!DBNull.Value.Equals(dr["oa_field_block_id"])) { fei.FieldBlockId = Convert.ToInt32(dr["oa_field_block_id"]); }
                // Converted through byte first, so an element id above 255 throws
                // OverflowException.
                if (!DBNull.Value.Equals(dr["oa_element_id"])) { e.Id = (int)Convert.ToByte(dr["oa_element_id"]); }
                if (!DBNull.Value.Equals(dr["el_display_as"])) { e.DisplayAs = dr["el_display_as"].ToString(); }
                if (!DBNull.Value.Equals(dr["el_setting_1"])) { e.Setting1 = dr["el_setting_1"].ToString(); }
                if (!DBNull.Value.Equals(dr["el_setting_2"])) { e.Setting2 = dr["el_setting_2"].ToString(); }
                if (!DBNull.Value.Equals(dr["element_name"])) { e.Name = dr["element_name"].ToString(); }
                if (!DBNull.Value.Equals(dr["logo_filename"])) { e.LogoFilename = dr["logo_filename"].ToString(); }
                if (!DBNull.Value.Equals(dr["oa_field_id"])) { f.Id = Convert.ToInt32(dr["oa_field_id"]); }
                if (!DBNull.Value.Equals(dr["oa_block_id"])) { f.BlockId = Convert.ToInt32(dr["oa_block_id"]); }
                if (!DBNull.Value.Equals(dr["f_display_as"])) { f.DisplayAs = dr["f_display_as"].ToString(); }
                if (!DBNull.Value.Equals(dr["f_required"])) { f.Required = Convert.ToBoolean(dr["f_required"]); }
                if (!DBNull.Value.Equals(dr["visible"])) { f.Visible = Convert.ToBoolean(dr["visible"]); }
                if (!DBNull.Value.Equals(dr["field_locked"])) { f.Locked = Convert.ToBoolean(dr["field_locked"]); }
                if (!DBNull.Value.Equals(dr["field_name"])) { f.Name = dr["field_name"].ToString(); }
                if (!DBNull.Value.Equals(dr["field_block_group"])) { f.BlockGroup = Convert.ToByte(dr["field_block_group"]); }
                if (!DBNull.Value.Equals(dr["field_parent_id"])) { f.Parent = Convert.ToInt32(dr["field_parent_id"]); }
                if (!DBNull.Value.Equals(dr["display_only_ind"])) { f.DisplayOnly = Convert.ToBoolean(dr["display_only_ind"]); }
                if (!DBNull.Value.Equals(dr["allow_ddlb_selection"])) { f.AllowDdlbSelection = Convert.ToBoolean(dr["allow_ddlb_selection"]); }
                if (!DBNull.Value.Equals(dr["mutex_group"])) { f.MutexGroup = Convert.ToInt32(dr["mutex_group"]); }
                if (!DBNull.Value.Equals(dr["oa_datatype_id"])) { f.DataTypeId = Convert.ToInt32(dr["oa_datatype_id"]); }
                if (!DBNull.Value.Equals(dr["datatype"])) { f.DataType = dr["datatype"].ToString(); }
                // Converted via its string form, which accepts numeric text as well as numbers.
                if (!DBNull.Value.Equals(dr["datalen"])) { f.DataLength = Convert.ToInt32(dr["datalen"].ToString()); }
                if (!DBNull.Value.Equals(dr["oa_htmltype_id"])) { f.UITypeId = System.Convert.ToInt32(dr["oa_htmltype_id"]); }
                if (!DBNull.Value.Equals(dr["htmltype"])) { f.UIType = dr["htmltype"].ToString(); }
                if (!DBNull.Value.Equals(dr["other_ind"])) { f.OtherInd = Convert.ToBoolean(dr["other_ind"]); }
                if (!DBNull.Value.Equals(dr["field_control_type"])) { f.FieldControlType = dr["field_control_type"].ToString(); }
                if (!DBNull.Value.Equals(dr["sp_name"])) { f.SPName = dr["sp_name"].ToString(); }
                if (!DBNull.Value.Equals(dr["setting_1"])) { f.Setting1 = dr["setting_1"].ToString(); }
                if (!DBNull.Value.Equals(dr["setting_2"])) { f.Setting2 = dr["setting_2"].ToString(); }
                // A DBNull data column converts to an empty string, so both DBNull and empty text
                // leave Data unset; otherwise the raw column object is kept, not a string.
                if (!String.IsNullOrEmpty(dr["data"].ToString())) { fd.Data = dr["data"]; }
                if (!DBNull.Value.Equals(dr["ordinal"])) { fd.Ordinal = Convert.ToInt32(dr["ordinal"]); }
                if (!DBNull.Value.Equals(dr["sub_block"])) { fd.SubBlock = Convert.ToInt32(dr["sub_block"]); }
                if (!DBNull.Value.Equals(dr["sub_block_ordinal"])) { fd.SubBlockOrdinal = Convert.ToInt32(dr["sub_block_ordinal"]); }
                if (!DBNull.Value.Equals(dr["can_remove"])) { fd.CanRemove = Convert.ToInt32(dr["can_remove"]); }
                if (!DBNull.Value.Equals(dr["interest"])) { fd.Interest = Convert.ToInt32(dr["interest"]); }
                if (!DBNull.Value.Equals(dr["oa_application_id"])) { fd.ApplicantDataId = Convert.ToInt32(dr["oa_application_id"]); }
                if (!DBNull.Value.Equals(dr["prospect_instance_id"])) { fd.ApplicantProspectId = Convert.ToInt32(dr["prospect_instance_id"]); }
                if (!DBNull.Value.Equals(dr["contract_id"])) { fd.ContractId = Convert.ToInt32(dr["contract_id"]); }
                if (!DBNull.Value.Equals(dr["key_id"])) { fd.KeyId = Convert.ToInt32(dr["key_id"]); }
                if (!DBNull.Value.Equals(dr["oa_application_form_id"])) { fd.ApplicationFormId = Convert.ToInt32(dr["oa_application_form_id"]); }
                if (!DBNull.Value.Equals(dr["oa_field_id"])) { fd.FieldId = Convert.ToInt32(dr["oa_field_id"]); }
                if (!DBNull.Value.Equals(dr["isDirty"])) { fd.IsDirty = Convert.ToBoolean(dr["isDirty"]); }
				if (!DBNull.Value.Equals(dr["other_desc"])) { fd.OtherDescription = dr["other_desc"].ToString(); }

				//set BlockEnabled
				fd.FieldBlockId = fei.FieldBlockId;
				// Fields whose own oa_block_id is 47 or 48 take their flag from the map built
				// above, looked up by this row's section item and ordinal. When either key is
				// absent the flag keeps whatever FieldData holds by default. For forms other than
				// type 16 the map is empty, so nothing changes.
				if(f.BlockId != null) {
					if(f.BlockId == 47 || f.BlockId == 48) {
						Dictionary<int, bool> blocks;
						if(enableBlocks.TryGetValue(fei.SectionItemId.Value, out blocks)) {
							bool enabled;
							if(blocks.TryGetValue(fd.Ordinal.Value, out enabled)) {
								fd.IsBlockEnabled = enabled;
							}
						}
					}
				}

				// The field's datatype is copied onto its data so the value can be handled without
				// the FieldItem.
				fd.DataType = f.DataType;
                // Falls back to the element name "data" when FieldData supplies none.
                if (fd.XMLElement == null)
                {
                    fd.XMLElement = "data";
                }
                // For image and document fields the stored data is the file name, so it is also
                // copied into the data's AttachmentFile; other UI types get an empty
                // AttachmentFile.
                if ((f.UIType == "IMG" && fd.Data != null) || (f.UIType == "DOC" && fd.Data != null))
                {
                    attachment.Attachment = fd.Data.ToString();
                }

				fd.AttachmentFile = attachment;
                f.FieldData = fd;

                //data-driven pages
                if (f.SPName != null)
                {
                    // Every procedure call starts with @school_id; the switch adds per-procedure
                    // parameters and output column renames, and the AllowDdlbSelection branch may
                    // add more.
                    List<InputParameter> parameters = new List<InputParameter>();
                    InputParameter parm1 = new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId };
                    parameters.Add(parm1);
                    // Null means the procedure's columns are used as returned; a list renames
                    // source columns to the dd_id, dd_description and dd_data names the lookup
                    // list uses.
                    OutputColumnList outputColumns = null;

                    // Lists are cached within this call under the procedure name alone, so any
                    // case whose parameters vary by row must turn caching off; otherwise a later
                    // row would reuse a list fetched with another row's parameters.
                    bool doCache = true;
                    switch (f.SPName)
                    {
                        case "ddlb_oa_payment_options":
                            InputParameter parmApplicationFormId = new InputParameter() { Name = "@oa_application_form_id", DbType = DbType.Int32, Value = fd.ApplicationFormId };
                            parameters.Add(parmApplicationFormId);
                            break;
                        case "ddlb_transfer_school":
                            InputParameter parmChosenInq = new InputParameter() { Name = "@chosen_inq", DbType = DbType.Int32, Value = 0 };
                            parameters.Add(parmChosenInq);
                            break;
                        case "ddlb_adm_school_years":
                            InputParameter parmPublishInd = new InputParameter() { Name = "@publish_ind", DbType = DbType.Int32, Value = 1 };
                            parameters.Add(parmPublishInd);
                            break;
                        case "si_adm_ddlb_connections_rel_type":
                            // Both parameters depend on the field block: @oa_app is 1 for block
                            // 149 and 0 otherwise, and @oa_block_id is 2 for blocks 32 and 59 and
                            // otherwise Convert.ToInt32(null), which is 0. This is why caching is
                            // off here.
                            InputParameter parmOaApp = new InputParameter() { Name = "@oa_app", DbType = DbType.Int32, Value = (fei.FieldBlockId == 149) ? 1 : 0 };
                            parameters.Add(parmOaApp);
                            InputParameter parmOaFormBlock = new InputParameter() { Name = "@oa_block_id", DbType = DbType.Int32, Value = (fei.FieldBlockId == 32 || fei.FieldBlockId == 59) ? 2 : Convert.ToInt32(null) };
                            parameters.Add(parmOaFormBlock);
                            doCache = false;
                            break;
                        case "ddlb_school_year_current":
                            // @display is 9 for field block 425 and 0 otherwise, so this list is
                            // also per block and is not cached.
                            InputParameter parmDdDisplay = new InputParameter() { Name = "@display", DbType = DbType.Int32, Value = (fei.FieldBlockId == 425) ? 9 : 0 };
                            parameters.Add(parmDdDisplay);
                            doCache = false;
                            break;
                        case "fc_inq_interest_get":
                            InputParameter parmOnBoardInq = new InputParameter() { Name = "@onBoard_inq", DbType = DbType.Int32, Value = 1 };
                            parameters.Add(parmOnBoardInq);
                            break;
                        case "si_adm_admission_programs_get":
                            InputParameter parmActiveInd = new InputParameter() { Name = "@active_ind", DbType = DbType.Int32, Value = 1 };
                            parameters.Add(parmActiveInd);
                            // These renames hold only when AllowDdlbSelection is false; that
                            // branch replaces outputColumns entirely.
                            outputColumns = new OutputColumnList();
                            outputColumns.Add("pk", "dd_id");
                            outputColumns.Add("short_description", "dd_description");
                            break;
                        case "medical_history_category_get":
                        case "medication_get":
                        case "medical_allergy_get":
                        case "medical_condition_get":
                            outputColumns = new OutputColumnList();
                            outputColumns.Add("id", "dd_id");
                            outputColumns.Add("description", "dd_description");
                            break;
                        case "in_application_current_grade_get":
                        case "si_adm_tests_get":
                            outputColumns = new OutputColumnList();
                            outputColumns.Add("pk", "dd_id");
                            outputColumns.Add("short_description", "dd_description");
                            break;
                        //we need to be able to show the country also
                        case "ddlb_province":
                            outputColumns = new OutputColumnList();
                            outputColumns.Add("state_province_code", "dd_id");
                            outputColumns.Add("state_province_name", "dd_description");
                            outputColumns.Add("country_name", "dd_data");
                            break;
                    }

                    // Starts empty; one of the branches below always replaces it.
                    List<DataDirectResult> data = new List<DataDirectResult>();

                    //special cases
                    if (f.SPName == "ddlb_account_type")
                    {
                        // Account types are built in code from the form's gateway account rather
                        // than fetched, and they are never cached, so each such row loads the
                        // application form again.
                        data = GetAccountType(schoolId, loggedInUserId, fei.ApplicationFormId.Value);
                    }
                    else if(f.SPName == "ddlb_account_holder_type")
                    {
                        // Fixed two-entry list; no database call.
                        data = GetAccountHolderType();
                    }

                    else
                    {
                        //if we want to only show DDLB elements that were selected 
                        //this doesn't work with authorized persons (felement_secondary_contact)
                        //because we need everyone available every time
                        //and the application should be reloaded for authorized persons too
                        if (f.AllowDdlbSelection)
                        {
							//do not cache
							if(f.SPName != "fc_inq_interest_get") {
								// The list now depends on @oa_field_block_item_id, which differs
								// per row, so caching is off; fc_inq_interest_get keeps caching
								// because its repeat rows are filtered by interest below.
								doCache = false;
							}

                            InputParameter parmFieldBlockItemId = new InputParameter() { Name = "@oa_field_block_item_id", DbType = DbType.Int32, Value = fei.FieldElementItemId };
                            parameters.Add(parmFieldBlockItemId);
                            // Builder mode asks for every option (0); any other builder value,
                            // including null, asks for selected options only (1).
                            InputParameter parmSelectedInd = new InputParameter() { Name = "@selected_ind", DbType = DbType.Int32, Value = ((builder == true) ? 0 : 1) };
                            parameters.Add(parmSelectedInd);

                            // Replaces any mapping chosen in the switch with the four dd_ columns
                            // passed through unchanged; field block 452 also keeps a category
                            // column.
                            outputColumns = new OutputColumnList();

                            outputColumns.Add("dd_id", "dd_id");
                            outputColumns.Add("dd_description", "dd_description");
                            outputColumns.Add("dd_selected", "dd_selected");
                            outputColumns.Add("dd_default", "dd_default");

                            if (fei.FieldBlockId == 452)
                            {
                                outputColumns.Add("category", "category");
                            }
                        }

                        //for fc_inq_interest_get, we need to read in the info of
                        //all section items including ones without text boxes so we know
                        //the full selection
                        if (fei.SectionItemId == previousSectionItemId && f.SPName == "fc_inq_interest_get" && results.ContainsKey(f.SPName)) {
                            //get list of 1 using fd.Interest
                            List<DataDirectResult> interestData = results[f.SPName];
                            // Within one section item, later fc_inq_interest_get rows keep only
                            // the cached entry whose dd_id equals this row's interest, while the
                            // first row of an item gets the full list, fetched or cached. Example:
                            // item 5 with interests 12 then 14 gets the full list, then a
                            // one-entry list for dd_id 14. A null interest matches nothing and
                            // yields an empty list; each dd_id must convert to an int.
                            data = interestData.Where(i => Convert.ToInt32(i["dd_id"]) == fd.Interest).ToList();
                        } else if (doCache && results.ContainsKey(f.SPName)) {
                            // Reuses the cached list object itself, so rows served from the cache
                            // share one instance.
                            data = results[f.SPName];
                        } else {
                            // Fetches the list and, when it can be cached, stores it so later rows
                            // with the same procedure skip the call.
                            data = DataDirectResult.GetList(schoolId, f.SPName, parameters, outputColumns);
                            if (doCache) {
                                results.Add(f.SPName, data);
                            }
                        }
                    }
                    f.LookUpList = data;
                }

                // Element id 3 carries a file of its own; its name comes from the untrimmed
                // attachment column, unlike the trimmed value taken from table 0.
                if (e.Id == 3)
                {
                    if (!DBNull.Value.Equals(dr["attachment"]))
                    {
                        act.Attachment = dr["attachment"].ToString();
                    }
                }

                e.AttachmentFile = act;
                fei.FieldItem = f;
                fei.ElementItem = e;

                //Merge FieldElementItem into SectionItemList
                foreach (SectionItem si in secItem)
                {
                    // Linear scan per row: the element is added to every item with the same id,
                    // and a row with no matching item is dropped.
                    if (si.SectionItemId == fei.SectionItemId)
                    {
                        if (si.FieldElementItems == null)
                        {
                            si.FieldElementItems = new List<FieldElementItem>();
                        }
                        si.FieldElementItems.Add(fei);
                    }
                }

                // Remembered for the fc_inq_interest_get repeat check on the next row.
                previousSectionItemId = fei.SectionItemId;
            }
            return secItem;
        }
        #endregion

		/// <summary>
		/// Returns the account-type options for the form's gateway account. A form without a
		/// gateway id uses 0, and any id other than 1 to 4 gives an empty list. Each gateway pairs
		/// its own dd_id codes with display text; for example, gateway 4 maps DDA to checking and
		/// SAV to savings.
		/// </summary>
		public static List<DataDirectResult> GetAccountType(int schoolId, int loggedInUserId, int applicationFormId)
		{
			int gatewayId = 0;
			ApplicationForm app = ApplicationForm.ApplicationFormGet(schoolId, loggedInUserId, applicationFormId, null);
			if(app.GatewayAccount.GatewayId.HasValue) {
				gatewayId = app.GatewayAccount.GatewayId.Value;
			}
			List<DataDirectResult> data = new List<DataDirectResult>();
			switch(gatewayId) {
				case 1:
					DataDirectResult type = new DataDirectResult();
					type["dd_id"] = "CHECKING";
					type["dd_description"] = "CHECKING";
					data.Add(type);
					type = new DataDirectResult();
					type["dd_id"] = "SAVING";
					type["dd_description"] = "SAVING";
					data.Add(type);
					break;
				case 2:
					type = new DataDirectResult();
					type["dd_id"] = "0";
					type["dd_description"] = "checking";
					data.Add(type);
					type = new DataDirectResult();
					type["dd_id"] = "1";
					type["dd_description"] = "savings";
					data.Add(type);
					type = new DataDirectResult();
					type["dd_id"] = "2";
					type["dd_description"] = "business checking";
					data.Add(type);
					break;
				case 3:
					type = new DataDirectResult();
					type["dd_id"] = "checking";
					type["dd_description"] = "checking";
					data.Add(type);
					type = new DataDirectResult();
					type["dd_id"] = "savings";
					type["dd_description"] = "savings";
					data.Add(type);
					break;
				case 4:
					type = new DataDirectResult();
					type["dd_id"] = "DDA";
					type["dd_description"] = "checking";
					data.Add(type);
					type = new DataDirectResult();
					type["dd_id"] = "SAV";
					type["dd_description"] = "savings";
					data.Add(type);
					break;
			}
			// ToList hands back a new list rather than the local instance.
			return data.ToList();
		}

		/// <summary>
		/// Fixed options whose dd_id and dd_description are the same text; a new list is built on
		/// each call.
		/// </summary>
		public static List<DataDirectResult> GetAccountHolderType()
		{
			List<DataDirectResult> data = new List<DataDirectResult>();
			DataDirectResult holder = new DataDirectResult();
			holder["dd_id"] = "personal";
			holder["dd_description"] = "personal";
			data.Add(holder);
			holder = new DataDirectResult();
			holder["dd_id"] = "business";
			holder["dd_description"] = "business";
			data.Add(holder);
			return data;
		}

		/// <summary>
		/// Runs the contract section validation query for an application, with submit passed
		/// through as given, and maps the reader's rows straight to SectionItem objects, with no
		/// field elements or lookup lists.
		/// </summary>
		public static List<SectionItem> ContractSectionValidate(int schoolId, int loggedInUserId, int applicationId, bool? submit)
		{
			IDbDataProviderForOnlineApplication DB = DbProviderFactory.GetDbProvider(schoolId);
			IDataReader ds = DB.ContractSectionValidate(applicationId, submit, loggedInUserId);
			List<SectionItem> si = cCBO.FillList<SectionItem>(ds);
			return si;
		}

        /// <summary>
        /// Deletes by section item id alone, through the school's provider.
        /// </summary>
        public static void DeleteApplicationSectionItem(int schoolId, int loggedInUserId, int sectionItemId) 
		{
        	IDbDataProviderForOnlineApplication DB = DbProviderFactory.GetDbProvider(schoolId);
			DB.ApplicationSectionItemDelete(sectionItemId);
		}

		/// <summary>
		/// An empty list returns before any database call; otherwise the whole list is sent in one
		/// call as new positions for the oa_section_item table.
		/// </summary>
		public static void SectionItemSortOrderUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<SectionItem> sectionItems)
		{
			//check arguments
			if(sectionItems.Count <= 0) { return; }

			IDbDataProviderForOnlineApplication DB = DbProviderFactory.GetDbProvider(schoolId);
			DB.ApplicationFormPositionSave(applicationFormId, SectionItem.GenerateSectionItemXml(sectionItems), "oa_section_item");
		}

		/// <summary>
		/// Builds the reorder document: one row element per item, in list order, with the id as pk
		/// and the position as new_position, numbers written with the invariant culture. Example:
		/// items (12, 1) and (15, 2) give &lt;order&gt;&lt;row pk="12" new_position="1"
		/// /&gt;&lt;row pk="15" new_position="2" /&gt;&lt;/order&gt;; an empty list gives &lt;order
		/// /&gt;. OmitXmlDeclaration keeps WriteStartDocument from emitting a declaration.
		/// </summary>
		public static string GenerateSectionItemXml(List<SectionItem> sectionItems)
		{
            //create the xml to pass to the database
			StringBuilder sb = new StringBuilder();

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			settings.OmitXmlDeclaration = true;

			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("order");
                
				foreach (SectionItem item in sectionItems)
				{
					// Any item lacking an id or position aborts the whole document with
					// cBLException, so a partial order is never returned.
					if (item.SectionItemId == null || item.Position == null)
					{
						throw new cBLException("SectionItemId and Position must exist for each row.", ExceptionCode.BadArguments);
					}
					writer.WriteStartElement("row");
					writer.WriteAttributeString("pk", item.SectionItemId.Value.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("new_position", item.Position.Value.ToString(CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
                
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
			// Read only after the writer is closed, so all buffered output has reached the
			// StringBuilder.
			return sb.ToString();
		}

        /// <summary>
        /// Create a custom record.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // Stamps the modifying user, then fills a null ElementItem, its AttachmentFile and a
            // null FieldBlockItem with empty objects so the save call receives complete nested
            // objects.
            this.last_modify_user_id = loggedInUserId;
            if (this.ElementItem == null) { this.ElementItem = new ElementItem(); }
            if (this.ElementItem.AttachmentFile == null) { this.ElementItem.AttachmentFile = new AttachmentFile(); }
            if (this.FieldBlockItem == null) { this.FieldBlockItem = new FieldBlockItem(); }
            //use the calling program's database provider (DBManager class in DAL)
            this.SectionItemId = DbProviderFactory.GetDbProvider((int)this.school_id).ApplicationSectionItemSave(this);
			// The provider's save returns the new id, which is stored on the object before being
			// returned.
			return this.SectionItemId.Value;
        }

        /// <summary>
        /// Update an existing custom record.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Same stamping and null filling as CreateObject, except that a missing AttachmentFile
            // is not created; when it is null the file handling below is skipped.
            this.last_modify_user_id = loggedInUserId;
            if (this.ElementItem == null) { this.ElementItem = new ElementItem(); }
            if (this.FieldBlockItem == null) { this.FieldBlockItem = new FieldBlockItem(); }

			bool isAttachment = false;
			//when we have an element of type file add the SectionItemId on write of oa_file_attachment table
			if(this.ElementItem != null && this.ElementItem.Id == 3 && this.ElementItem.AttachmentFile != null) {
				isAttachment = true;
				// File elements (id 3) get their attachment name prefixed with si<id>_ once, and a
				// name that already has the prefix is left alone. Example: SectionItemId 42 with
				// "map.pdf" becomes "si42_map.pdf", and a second save keeps that name.
				if(!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.Attachment) && !this.ElementItem.AttachmentFile.Attachment.StartsWith("si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_", StringComparison.Ordinal)) {
					this.ElementItem.AttachmentFile.Attachment = "si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_" + this.ElementItem.AttachmentFile.Attachment;
				}
				//if attachment to delete equal attachment on the server, delete it from the FTP server
				//should of done before it got here... so just in case set back to null.
				if(!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentRemove) && this.ElementItem.AttachmentFile.AttachmentRemove == this.ElementItem.Setting1.Trim()) 
				{
					// Compared against the trimmed Setting1; when the name to remove is the
					// element's current file, the row is saved with Attachment null.
					this.ElementItem.AttachmentFile.Attachment = null;
				}
			}

            //use the calling program's database provider (DBManager class in DAL)
            DbProviderFactory.GetDbProvider((int)this.school_id).ApplicationSectionItemSave(this);

			//if this is a file check the file name for deletion.
			if(isAttachment) {
				// File work runs only after the row is saved, and only when there is a name to
				// keep or a name to remove.
				if (!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.Attachment) || !string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentRemove)) {
						sellaRel.nTools.FileUtility fileUtility = new sellaRel.nTools.FileUtility(this.school_id.Value, loggedInUserId);
						//get the name of the folder from the clRef table
						string folder = sellaRel.nOnlineForm.OnlineForm.GetAttachmentFolder(this.FormTypeId.Value, false);
						if(!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentRemove)) {
							//since we won't know the section item for the old file adding it now
							//this wasn't saved in the key in attachment file update earlier because
							//we wouldn't know it until after writing attachmentFile data
							if(!this.ElementItem.AttachmentFile.AttachmentRemove.StartsWith("si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_", StringComparison.Ordinal)) {
								// Adds the same si<id>_ prefix to the name being removed so it
								// matches the stored file name. Example: item 42 removing
								// "old.pdf" deletes "si42_old.pdf".
								this.ElementItem.AttachmentFile.AttachmentRemove = "si" + SectionItemId.Value.ToString(CultureInfo.InvariantCulture) + "_" + this.ElementItem.AttachmentFile.AttachmentRemove;
							}
							fileUtility.fileFuncs.DeleteFile(folder, this.ElementItem.AttachmentFile.AttachmentRemove);
						}
						//we can have an AttachmentTemp = upload and Attachment = null on submit
						if(!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentTemp)) {
							// A new upload named in AttachmentTemp is moved to the final prefixed
							// Attachment name in the folder; nothing is moved unless both names
							// are set.
							fileUtility.fileFuncs.MoveToFtpImages(this.ElementItem.AttachmentFile.AttachmentTemp, this.ElementItem.AttachmentFile.Attachment, folder);
						}
				}
			}

			// Returns the id already on the object; the provider's return value is not used for
			// updates.
			return this.SectionItemId.Value;
        }

        /// <summary>
        /// Check before updating a record.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // Rejects null, zero and negative ids before an update.
            if (SectionItemId == null || SectionItemId.Value < 1)
            {
                throw new cBLException("SectionItemId must be not null and greater than zero.", ExceptionCode.ArgumentValueNotSupported);
            }
        }

		/// <summary>
		/// Convenience form that wraps a single field id in an array.
		/// </summary>
		public FieldElementItem FindFieldByFieldId(int fieldId) {
			return FindFieldByFieldId(new int[] { fieldId });
		}

		/// <summary>
		/// Returns the first field element, in list order, whose FieldData.FieldId is in the array,
		/// skipping elements without FieldItem or FieldData; null comes back when nothing matches
		/// or the list is null or empty.
		/// </summary>
		public FieldElementItem FindFieldByFieldId(int[] fieldIds) {
			FieldElementItem item = null;
			if (FieldElementItems != null && FieldElementItems.Count > 0) {
				item = FieldElementItems.Find(f => f.FieldItem != null && f.FieldItem.FieldData != null && fieldIds.Contains(f.FieldItem.FieldData.FieldId));
			}
			return item;
		}

		//this will find the first field of each field id
		public Dictionary<int, FieldElementItem> GetFieldDictionary() {
			// Ids of 0 or less are skipped, and a null FieldElementItems gives an empty
			// dictionary. Example: elements with field ids 7, 7, 9 give {7: first element, 9:
			// third element}.
			Dictionary<int, FieldElementItem> items = new Dictionary<int,FieldElementItem>();
			foreach(FieldElementItem item in FieldElementItems ?? new List<FieldElementItem>()) {
				if(item.FieldItem != null && item.FieldItem.FieldData != null && item.FieldItem.FieldData.FieldId > 0 && !items.ContainsKey(item.FieldItem.FieldData.FieldId)) {
					items.Add(item.FieldItem.FieldData.FieldId, item);
				}
			}
			return items;
		}

		//this will find the first field of each field block id
		//there is an assumption that the ordinal is not important in this case
		public Dictionary<int, FieldElementItem> GetFieldBlockDictionary() {
			// Elements without FieldItem, FieldData or a block id are skipped; the first element
			// seen for a block wins.
			Dictionary<int, FieldElementItem> items = new Dictionary<int, FieldElementItem>();
			foreach(FieldElementItem item in FieldElementItems ?? new List<FieldElementItem>()) {
				if(item.FieldItem != null && item.FieldItem.FieldData != null && item.FieldBlockId != null) {
					if(!items.ContainsKey(item.FieldBlockId.Value)) {
						items.Add(item.FieldBlockId.Value, item);
					}
				}
			}
			return items;
		}

        // Members that only SectionItem.2.cs had (that copy stays out of the build).
        public override DateTime? insert_date
        {
            // Plain pass-through to the _insert_date backing field with no conversion.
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
            // Plain pass-through to the _modified_date backing field.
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
            // Set by CreateObject and UpdateObject from the caller's user id before each save.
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
            // The list object itself is stored and returned, so callers share it.
            get
            {
                return _fieldsToNull;
            }
            set
            {
                _fieldsToNull = value;
            }
        }
        public string vendor_external_id
        {
            get { return _vendorExternalId; }
            // Each value set here passes through StringUtility.ScrubText before it is stored; the
            // getter returns the stored result.
            set { _vendorExternalId = StringUtility.ScrubText(value); }
        }
        public static List<SectionItem> SectionItemGet(int schoolId, int loggedInUserId, int applicationFormId,bool? builder, int? sectionId, int? sectionItemId, int? keyId)
        {
            List<SectionItem> retVal;

            DataSet dsResults = ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationSectionItemGet(applicationFormId, sectionId, sectionItemId, keyId);
            retVal = cCBO.FillList<SectionItem>(dsResults.Tables[0].CreateDataReader(), false);
            // One AttachmentFile per table-0 row: sia is assigned and then replaced, so no two
            // items share an instance, and a DBNull attachment leaves that item's file unnamed.
            nAdmissions.AttachmentFile sia = new AttachmentFile();
           
            foreach (DataRow dr in dsResults.Tables[0].Rows)
            {
                if (!DBNull.Value.Equals(dr["attachment"]))
                {
                    sia.Attachment = dr["attachment"].ToString().Trim();
                }
                retVal.Find(i => i.SectionItemId == Convert.ToInt32(dr["oa_section_item_id"])).ElementItem.AttachmentFile = sia;
                sia = new AttachmentFile();
            }

            // Previous row's section item id, starting at 0, for the fc_inq_interest_get repeat
            // check.
            int? sectionEditId = 0;
            // Per-call lookup cache keyed by procedure name, following the same rules as in
            // SectionItemLoad.
            Dictionary<string, List<DataDirectResult>> dbCalls = new Dictionary<string, List<DataDirectResult>>();
            
            foreach (DataRow dr in dsResults.Tables[1].Rows)
            {
                FieldElementItem fieldElementItem = new FieldElementItem();
                FieldItem fieldItem = new FieldItem();
                ElementItem elementItem = new ElementItem();
                AttachmentFile ai = new AttachmentFile();
                AttachmentFile aiCase = new AttachmentFile();

                FieldData data = new FieldData();

                fieldElementItem.ApplicationFormId = Convert.ToInt32(dr["oa_application_form_id"]);
                fieldElementItem.SectionItemId = Convert.ToInt32(dr["oa_section_item_id"]);
                fieldElementItem.FieldElementItemId = Convert.ToInt32(dr["oa_field_block_item_id"]);
                fieldElementItem.Position = Convert.ToInt32(dr["block_item_position"]);
                if (!DBNull.Value.Equals(dr["oa_field_block_id"])) fieldElementItem.FieldBlockId = Convert.ToInt32(dr["oa_field_block_id"]);

                // Convert.ToByte throws OverflowException for element ids above 255.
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

                // DBNull and empty text both leave Data unset; otherwise the raw column object is
                // kept.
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

                data.FieldBlockId = fieldElementItem.FieldBlockId;
                data.DataType = fieldItem.DataType;

                if (data.XMLElement == null)
                {
                    data.XMLElement = "data";  // default
                }

                // Image and document fields copy their data, the file name, into the data's
                // attachment.
                if ((fieldItem.UIType == "IMG" && data.Data != null) || (fieldItem.UIType == "DOC" && data.Data != null))
                {
                    aiCase.Attachment = data.Data.ToString();
                }

                data.AttachmentFile = aiCase;

                fieldItem.FieldData = data;

                if (fieldItem.SPName != null)
                {
                    List<InputParameter> inputs = new List<InputParameter>();
                    
                    quateBex.nDataDirect.InputParameter ipSchool = new quateBex.nDataDirect.InputParameter
                    {
                        Name = "@school_id",
                        DbType = DbType.Int32,
                        Value = schoolId
                    };

                    inputs.Add(ipSchool);
                    OutputColumnList outputColumnList = null;
                    // Turned off below wherever the parameters vary per block or per item, since
                    // the cache key is only the procedure name.
                    var cache = true;
                    List<DataDirectResult> dataDirect = new List<DataDirectResult>();

                    switch (fieldItem.SPName)
                    { 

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
                      
                        case "si_adm_ddlb_connections_rel_type":
                            // @oa_app is 1 for field block 149 and 0 otherwise; @oa_block_id is 2
                            // for blocks 32 or 59 and otherwise Convert.ToInt32(null), which is 0.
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
                        case "ddlb_school_year_current":
                            // @display is 9 for block 425 and 0 otherwise, which is why this list
                            // is not cached.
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
                        case "si_adm_admission_programs_get":
                        case "in_application_current_grade_get":
                        case "si_adm_tests_get":
                            // On this path si_adm_admission_programs_get only renames columns and
                            // sends no extra parameter.
                            outputColumnList = new OutputColumnList
                            {
                                { "pk", "dd_id" },
                                { "short_description", "dd_description" }
                            };
                            break;
                        case "ddlb_province":
                            outputColumnList = new OutputColumnList
                            {
                                { "state_province_code", "dd_id" },
                                {"state_province_name", "dd_description"},
                                {"country_name", "dd_data"}
                            };
                            break;

                    }

                    dataDirect = new List<DataDirectResult>();
         
                    if (fieldItem.SPName == "ddlb_account_type")
                    {
                        // Uses the method's applicationFormId rather than the row's form id.
                        dataDirect = GetAccountType(schoolId, loggedInUserId, applicationFormId);
                    }
                    else if (fieldItem.SPName == "ddlb_account_holder_type")
                    {
                        dataDirect = GetAccountHolderType();
                    }
                    else
                    {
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

                            // builder true asks for all options (0); false or null asks for the
                            // selected ones (1).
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

                            if (fieldElementItem.FieldBlockId == 452)
                            {
                                outputColumnList.Add("category", "category");
                            }
                        }

                        // Same repeat rule as SectionItemLoad: later fc_inq_interest_get rows of
                        // one section item get only the cached entry whose dd_id equals their
                        // interest.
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
                            dataDirect = DataDirectResult.GetList(schoolId, fieldItem.SPName, inputs, outputColumnList);
                            if(cache)
                                dbCalls.Add(fieldItem.SPName, dataDirect);
                        }
                    }

                    fieldItem.LookUpList = dataDirect;
                }

                // Element id 3 takes its file name from the untrimmed attachment column; other
                // elements get an empty AttachmentFile.
                if (elementItem.Id == 3 && !DBNull.Value.Equals(dr["attachment"]))
                {
                    ai.Attachment = dr["attachment"].ToString();
                }
                elementItem.AttachmentFile = ai;

                fieldElementItem.FieldItem = fieldItem;
                fieldElementItem.ElementItem = elementItem;
                // Attaches the element to every item with the same id; rows with no matching item
                // are dropped.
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

                // Remembered for the next row's repeat check.
                sectionEditId = fieldElementItem.SectionItemId;

            }

            return retVal;
        }
    }
}
