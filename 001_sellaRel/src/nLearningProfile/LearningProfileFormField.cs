/*
 * Describes one field of a learning-profile form, with its layout hints and the user's answer, and
 * loads a form's fields together with their settings. FormFieldView asks the provider for one
 * DataSet and reads it twice, once into settings objects and once into field objects. The fields
 * are reduced to one per FormFieldId, and each keeps the settings that share its FormFieldId.
 * FormInstance.GenerateFieldValueXml then uses the resulting FieldSettings list to choose between
 * per-setting values and the plain Checked, ShortText and LongText answer.
 */
using quateBex;
using clEnum;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nLearningProfile
{
    public class LearningProfileFormField : BaseObj
    {
        private int _formId;
        [DataMember]
        [DALColumn("form_id", typeof(int))]
        public int FormId
        {
            get { return this._formId; }
            set { this._formId = value; }
        }

        private int _formFieldId;
        [DataMember]
        [DALColumn("form_field_id", typeof(int))]
        public int FormFieldId
        {
            get { return this._formFieldId; }
            set { this._formFieldId = value; }
        }

        private int _fieldTypeId;
        [DataMember]
        [DALColumn("field_type_id", typeof(int))]
        public int FieldTypeId
        {
            get { return this._fieldTypeId; }
            set { this._fieldTypeId = value; }
        }

        private int? _settingTypeId;
        [DataMember]
        [DALColumn("setting_type_id", typeof(int))]
        public int? SettingTypeId
        {
            get { return this._settingTypeId; }
            set { this._settingTypeId = value; }
        }

        private string _label;
        [DataMember]
        [DALColumn("label", typeof(string))]
        public string Label
        {
            get { return this._label; }
            set { this._label = value; }
        }

        private int _sortOrder;
        [DataMember]
        [DALColumn("sort_order", typeof(int))]
        public int SortOrder
        {
            get { return this._sortOrder; }
            set { this._sortOrder = value; }
        }

        private bool _required;
        [DataMember]
        [DALColumn("required", typeof(bool))]
        public bool Required
        {
            get { return this._required; }
            set { this._required = value; }
        }

        private bool _canEdit;
        [DataMember]
        [DALColumn("can_edit", typeof(bool))]
        public bool CanEdit
        {
            get { return this._canEdit; }
            set { this._canEdit = value; }
        }

        private string _example;
        [DataMember]
        [DALColumn("example", typeof(string))]
        public string Example
        {
            get { return this._example; }
            set { this._example = value; }
        }

        private int? _numRows;
        [DataMember]
        [DALColumn("num_rows", typeof(int))]
        public int? NumRows
        {
            get { return this._numRows; }
            set { this._numRows = value; }
        }

        private int? _numColumns;
        [DataMember]
        [DALColumn("num_columns", typeof(int))]
        public int? NumColumns
        {
            get { return this._numColumns; }
            set { this._numColumns = value; }
        }

        /// <summary>
        /// ShortText, LongText and Checked hold the answer for fields without settings.
        /// GenerateFieldValueXml writes them only when FieldSettings is empty.
        /// </summary>
        private string _shortText;
        [DataMember]
        [DALColumn("short_text", typeof(string))]
        public string ShortText
        {
            get { return this._shortText; }
            set { this._shortText = value; }
        }

        private string _longText;
        [DataMember]
        [DALColumn("long_text", typeof(string))]
        public string LongText
        {
            get { return this._longText; }
            set { this._longText = value; }
        }

        private bool _checked;
        [DataMember]
        [DALColumn("checked", typeof(bool))]
        public bool Checked
        {
            get { return this._checked; }
            set { this._checked = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute. FormFieldView assigns it after the rows are read, and it
        /// stays null until then.
        /// </summary>
        private List<LearningProfileFormFieldSettings> _fieldSettings;
        [DataMember]
        public List<LearningProfileFormFieldSettings> FieldSettings
        {
            get { return this._fieldSettings; }
            set { this._fieldSettings = value; }
        }

        #region Static

        /// <summary>
        /// Builds the field list of one form instance, and loggedInUserId is used only for the log
        /// entry. The DataSet is disposed when the using block ends, after all objects have been
        /// filled.
        /// </summary>
        public static List<LearningProfileFormField> FormFieldView(int schoolId, int loggedInUserId, int formId, int formInstanceId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LearningProfileFormField.FormFieldView", cEnum.ActionType.View);
            List<LearningProfileFormField> out_lFormField = new List<LearningProfileFormField>();
            using (DataSet ds = ((quateBex.nDalInterfaces.IDbDataProviderForLearningProfile)DbProviderFactory.GetDbProvider(schoolId)).FormFieldView(formId, formInstanceId))  
            {
                // CreateDataReader returns a fresh reader over the DataSet on each call, so the
                // same rows can be filled here as settings and again below as fields.
                List<LearningProfileFormFieldSettings> fieldSettingList = cCBO.FillList<LearningProfileFormFieldSettings>(ds.CreateDataReader());
                // When a FormFieldId appears on several rows, grouping by it and taking the first
                // of each group keeps one field per id, in the order each id first appears. For
                // example, rows (field 7, setting 1), (7, 2) and (8, 0) give fields 7 and 8.
                foreach (LearningProfileFormField field in from x in cCBO.FillList<LearningProfileFormField>(ds.CreateDataReader()) group x by x.FormFieldId into grouping select grouping.First<LearningProfileFormField>())
                {
                    // Settings with a SettingId of 0 or below are dropped. In the example, field 7
                    // gets settings 1 and 2, and field 8 gets an empty list rather than null. The
                    // whole settings list is scanned once for each field.
                    field.FieldSettings = new List<LearningProfileFormFieldSettings>(from x in fieldSettingList
                                                                                     where (x.SettingId > 0) && (field.FormFieldId == x.FormFieldId)
                                                                                     select x);
                    out_lFormField.Add(field);
                }
            }
            return out_lFormField;
        }
        #endregion Static
    }
}
