/*
 * Holds the settings of one field as placed on an application form. It extends Field with
 * required, visible, locked and display-only flags, two setting strings, display and control-type
 * values, a mutex group and the nested FieldData that holds the field's value. Each mapped
 * property carries a DALColumn for loading from data rows and a DataMember for DataContract
 * serialization, with JSON attributes deciding what is left out. FieldElementItem reads FieldData
 * through this class to report whether a value is present.
 */
using sellaRel.nAdmissions;
using sellaRel.nBlExceptions;
using sellaRel.nCC;
using sellaRel.nCB;
using sellaRel.nSchool;
using sellaRel.nTable;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nCC;
using quateBex.nBusObjInterfaces.nInventory;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nTable;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.nCC;
using clEnum.nSchool;
using clEnum.nTable;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FieldItem : Field, IFieldItem
    {
        /// <summary>
        /// The nullable flags keep "not set" apart from false, unlike AllowDdlbSelection.
        /// </summary>
        private bool? _required;
        private bool? _visible;
        private bool? _locked;
        private string _setting1;
        private string _setting2;
        private string _displayAs;
        private bool? _displayOnly;
        private bool _allowDdlbSelection;
        private string _fieldControlType;
        private int? _mutexGroup;
        private IFieldData _fieldData;
        
        [DALColumn("f_required")]
        [DataMember]
        public bool? Required
        {
            get { return _required; }
            set { _required = value; }
        }

        [DataMember]
        [DALColumn("visible")]
        public bool? Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        [DataMember]
        [DALColumn("f_locked")]
        public bool? Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>
        /// For strings the default is null, so the null and default settings both leave the
        /// property out of the JSON when it is unset; Setting2 and DisplayAs do the same.
        /// </summary>
        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DALColumn("f_setting_1")]
        public string Setting1
        {
            get { return _setting1; }
            set { _setting1 = value; }
        }

        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DALColumn("f_setting_2")]
        public string Setting2
        {
            get { return _setting2; }
            set { _setting2 = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        [DALColumn("f_display_as")]
        public string DisplayAs
        {
            get { return _displayAs; }
            set { _displayAs = value; }
        }

        [DataMember]
        [DALColumn("display_only_ind")]
        public bool? DisplayOnly
        {
            get { return _displayOnly; }
            set { _displayOnly = value; }
        }

        /// <summary>
        /// Non-nullable, so it defaults to false and is always serialized, unlike the bool? flags
        /// above.
        /// </summary>
        [DataMember]
        [DALColumn("allow_ddlb_selection")]
        public bool AllowDdlbSelection
        {
            get { return _allowDdlbSelection; }
            set { _allowDdlbSelection = value; }
        }

        [DataMember]
        [DALColumn("field_control_type")]
        public string FieldControlType
        {
            get { return _fieldControlType; }
            set { _fieldControlType = value; }
        }

        /// <summary>
        /// Left out of JSON output when null.
        /// </summary>
        [DataMember]
        [DALColumn("mutex_group")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? MutexGroup
        {
            get { return _mutexGroup; }
            set { _mutexGroup = value; }
        }

        /// <summary>
        /// TypeNameHandling.Objects writes the concrete type, so the IFieldData member can be
        /// rebuilt on deserialization.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        [DALSubInfo(typeof(FieldData))]
        public IFieldData FieldData
        {
            get { return _fieldData; }
            set { _fieldData = value; }
        }

    } //end class
} //end namespace
