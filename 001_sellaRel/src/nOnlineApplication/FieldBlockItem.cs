/*
 * Extends a form block with two free-text settings and its own audit and vendor-id properties. The
 * two setting strings carry DALColumn names like the inherited Block columns, and Json.NET leaves
 * them out when they are null. The overridden audit properties and FieldsToNull only read and
 * write the base class backing fields. vendor_external_id runs every assigned value through
 * StringUtility.ScrubText before storing it. The type also implements IFieldBlockItem, so code
 * that holds that interface works on the same object.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FieldBlockItem : Block, IFieldBlockItem
    {
        private string _fieldBlockSetting1;
        private string _fieldBlockSetting2;
        [DataMember()]
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        [DALColumn("fb_setting_1")]
        public string FieldBlockSetting1
        {
            get { return _fieldBlockSetting1; }
            set { _fieldBlockSetting1 = value; }
        }
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        [DALColumn("fb_setting_2")]
        [DataMember()]
        public string FieldBlockSetting2
        {
            get { return _fieldBlockSetting2; }
            set { _fieldBlockSetting2 = value; }
        }
        public override Nullable<DateTime> insert_date
        {
            get
            {
                return _insert_date;
            }
            set
            {
                _insert_date = value;
            }
        }
        public override Nullable<DateTime> modified_date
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
        public override Nullable<int> last_modify_user_id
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
        /// <summary>
        /// The getter returns the list instance that was assigned, so changes made through it reach
        /// this object's list.
        /// </summary>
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
        public string vendor_external_id
        {
            get
            {
                return _vendorExternalId;
            }
            set
            {
                // Scrubbing happens only when the value is set, so the getter returns what
                // ScrubText produced.
                _vendorExternalId = StringUtility.ScrubText(value);
            }
        }
    }
}
