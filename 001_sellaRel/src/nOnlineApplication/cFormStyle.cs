/*
 * Reads a form's styling as a tree of style elements, each with its own style properties, from one
 * provider call that returns two tables. FormStyleGet fills elements from the first table and
 * properties from the second, then groups properties under elements by StyleElementId.
 * FormStyleElement only carries data. FormStyleProperty can also be saved or deleted one at a time
 * through the BaseObj overrides, and its lookup helpers fetch every property of a form and filter
 * in memory.
 */
using System.Collections.Generic;
using System.Linq;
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
using System.Data;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FormStyle : BaseObj
    {
        private int? _formId;
        private List<FormStyleElement> _styleElements;

        [DALColumn("oa_application_form_id")]
        [DataMember]
        public int? FormId
        {
            get { return _formId; }
            set { _formId = value; }
        }

        [DataMember]
        public List<FormStyleElement> StyleElements
        {
            get
            {
                return _styleElements;
            }
            set
            {
                _styleElements = value;
            }
        }

        /// <summary>
        /// Passes false as defaultInd to the overload below.
        /// </summary>
        public static FormStyle FormStyleGet(int schoolId, int? loggedInUserId, int formId)
        {
            return FormStyleGet(schoolId, loggedInUserId, formId, false);
        }

        /// <summary>
        /// formId may be null here; it is passed to the provider together with defaultInd. The
        /// DataSet must hold at least two tables.
        /// </summary>
        public static FormStyle FormStyleGet(int schoolId, int? loggedInUserId, int? formId, bool defaultInd)
        {
            FormStyle obj = new FormStyle();
            obj.FormId = formId;
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).FormStyleGet(formId, defaultInd);

            obj.StyleElements = cCBO.FillList<FormStyleElement>(ds.Tables[0].CreateDataReader());

            cList<FormStyleProperty> properties = cCBO.FillList<FormStyleProperty>(ds.Tables[1].CreateDataReader());
            // Each element gets a fresh list with its matching properties. With elements 1, 2, 3
            // and properties for elements 1, 1, 2, the lists hold 2, 1 and 0 items. A property
            // whose element is not in the first table is not attached anywhere.
            foreach (FormStyleElement el in obj.StyleElements)
            {
                el.StyleProperties = new List<FormStyleProperty>();
                el.StyleProperties.AddRange((from p in properties
                                             where p.StyleElementId == el.StyleElementId
                                             select p).ToList());
            }
            return obj;
        }

    }

    [DataContract(Namespace = "")]
    public class FormStyleElement
    {
        private int _styleElementId;
        private string _name;
        private string _selector;
        private List<FormStyleProperty> _styleProperties;

        [DALColumn("oa_style_element_id")]
        [DataMember]
        public int StyleElementId
        {
            get
            {
                return _styleElementId;
            }
            set
            {
                _styleElementId = value;
            }
        }

        [DataMember]
        [DALColumn("name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [DALColumn("selector")]
        [DataMember]
        public string Selector
        {
            get
            {
                return _selector;
            }
            set
            {
                _selector = value;
            }
        }

        /// <summary>
        /// No DALColumn: this list is built by FormStyleGet, not read from a row.
        /// </summary>
        [DataMember]
        public List<FormStyleProperty> StyleProperties
        {
            get
            {
                return _styleProperties;
            }
            set
            {
                _styleProperties = value;
            }
        }
    }

    [DataContract(Namespace = "")]
    public class FormStyleProperty : BaseObj, IFormStyleProperty
    {
        private int? _styleFormId;
        private int? _formId;
        private int _styleElementId;
        private int _stylePropertyId;
        private string _name;
        private string _propertyValue;
        private bool _resetInd;

        [DALColumn("oa_style_form_id")]        
        [DataMember]
        public int? StyleFormId
        {
            get { return _styleFormId; }
            set { _styleFormId = value; }
        }

        [DataMember]
        [DALColumn("oa_application_form_id")]
        public int? FormId
        {
            get { return _formId; }
            set { _formId = value; }
        }

        [DALColumn("oa_style_element_id")]
        [DataMember]
        public int StyleElementId
        {
            get { return _styleElementId; }
            set { _styleElementId = value; }
        }

        [DALColumn("oa_style_property_id")]
        [DataMember]
        public int StylePropertyId
        {
            get { return _stylePropertyId; }
            set { _stylePropertyId = value; }
        }

        [DataMember]
        [DALColumn("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DALColumn("property_value")]
        [DataMember]
        public string PropertyValue
        {
            get { return _propertyValue; }
            set { _propertyValue = value; }
        }

        /// <summary>
        /// No DALColumn, so loading from data never sets it; it is false unless a caller sets it.
        /// </summary>
        [DataMember]
        public bool ResetInd
        {
            get { return _resetInd; }
            set { _resetInd = value; }
        }

        #region Static Methods

        /// <summary>
        /// Always asks the provider for non-default styles and uses only the second table, the
        /// properties.
        /// </summary>
        public static List<FormStyleProperty> FormStylePropertiesGet(int schoolId, int? loggedInUserId, int formId)
        {
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).FormStyleGet(formId, false);
            
            return cCBO.FillList<FormStyleProperty>(ds.Tables[1].CreateDataReader());
        }

        /// <summary>
        /// Fetches all of the form's properties on every call; returns null when no StyleFormId
        /// matches.
        /// </summary>
        public static FormStyleProperty FormStylePropertyGet(int schoolId, int? loggedInUserId, int formId, int styleFormId)
        {
            List<FormStyleProperty> props = FormStylePropertiesGet(schoolId, loggedInUserId, formId);
            return props.Find(p => p.StyleFormId == styleFormId);
        }

        /// <summary>
        /// Matches on the pair of element and property ids; null when no property has both.
        /// </summary>
        public static FormStyleProperty FormStylePropertyGet(int schoolId, int? loggedInUserId, int formId, int styleElementId, int stylePropertyId)
        {
            List<FormStyleProperty> props = FormStylePropertiesGet(schoolId, loggedInUserId, formId);
            return props.Find(p => p.StyleElementId == styleElementId && p.StylePropertyId == stylePropertyId);
        }

        #endregion

        #region BaseObj Overrides

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormStyleProperty.CreateObject", clEnum.cEnum.ActionType.Save);

            // The new id returned by the save becomes this object's StyleFormId.
            StyleFormId = DbProviderFactory.GetDbProvider(school_id.Value).FormStylePropertySave(this);

            return StyleFormId.Value;
        }

        /// <summary>
        /// Needs StyleFormId to be set, because the same id is returned after the save.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormStyleProperty.UpdateObject", clEnum.cEnum.ActionType.Save);
            DbProviderFactory.GetDbProvider(school_id.Value).FormStylePropertySave(this);
            return StyleFormId.Value;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // A property with no StyleFormId was never stored, so nothing is logged or deleted; 0
            // is returned either way.
            if(StyleFormId != null)
            {
                cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormStyleProperty.DeleteObject", clEnum.cEnum.ActionType.Save);
                last_modify_user_id = loggedInUserId;
                // What FormStylePropertyDelete returns is closed right away.
                DbProviderFactory.GetDbProvider(school_id.Value).FormStylePropertyDelete(this).Close();
            }
            return 0;
        }

        #endregion
    } //end class
} //end namespace
