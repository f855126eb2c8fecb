/*
 * Reads and saves single style property values for an application form. The lookups fetch every
 * property of the form through the same provider call that FormStyleGet uses, then filter in
 * memory. The create, update and delete overrides each write one property through the school's
 * provider, so school_id must be set before any of them run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FormStyleProperty : BaseObj, IFormStyleProperty
    {
        [DataMember]
        [DALColumn("oa_style_form_id")]
        public Int32? StyleFormId { get; set; }

        [DataMember]
        [DALColumn("oa_application_form_id")]
        public Int32? FormId { get; set; }
        
        [DataMember]
        [DALColumn("oa_style_element_id")]
        public Int32 StyleElementId { get; set; }

        [DataMember]
        [DALColumn("oa_style_property_id")]
        public Int32 StylePropertyId { get; set; }

        [DataMember]
        [DALColumn("name")]
        public String Name { get; set; }

        [DataMember]
        [DALColumn("property_value")]
        public String PropertyValue { get; set; }

        /// <summary>
        /// Has no column mapping, so rows loaded from the database leave it false.
        /// </summary>
        [DataMember]
        public Boolean ResetInd { get; set; }

        /// <summary>
        /// Calls FormStyleGet with defaultInd false and keeps only table 1, the property rows; the
        /// element table is ignored.
        /// </summary>
        public static List<FormStyleProperty> FormStylePropertiesGet(Int32 schoolId, Int32? loggedInUserId, Int32 formId)
        {
            var provider = DbProviderFactory.GetDbProvider(schoolId);
            DataSet ds = ((IDbDataProviderForOnlineApplication)provider).FormStyleGet(formId, false);

            return  (List<FormStyleProperty>)cCBO.FillList<FormStyleProperty>(ds.Tables[1].CreateDataReader());            
        }

        public static FormStyleProperty FormStylePropertyGet(Int32 schoolId, Int32? loggedInUserId, Int32 formId, Int32 styleFormId)
        {
            List<FormStyleProperty> list = FormStylePropertiesGet(schoolId, loggedInUserId, formId);

            // Refetches the whole list on each call, and returns null when nothing matches.
            return list.Find(p => p.StyleFormId == styleFormId);
        }

        public static FormStyleProperty FormStylePropertyGet(Int32 schoolId, Int32? loggedInUserId, Int32 formId, Int32 styleElementId, Int32 stylePropertyId)
        {
            List<FormStyleProperty> list = FormStylePropertiesGet(schoolId, loggedInUserId, formId);

            return list.Find(p => p.StyleElementId == styleElementId && p.StylePropertyId == stylePropertyId);
        }

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            var provider = DbProviderFactory.GetDbProvider(school_id.Value);
            // The save call's return value becomes the new StyleFormId, which later updates and
            // deletes depend on.
            StyleFormId = ((IDbDataProviderForOnlineApplication)provider).FormStylePropertySave(this);
            return StyleFormId.Value;
        }
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            var provider = DbProviderFactory.GetDbProvider(school_id.Value);
            ((IDbDataProviderForOnlineApplication)provider).FormStylePropertySave(this);
            // StyleFormId must already be set here, since .Value throws on null.
            return StyleFormId.Value;
        }
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            var provider = DbProviderFactory.GetDbProvider(school_id.Value);

            // Without a StyleFormId no row is deleted, and either way the method returns 0. The
            // modifying user is stamped before the call so the delete receives it, and the
            // returned reader is closed.
            if (StyleFormId != null)
            {
                last_modify_user_id = loggedInUserId;
                ((IDbDataProviderForOnlineApplication)provider).FormStylePropertyDelete(this).Close();
            }

            return 0;
        }  
    }
}
