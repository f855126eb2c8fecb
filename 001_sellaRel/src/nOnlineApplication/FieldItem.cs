/*
 * Describes one field on an online application form, adding display, lock and requirement flags to
 * the base Field, each filled from a database column. GetLookUpXml yields lookup XML only when
 * AllowDdlbSelection is true, and SetAllowDdlbSelection derives that flag from UIType for one
 * field id.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FieldItem : Field, IFieldItem
    {
        public const Int32 FormFieldId = 253;

        [DALColumn("f_required")]
        [DataMember]
        public Boolean? Required { get; set; }

        [DALColumn("visible"), DataMember]
        public Boolean? Visible { get; set; }

        [DALColumn("f_locked"), DataMember]
        public Boolean? Locked { get; set; }

        /// <summary>
        /// Null settings are omitted from JSON output rather than written as null.
        /// </summary>
        [DALColumn("f_setting_1"), DataMember, JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Setting1 { get; set; }

        [DALColumn("f_setting_2"), DataMember, JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Setting2 { get; set; }

        [DataMember, DALColumn("f_display_as"), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String DisplayAs { get; set; }

        [DataMember]
        [DALColumn("display_only_ind")]
        public Boolean? DisplayOnly { get; set; }

        [DataMember]
        [DALColumn("allow_ddlb_selection")]
        public Boolean AllowDdlbSelection { get; set; }

        [DataMember]
        [DALColumn("field_control_type")]
        public String FieldControlType { get; set; }

        [DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore), DALColumn("mutex_group")]
        public Int32? MutexGroup { get; set; }

        [DataMember]
        [DALColumn("other_ind")]
        public Boolean? OtherInd { get; set; }

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write the concrete type name, so this
        /// interface-typed value can be rebuilt as the right class on deserialization.
        /// </summary>
        [DALSubInfo(typeof(FieldData)), DataMember, JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IFieldData FieldData { get; set; }

        /// <summary>
        /// Returns null instead of the base lookup XML when drop-down selection is not allowed.
        /// </summary>
        public override String GetLookUpXml()
        {
            String retVal = null;
            if(AllowDdlbSelection)
            {
                retVal = base.GetLookUpXml();
            }

            return retVal;
        }

        public void SetAllowDdlbSelection()
        {
            // Only the field whose Id equals FormFieldId changes; every other field keeps its
            // mapped flag. For that field, a UIType of DD, CheckBoxMultiSelect or
            // CheckBoxSingleSelect allows selection, and any other type disallows it.
            if (this.Id == FormFieldId && this.Id != null)
            {
                this.AllowDdlbSelection = (this.UIType == "DD" || this.UIType == "CheckBoxMultiSelect" || this.UIType == "CheckBoxSingleSelect");
            }
        }
    }
}
