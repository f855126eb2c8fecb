/*
 * Loads, saves, deletes and reorders the items that place a field or element inside a form
 * section, using the school's database provider. FieldBlockGet maps provider rows onto items. It
 * then rereads the same rows to attach files to items whose element Id is 3. CreateObject and
 * UpdateObject replace null sub-objects with empty ones before saving. After the save,
 * UpdateObject prefixes attachment names with the item id and deletes or moves the stored files.
 * FieldBlockItemSortOrderUpdate turns a list of ids and positions into an XML document for one
 * positional save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using sellaRel.nBlExceptions;
using sellaRel.nOnlineApplication;
using sellaRel.nSchool;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using sellaRel.nAdmissions;

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// The KnownType entries let DataContract serialization resolve the interface-typed ElementItem
    /// and FieldItem members to these concrete classes.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(ElementItem))]
    [KnownType(typeof(FieldItem))]
    public class FieldElementItem : BaseObj, IFieldElementItem
    {
        private int? _applicationFormId;
        private int? _sectionItemId;
        private int? _fieldElementItemId;
        private int? _fieldBlockId;
        private int? _position;
        private int? _subBlockPosition;
        private int? _sectionId;
        private IElementItem _elementItem;
        private IFieldItem _fieldItem;

        [DALColumn("oa_application_form_id")]
        [DataMember]
        public int? ApplicationFormId
        {
            get { return _applicationFormId; }
            set { _applicationFormId = value; }
        }

        [DALColumn("oa_section_item_id")]
        [DataMember]
        public int? SectionItemId
        {
            get { return _sectionItemId; }
            set { _sectionItemId = value; }
        }

        [DataMember]
        [DALColumn("oa_field_block_item_id")]
        public int? FieldElementItemId
        {
            get { return _fieldElementItemId; }
            set { _fieldElementItemId = value; }
        }

        [DataMember]
        [DALColumn("oa_field_block_id")]
        public int? FieldBlockId
        {
            get { return _fieldBlockId; }
            set { _fieldBlockId = value; }
        }

        [DALColumn("block_item_position")]
        [DataMember]
        public int? Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Left out of JSON output when null, as is SectionId below.
        /// </summary>
        [DALColumn("sub_block_position")]
        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SubBlockPosition
        {
            get { return _subBlockPosition; }
            set { _subBlockPosition = value; }
        }

        [DataMember]
        [DALColumn("oa_section_id")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SectionId
        {
            get { return _sectionId; }
            set { _sectionId = value; }
        }

        /// <summary>
        /// TypeNameHandling.Objects writes the concrete type into the JSON, so the interface-typed
        /// member can be rebuilt as the right class; FieldItem below does the same.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        [DALSubInfo(typeof(ElementItem))]
        public IElementItem ElementItem
        {
            get { return _elementItem; }
            set { _elementItem = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(FieldItem))]
        public IFieldItem FieldItem
        {
            get { return _fieldItem; }
            set { _fieldItem = value; }
        }

        /// <summary>
        /// Null-safe: false when FieldItem or its FieldData is missing, otherwise whatever
        /// FieldData.HasDataValue reports.
        /// </summary>
        public bool HasDataValue()
        {
            return FieldItem != null && FieldItem.FieldData != null && FieldItem.FieldData.HasDataValue();
        }

        #region DAL Overrides
        /// <summary>
        /// These overrides only pass through to the inherited backing fields.
        /// </summary>
        public override DateTime? insert_date
        {
            get
            {
                return this._insert_date;
            }
            set
            {
                this._insert_date = value;
            }
        }

        public override DateTime? modified_date
        {
            get
            {
                return _modified_date;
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

        #endregion DAL Overrides
                        
        /// <summary>
        /// The setter stores the value after StringUtility.ScrubText; the getter returns that
        /// scrubbed value.
        /// </summary>
        public string vendor_external_id
        {
            get
            {
                return _vendorExternalId;
            }
            set
            {
                _vendorExternalId = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// The reader is copied into a DataTable so its rows can be read twice: once to fill the
        /// objects and again for the attachment column, which no property maps.
        /// </summary>
        public static List<FieldElementItem> FieldBlockGet(int schoolId, int loggedInUserId, int SectionItemId, int? FieldElementItemId)
        {
            List<FieldElementItem> output = new List<FieldElementItem>();
            DataTable tbl = new DataTable();

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).ApplicationFieldBlockGet(SectionItemId, FieldElementItemId))
            {
                // A null reader leaves the table empty, and FillList then reads a table with no
                // rows.
                if (reader != null)
                    tbl.Load(reader);
            }

            output = cCBO.FillList<FieldElementItem>(tbl.CreateDataReader(), false);

            foreach (FieldElementItem item in output)
            {                
                // Only items with an element Id of 3 get an AttachmentFile, taken from the row
                // whose oa_field_block_item_id equals the item's id.
                if(item.ElementItem != null && item.ElementItem.Id == 3)
                {
                    foreach (DataRow row in tbl.Rows)
                    {
                        if (item.FieldElementItemId == Convert.ToInt32(row["oa_field_block_item_id"]))
                        {
                            if (row["attachment"] != System.DBNull.Value)
                            {
                                sellaRel.nAdmissions.AttachmentFile attachmentFile = new AttachmentFile();
                                attachmentFile.Attachment = row["attachment"].ToString();
                                item.ElementItem.AttachmentFile = attachmentFile;
                            }
                            else
                            {
                                sellaRel.nAdmissions.AttachmentFile attachmentFile = new AttachmentFile();
                                item.ElementItem.AttachmentFile = attachmentFile;
                            }
                        }
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Deletes the information of an application field block by FieldBlockItemId.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="FieldElementItemId"></param>
        public static void DeleteApplicationFieldBlockItem(int schoolId, int loggedInUserId, int FieldElementItemId)
        {
            // Deletes by id alone, with no object loaded; the log entry is written as a Save
            // action.
            cLogger.LogBLAction(schoolId, loggedInUserId, "FieldBlockItem.DeleteObject", clEnum.cEnum.ActionType.Save);
            DbProviderFactory.GetDbProvider(schoolId).ApplicationFieldBlockItemDelete(FieldElementItemId);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FieldBlockItem.CreateObject", clEnum.cEnum.ActionType.Save);
            last_modify_user_id = loggedInUserId;
            // Null sub-objects are replaced with empty ones so the provider's save always receives
            // an ElementItem, its AttachmentFile and a FieldItem.
            if (this.ElementItem == null)
            {
                this.ElementItem = new ElementItem();
            }
            if (this.ElementItem.AttachmentFile == null)
            {
                this.ElementItem.AttachmentFile = new AttachmentFile();
            }
            if (this.FieldItem == null)
            {
                this.FieldItem = new FieldItem();
            }
            // The id returned by the save is stored on this object and returned.
            FieldElementItemId = DbProviderFactory.GetDbProvider(school_id.Value).ApplicationFieldBlockItemSave(this);            

            return this.FieldElementItemId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FieldBlockItem.UpdateObject", clEnum.cEnum.ActionType.Save);
            last_modify_user_id = loggedInUserId;
            if (this.ElementItem == null)
            {
                this.ElementItem = new ElementItem();
            }
            if (this.ElementItem.AttachmentFile == null)
            {
                this.ElementItem.AttachmentFile = new AttachmentFile();
            }
            if (this.FieldItem == null)
            {
                this.FieldItem = new FieldItem();
            }
            // The flag is set before the save so the file steps after it run only for Id 3
            // elements.
            bool attachment = false;
            if(this.ElementItem != null && this.ElementItem.Id == 3 && this.ElementItem.AttachmentFile != null)
            {
                attachment = true;
                // Adds "fbi{id}_" unless it is already there, so repeated saves don't stack
                // prefixes: with id 42, "cv.pdf" becomes "fbi42_cv.pdf", and "fbi42_cv.pdf" stays
                // unchanged. Invariant formatting and ordinal comparison keep the prefix the same
                // under any culture.
                if (!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.Attachment) && !this.ElementItem.AttachmentFile.Attachment.StartsWith("fbi" + this.FieldElementItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_", StringComparison.Ordinal))
                {
                    this.ElementItem.AttachmentFile.Attachment = "fbi" + this.FieldElementItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.ElementItem.AttachmentFile.Attachment;
                }
            }

            // The row is saved with the prefixed name before any file is touched.
            DbProviderFactory.GetDbProvider(school_id.Value).ApplicationFieldBlockItemSave(this);
            
            if (attachment && (!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.Attachment) || !string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentRemove)))
            {
                FileUtility fileFuncs = new FileUtility(school_id.Value, loggedInUserId, null);
                if (!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentRemove))
                {
                    // The name being removed gets the same prefix, so it matches the stored file
                    // name.
                    if (!this.ElementItem.AttachmentFile.AttachmentRemove.StartsWith("fbi" + this.FieldElementItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_", StringComparison.Ordinal))
                    {
                        this.ElementItem.AttachmentFile.AttachmentRemove = "fbi" + this.FieldElementItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.ElementItem.AttachmentFile.AttachmentRemove;
                    }
                    fileFuncs.fileFuncs.DeleteFile(@"admissions\onlineapp", this.ElementItem.AttachmentFile.AttachmentRemove);
                }
                // The temporary upload is moved under the final prefixed name, and only when both
                // names are set.
                if (!string.IsNullOrEmpty(this.ElementItem.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.ElementItem.AttachmentFile.AttachmentTemp))
                {
                    fileFuncs.fileFuncs.MoveToFtpImages(this.ElementItem.AttachmentFile.AttachmentTemp, this.ElementItem.AttachmentFile.Attachment, @"admissions\onlineapp");
                }
            }

            return this.FieldElementItemId.Value;
        }

        public static void FieldBlockItemSortOrderUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<FieldElementItem> fieldBlockItems)
        {
            // An empty list returns with no log entry and no database call.
            if (fieldBlockItems.Count <= 0)
            {
                return;
            }

            cLogger.LogBLAction(schoolId, loggedInUserId, "FieldBlockItemSortOrderUpdate", clEnum.cEnum.ActionType.Save);
            // The XML is built while the call's arguments are evaluated, so a row missing its id
            // or position throws before ApplicationFormPositionSave runs.
            DbProviderFactory.GetDbProvider(schoolId).ApplicationFormPositionSave(applicationFormId, GenerateFieldItemXml(fieldBlockItems), "oa_field_block_item  ");
        }

        /// <summary>
        /// Builds a document like &lt;order&gt;&lt;row pk="5" new_position="2" /&gt;&lt;/order&gt;,
        /// with one row per item in list order.
        /// </summary>
        private static string GenerateFieldItemXml(List<FieldElementItem> fieldBlockItems)
        {
            StringBuilder sb = new StringBuilder();
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // With no XML declaration, the string starts directly at the order element.
            settings.OmitXmlDeclaration = true;

            System.Xml.XmlWriter xrw = System.Xml.XmlWriter.Create(sb, settings);

            xrw.WriteStartDocument();
            xrw.WriteStartElement("order");
            foreach (FieldElementItem item in fieldBlockItems)
            {
                // Every item needs both values, and the first item without them aborts the whole
                // document.
                if (!item.FieldElementItemId.HasValue || !item.Position.HasValue)
                {
                    throw new cBLException("FieldBlockItemId and Position must exist for each row.", ExceptionCode.General);
                }

                xrw.WriteStartElement("row");
                xrw.WriteAttributeString("pk", item.FieldElementItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xrw.WriteAttributeString("new_position", item.Position.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xrw.WriteEndElement();
            }

            xrw.WriteEndElement();
            xrw.WriteEndDocument();
            // Close flushes the writer into the StringBuilder; without it, ToString could return
            // an incomplete document.
            xrw.Close();

            return sb.ToString();
        }

    } //end class
} //end namespace
