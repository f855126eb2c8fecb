/*
 * Holds one selectable setting of a form field as a row-mapped object with plain setters: its id,
 * order, description and whether it is selected.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nLearningProfile
{
    public class LearningProfileFormFieldSettings : BaseObj
    {
        private int _formId;
        [DataMember]
        [DALColumn("form_id", typeof(int))]
        public int FormId
        {
            get { return this._formId; }
            set { this._formId = value; }
        }

        /// <summary>
        /// FormFieldView attaches this setting to the field whose FormFieldId equals this value.
        /// </summary>
        private int _formFieldId;
        [DataMember]
        [DALColumn("form_field_id", typeof(int))]
        public int FormFieldId
        {
            get { return this._formFieldId; }
            set { this._formFieldId = value; }
        }

        /// <summary>
        /// FormFieldView keeps only settings whose id is above 0, so a row with 0 here is not
        /// attached to any field.
        /// </summary>
        private int _settingId;
        [DataMember]
        [DALColumn("setting_id", typeof(int))]
        public int SettingId
        {
            get { return this._settingId; }
            set { this._settingId = value; }
        }

        private int _settingOrder;
        [DataMember]
        [DALColumn("setting_order", typeof(int))]
        public int SettingOrder
        {
            get { return this._settingOrder; }
            set { this._settingOrder = value; }
        }

        private string _settingDescription;
        [DataMember]
        [DALColumn("setting_description", typeof(string))]
        public string SettingDescription
        {
            get { return this._settingDescription; }
            set { this._settingDescription = value; }
        }

        /// <summary>
        /// GenerateFieldValueXml writes this value as the checked attribute of the setting's values
        /// element.
        /// </summary>
        private bool _selected;
        [DataMember]
        [DALColumn("selected", typeof(bool))]
        public bool Selected
        {
            get { return this._selected; }
            set { this._selected = value; }
        }
    }
}
