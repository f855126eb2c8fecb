/*
 * Loads learning profile forms, their fields and each field's setting options from the school's
 * database provider. LearningProfileForm lists forms by type and status, or fetches one form for a
 * given user and instance. FormFieldView reads one data set twice, once as fields and once as
 * settings. It keeps one field per FormFieldId and attaches the settings that belong to it. Every
 * read is a direct mapping of provider rows through the DALColumn names.
 */
namespace sellaRel.nLearningProfile
{
    using quateBex;
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Web;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [DataContract]
    public class LearningProfileForm : BaseObj
    {
        #region Properties

        [DataMember]
        [DALColumn("form_id")]
        public int FormId { get; set; }

        [DALColumn("form_instance_id")]
        [DataMember]
        public int? FormInstanceId { get; set; }

        [DataMember]
        [DALColumn("form_type_id")]
        public int FormTypeId { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        public string FormName { get; set;} 

        [DataMember]
        [DALColumn("can_delete")]
        public bool CanDelete{ get; set;}

        [DALColumn("status_ind")]
        [DataMember]
        public byte StatusInd { get; set; }

        [DataMember]
        [DALColumn("approval_required")]
        public bool ApprovalRequired { get; set; }

        [DataMember]
        [DALColumn("can_inactivate")]
        public bool CanInactivate { get; set; }

        [DALColumn("active_begin_date")]
        [DataMember]
        public DateTime ActiveBeginDate { get; set; }

        [DataMember]
        [DALColumn("active_end_date")]
        public DateTime ActiveEndDate { get; set; }

        [DALColumn("author")]
        [DataMember]
        public string Author { get; set; }


        #endregion

        #region Methods

        /// <summary>
        /// Maps each row returned for this form type and status to a form.
        /// </summary>
        public static List<LearningProfileForm> FormList(int schoolId, int loggedInUserId, int formTypeId, int statusInd)
        {
            return cCBO.FillList<LearningProfileForm>(DbProviderFactory.GetDbProvider(schoolId).FormList(formTypeId, statusInd));
        }

        /// <summary>
        /// FillType maps the provider's result to a single form for this user, form and instance.
        /// </summary>
        public static LearningProfileForm FormUserDetail(int schoolId, int loggedInUserId, int userId, int formId, int formInstanceId)
        {
            return cCBO.FillType<LearningProfileForm>(DbProviderFactory.GetDbProvider(schoolId).FormUserDetail(userId, formId, formInstanceId));
        }
        #endregion
    }

    [DataContract]
    public class LearningProfileFormField : BaseObj
    {
        #region Properties

        [DataMember]
        [DALColumn("form_id")]
        public int FormId { get; set; }

        [DALColumn("form_field_id")]
        [DataMember]
        public int FormFieldId { get; set; }

        [DALColumn("field_type_id")]
        [DataMember]
        public int FieldTypeId { get; set; }

        [DALColumn("setting_type_id")]
        [DataMember]
        public int? SettingTypeId { get; set; }

        [DALColumn("label")]
        [DataMember]
        public string Label { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("required")]
        public bool Required{ get; set;}

        [DALColumn("can_edit")]
        [DataMember]
        public bool CanEdit{ get; set;}

        [DALColumn("example")]
        [DataMember]
        public string Example { get; set; }

        [DataMember]
        [DALColumn("num_rows")]
        public int? NumRows { get; set; }

        [DataMember]
        [DALColumn("num_columns")]
        public int? NumColumns { get; set; }

        [DataMember]
        [DALColumn("short_text")]
        public string ShortText { get; set; }

        [DALColumn("long_text")]
        [DataMember]
        public string LongText { get; set; }

        [DataMember]
        [DALColumn("checked")]
        public bool Checked { get; set; }

        /// <summary>
        /// Has no DALColumn, so FormFieldView fills it. That method always sets a list, possibly
        /// empty.
        /// </summary>
        [DataMember]
        public List<LearningProfileFormFieldSettings> FieldSettings { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Returns fields in the order their first rows appear, each with its settings in source
        /// order. SettingOrder is not used for sorting.
        /// </summary>
        public static List<LearningProfileFormField> FormFieldView(int schoolId, int loggedInUserId, int formId, int formInstanceId)
        {
            var pList = new List<LearningProfileFormField>();

            // Each CreateDataReader call starts a fresh reader over the data set. So reading the
            // settings first does not use up the rows the field pass needs.
            using (var ds = DbProviderFactory.GetDbProvider(schoolId).FormFieldView(formId, formInstanceId))
            {
                var fieldSettingDt = cCBO.FillList<LearningProfileFormFieldSettings>(ds.CreateDataReader());
                
                // Grouping by FormFieldId keeps only the first row of each field, and GroupBy
                // preserves first-appearance order. For example, rows for field 5 with setting 0,
                // then field 7 with settings 3 and 4, give fields 5 and 7.
                foreach (var field in from x in cCBO.FillList<LearningProfileFormField>(ds.CreateDataReader()) 
                                      group x by x.FormFieldId into y select y.First())
                {
                    // Settings with SettingId 0 or below are dropped, so in that example field 5
                    // gets an empty list and field 7 gets settings 3 and 4. Each field receives
                    // its own new list.
                    field.FieldSettings = new List<LearningProfileFormFieldSettings>(from x in fieldSettingDt where x.SettingId > 0 && field.FormFieldId == x.FormFieldId select x);
                    pList.Add(field);
                }
            }
            return pList;
        }

        #endregion
    }

    /// <summary>
    /// One option row of a form field, linked to its field only through FormFieldId when
    /// FormFieldView groups them.
    /// </summary>
    [DataContract]
    public class LearningProfileFormFieldSettings : BaseObj
    { 
        #region Properties


        [DALColumn("form_id")]
        [DataMember]
        public int FormId { get; set; }

        [DataMember]
        [DALColumn("form_field_id")]
        public int FormFieldId { get; set; }

        [DataMember]
        [DALColumn("setting_id")]
        public int SettingId { get; set; }

        [DALColumn("setting_order")]
        [DataMember]
        public int SettingOrder { get; set; }

        [DataMember]
        [DALColumn("setting_description")]
        public string SettingDescription { get; set; }

         [DALColumn("selected")]
        [DataMember]
        public bool Selected { get; set; }

        #endregion
    }
}
