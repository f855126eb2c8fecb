/*
 * Loads and saves a site style: its site, type, mode, name and usage count, plus three aggregates.
 * The aggregates are per-content display options, per-element CSS and a free-form settings
 * dictionary. On load, the provider returns a DataSet. Table 0 fills the scalar properties and its
 * option_values JSON becomes Settings, table 1 supplies content options whose display_settings
 * JSON becomes dictionaries, and table 2 supplies element CSS. On save, CreateObject and
 * UpdateObject flatten Settings to a JSON string and, only when SaveDetail is set, flatten the two
 * lists into XML strings on the object before handing the object itself to SiteStyleSave. The
 * nested mode, template and component classes are read-only lookup rows, each loaded by one static
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using quateBex;
using System.Xml;
using System.Data;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using sellaRel.nTools;
using clEnum;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using System.Web;
using System.Data.SqlClient;
using System.IO;

namespace sellaRel.nPageEngine
{
    [DataContract]
    public class SiteStyle : BaseObj, ISiteStyle
    {
        #region properties
        #region database
        private Int32 _siteId;
        private Int32 _styleTypeId;
        private String _styleTypeName;
        private Int32 _styleModeId;
        private String _name;
        private Int32 _usedcount;

        /// <summary>
        /// Stored in the base's _internal_id and marks the object dirty when set; MakeNew sets it
        /// to null, and DeleteObject rejects a null value.
        /// </summary>
        [DataMember]
        [DALColumn("site_style_id")]
        public Int32? Id
        {
            get { return _internal_id; }
            set { MakeDirty(); _internal_id = value; }
        }

        [DALColumn("site_id")]
        [DataMember]
        public Int32 SiteId
        {
            get { return this._siteId; }
            set { MakeDirty(); this._siteId = value; }
        }

        [DataMember]
        [DALColumn("style_type_id")]
        public Int32 StyleTypeId
        {
            get { return this._styleTypeId; }
            set { MakeDirty(); this._styleTypeId = value; }
        }
        /// <summary>
        /// Filled from the style_type_name column for display; unlike the other setters it does not
        /// call MakeDirty, so assigning it alone does not mark the object dirty.
        /// </summary>
        [DataMember]
        [DALColumn("style_type_name")]
        public String StyleTypeName
        {
            get { return this._styleTypeName; }
            set {this._styleTypeName = value; }
        }
        [DataMember]
        [DALColumn("style_mode_id")]
        public Int32 StyleModeId
        {
            get { return this._styleModeId; }
            set { MakeDirty(); this._styleModeId = value; }
        }
        [DataMember]
        [DALColumn("style_name")]
        public String Name
        {
            get { return this._name; }
            set { MakeDirty(); this._name = value; }
        }
        [DALColumn("used_count")]
        [DataMember]
        public Int32 UsedCount
        {
            get { return this._usedcount; }
            set { MakeDirty(); this._usedcount = value; }
        }

        /// <summary>
        /// Every assigned value passes through StringUtility.ScrubText before it is stored on the
        /// base, so reading it back may differ from what was assigned.
        /// </summary>
        [DataMember(Name = "ModifiedBy")]
        public override String modified_by
        {
            get { return base.modified_by; }
            set
            {
                base.modified_by = StringUtility.ScrubText(value);
            }
        }
        #endregion

        #region aggregate
        //Aggregates
        [DataMember(Name = "ContentOptions")]
        public List<ContentOptionItem> ContentOptions { get; set; }

        [DataMember(Name = "ElementCss")]
        public List<ElementCssItem> ElementCss { get; set; }

        /// <summary>
        /// Derived from Id on every read, so an Id of 12 gives "style-12". A null Id gives "style-"
        /// because a null Nullable formats as an empty string. The empty setter discards any value
        /// sent in, for example by deserialization.
        /// </summary>
        [DataMember(Name = "CssClass")]
        public String CssClass
        {
            get{return "style-" + Id.ToString();}set{}
        }


        /// <summary>
        /// Loaded from the option_values JSON of the style row; turned back into SettingsString by
        /// GenerateSettingsString on save.
        /// </summary>
        [DataMember(Name = "Settings")]
        public Dictionary<String, Object> Settings { get; set; }
        #endregion

        #region Save properties
        /// <summary>
        /// When false, saves leave ContentOptionsXml and ElementCssXml untouched, so they keep
        /// whatever they held before the save.
        /// </summary>
        public bool SaveDetail { get; set; }
        /// <summary>
        /// The next three strings carry the aggregates to SiteStyleSave and are filled only by the
        /// Generate methods below.
        /// </summary>
        public String ContentOptionsXml { get; set; }
        public String ElementCssXml { get; set; }
        public String SettingsString { get; set; }

        /// <summary>
        /// Writes a content_items root with one content_item per entry whose Options is not null.
        /// Each entry carries content_id as a decimal number and json_ref holding the options
        /// serialized as JSON. A null list yields an empty string, while an empty list yields
        /// "&lt;content_items /&gt;".
        /// </summary>
        public void GenerateContentXml()
        {
            StringBuilder xml = new StringBuilder();
            if (this.ContentOptions != null)
            {
                // OmitXmlDeclaration makes the string begin at the root element, and
                // CheckCharacters makes the writer throw on characters that XML cannot hold.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(xml, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("content_items");
                    foreach (ContentOptionItem item in this.ContentOptions)
                    {
                        // Entries without options are left out, so they are absent from the saved
                        // XML.
                        if(item.Options != null)
                        { 
                            writer.WriteStartElement("content_item");
                            writer.WriteAttributeString("content_id", item.ContentTypeId.ToString("d"));

                            // The JSON is stored as an attribute, so the writer escapes its
                            // quotes: options {"cols":3} become json_ref="{&quot;cols&quot;:3}".
                            writer.WriteAttributeString("json_ref", JsonConvert.SerializeObject(item.Options));

                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            this.ContentOptionsXml = xml.ToString();
        }

        /// <summary>
        /// Writes an elements root with one element per item that has non-empty CssValues, carrying
        /// element_id, pseudo_class_id and css_values. Selector and PseudoClassSelector are not
        /// written. As with content XML, a null list gives an empty string.
        /// </summary>
        public void GenerateElementXml()
        {
            StringBuilder xml = new StringBuilder();
            if (this.ElementCss != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(xml, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("elements");
                    foreach (ElementCssItem item in this.ElementCss)
                    {
                        if (!String.IsNullOrEmpty(item.CssValues))
                        { 
                            writer.WriteStartElement("element");
                            writer.WriteAttributeString("element_id", item.ElementId.ToString());
                            writer.WriteAttributeString("pseudo_class_id", item.PseudoClassId.ToString());
                            writer.WriteAttributeString("css_values", item.CssValues);

                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            this.ElementCssXml = xml.ToString();
        }

        /// <summary>
        /// Assigns SettingsString from Settings when Settings has at least one entry. With null or
        /// empty Settings, the string is set to null, so clearing the settings is saved.
        /// </summary>
        public void GenerateSettingsString()
        {
            if (this.Settings != null && this.Settings.Count > 0)
            {
                this.SettingsString = JsonConvert.SerializeObject(this.Settings);
            }
            else
            {
                this.SettingsString = null;
            }
        }
        #endregion
        #endregion

        #region list
        /// <summary>
        /// Returns null when the provider returns no DataSet. Otherwise it maps every row of table
        /// 0 to a style, then attaches settings, content options and element CSS to each style by
        /// matching site_style_id.
        /// </summary>
        public static List<SiteStyle> SiteStyleListGet(int schoolId, Int32 siteId, Int32? contentId, Int32 returnCounts, Int32 loggedInUserId)
        {
            List<SiteStyle> list = null;
            DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).SiteStyleListGet(siteId, contentId, returnCounts);

            if (dataSet != null)
            {
                list = sellaRel.cCBO.FillList<SiteStyle>(dataSet.Tables[0].CreateDataReader());

                //Options
                foreach (SiteStyle style in list)
                {
                    // The style's own row is found again to read option_values, because no
                    // property maps that column and FillList therefore does not read it.
                    DataRow[] rows = dataSet.Tables[0].Select("site_style_id = " + style.Id);
                    if (rows.Length > 0)
                    {
                        var jsonValues = rows[0]["option_values"].ToString();
                        if (!String.IsNullOrEmpty(jsonValues))
                        {
                            style.Settings = JsonConvert.DeserializeObject<Dictionary<String, Object>>(jsonValues);
                        }
                    }
                }


                #region aggregate
                // Tables 1 and 2 are read only when the provider returned more than the base
                // table. Their rows for all styles come mixed together, so each style filters by
                // its Id.
                if (dataSet.Tables.Count > 1)
                {
                    //ContentOptions
                    if (dataSet.Tables[1].Rows.Count > 0)
                    {
                        foreach (SiteStyle filter in list)
                        {
                            //Query the content options for each style
                            DataRow[] rows = dataSet.Tables[1].Select("site_style_id = " + filter.Id);
                            if (rows != null && rows.Length > 0)
                            {
                                // A style with no content rows keeps a null ContentOptions. A
                                // style whose rows all have empty display_settings ends up with an
                                // empty list instead.
                                filter.ContentOptions = new List<ContentOptionItem>();
                                foreach (DataRow row in rows)
                                {
                                    var displaySettings = row["display_settings"].ToString();
                                    // A DBNull column converts to an empty string, so rows with
                                    // null display settings are skipped as well as rows with blank
                                    // ones.
                                    if (!String.IsNullOrEmpty(displaySettings))
                                    {
                                        ContentOptionItem cItem = new ContentOptionItem();
                                        // content_id is parsed from its text form, so a
                                        // non-numeric value throws FormatException and the whole
                                        // list call fails.
                                        cItem.ContentTypeId = Int32.Parse(row["content_id"].ToString());
                                        cItem.Options = (Dictionary<String, Object>)JsonConvert.DeserializeObject<Dictionary<String, Object>>(displaySettings);

                                        filter.ContentOptions.Add(cItem);
                                    }
                                }
                            }
                        }
                    }

                    //ElementCss
                    if (dataSet.Tables[2].Rows.Count > 0)
                    {
                        foreach (SiteStyle siteStyle in list)
                        {
                            //Query the element css for each style
                            DataRow[] rows = dataSet.Tables[2].Select("site_style_id = " + siteStyle.Id);
                            if (rows != null && rows.Length > 0)
                            {
                                // Items are built column by column here, whereas SiteStyleGet maps
                                // the same table with FillList.
                                siteStyle.ElementCss = new List<ElementCssItem>();
                                foreach (DataRow row in rows)
                                {
                                    ElementCssItem eItem = new ElementCssItem();
                                    eItem.ElementId = Int32.Parse(row["element_id"].ToString());
                                    eItem.Selector = row["selector"].ToString();
                                    eItem.CssValues = row["css_values"].ToString();
                                    eItem.PseudoClassId = Int32.Parse(row["pseudo_class_id"].ToString());
                                    eItem.PseudoClassSelector = row["pseudo_class_selector"].ToString();
                                    siteStyle.ElementCss.Add(eItem);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            return list;
        }
        #endregion

        #region get

        /// <summary>
        /// Returns null when the provider returns no DataSet. Otherwise, every row in tables 1 and
        /// 2 belongs to the one requested style, so no per-Id filtering is needed as in
        /// SiteStyleListGet.
        /// </summary>
        public static SiteStyle SiteStyleGet(int schoolId, Int32 siteId, Int32 styleId, Int32 loggedInUserId)
        {
            SiteStyle siteStyle = null;
            DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).SiteStyleGet(siteId, styleId);

            if (dataSet != null)
            {
                siteStyle = sellaRel.cCBO.FillType<SiteStyle>(dataSet.Tables[0].CreateDataReader());

                //Options
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    // Settings are read from the first row only, which is also the row FillType
                    // mapped.
                    var jsonValues = dataSet.Tables[0].Rows[0]["option_values"].ToString();
                    if (!String.IsNullOrEmpty(jsonValues))
                    {
                        siteStyle.Settings = JsonConvert.DeserializeObject<Dictionary<String, Object>>(jsonValues);
                    }
                }

                //Aggregates
                if (dataSet.Tables.Count > 1)
                {
                    //ContentOptions
                    if (dataSet.Tables[1].Rows.Count > 0)
                    {
                        // The list is created once table 1 has rows, so it can end up empty when
                        // every display_settings value is blank.
                        siteStyle.ContentOptions = new List<ContentOptionItem>();
                        foreach (DataRow row in dataSet.Tables[1].Rows)
                        {
                            //Extract any area level display settings
                            var displaySettings = row["display_settings"].ToString();
                            if (!String.IsNullOrEmpty(displaySettings))
                            {
                                ContentOptionItem cItem = new ContentOptionItem();
                                cItem.ContentTypeId = Int32.Parse(row["content_id"].ToString());
                                cItem.Options = (Dictionary<String, Object>)JsonConvert.DeserializeObject<Dictionary<String, Object>>(displaySettings);

                                siteStyle.ContentOptions.Add(cItem);
                            }
                        }
                    }

                    //ElementCss
                    if (dataSet.Tables[2].Rows.Count > 0)
                    {
                        // FillList maps element_id, selector, css_values and the pseudo-class
                        // columns through the DALColumn attributes of ElementCssItem.
                        siteStyle.ElementCss = sellaRel.cCBO.FillList<ElementCssItem>(dataSet.Tables[2].CreateDataReader());
                    }
                }
            }
            return siteStyle;
        }
        #endregion

        #region save

        /// <summary>
        /// Calls the base NotLoadedFromDb and clears Id, so the next save goes through the create
        /// path instead of the update path.
        /// </summary>
        public void MakeNew()
        {
            this.NotLoadedFromDb();
            this.Id = null;
        }
        #endregion

        #region crud

        /// <summary>
        /// The strings must be generated before SiteStyleSave because the provider receives this
        /// object and reads them from it. A null school_id makes .Value throw
        /// InvalidOperationException before any database call.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            //Generate aggregate XML
            this.GenerateSettingsString();

            if (this.SaveDetail)
            { 
                this.GenerateContentXml();
                this.GenerateElementXml();
            }
            return DbProviderFactory.GetDbProvider(this.school_id.Value).SiteStyleSave(loggedInUserId, this);
        }

        /// <summary>
        /// Identical to CreateObject; the same SiteStyleSave call handles both cases, and its Int32
        /// result is returned as is.
        /// </summary>
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            //Generate aggregate XML
            this.GenerateSettingsString();

            if (this.SaveDetail)
            { 
                this.GenerateContentXml();
                this.GenerateElementXml();
            }
            return DbProviderFactory.GetDbProvider(this.school_id.Value).SiteStyleSave(loggedInUserId, this);
        }

        /// <summary>
        /// A null Id is rejected with DatabaseActionFail before any provider call is made.
        /// </summary>
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            if (this.Id == null)
            {
                throw new cBLException("Style ID must be not null and greater than zero.", ExceptionCode.DatabaseActionFail);
            }

            return DbProviderFactory.GetDbProvider(this.school_id.Value).SiteStyleDelete(loggedInUserId, (ISiteStyle)this);
        }
        #endregion

        #region lookups
        /// <summary>
        /// One available mode of a style type, with its icon; rows come straight from the provider
        /// result through FillList.
        /// </summary>
        [DataContract]
        public class SiteStyleMode
        {
            [DALColumn("style_type_id")]
            [DataMember]
            public Int32 StyleTypeId { get; set; }

            [DataMember]
            [DALColumn("style_type_name")]
            public String StyleType { get; set; }

            [DataMember]
            [DALColumn("style_mode_id")]
            public Int32 StyleModeId { get; set; }

            [DALColumn("mode_name")]
            [DataMember]
            public String StyleMode { get; set; }

            [DALColumn("icon")]
            [DataMember]
            public String Icon { get; set; }

            public static List<SiteStyleMode> SiteStyleModesGet(Int32 schoolId, Int32 styleTypeId)
            {
                return sellaRel.cCBO.FillList<SiteStyleMode>(DbProviderFactory.GetDbProvider(schoolId).SiteStyleModesGet(styleTypeId));
            }
        }
        #endregion

        #region templates
        /// <summary>
        /// Describes the view template for a style type, mode and content type. The path properties
        /// below are all built from FileLabel, and the Has flags decide whether each optional path
        /// exists.
        /// </summary>
        [DataContract]
        public class SiteStyleTemplate
        {
            [DALColumn("style_type_id")]
            [DataMember]
            public Int32 StyleTypeId { get; set; }

            [DALColumn("style_mode_id")]
            [DataMember]
            public Int32 StyleModeId { get; set; }

            [DALColumn("content_id")]
            [DataMember]
            public Int32 ContentTypeId { get; set; }

            [DataMember]
            [DALColumn("template_name")]
            public String TemplateName { get; set; }

            [DataMember]
            [DALColumn("has_css")]
            public Boolean HasCss { get; set; }

            [DataMember]
            [DALColumn("has_js")]
            public Boolean HasJs { get; set; }

            [DataMember]
            [DALColumn("has_sample")]
            public Boolean HasSample { get; set; }

            [DataMember]
            [DALColumn("default_display_settings")]
            public String DefaultOptions { get; set; }

            [DataMember]
            [DALColumn("ac_object")]
            public Int32 ObjectTypeId { get; set; }

            [DataMember]
            [DALColumn("app_content_object_type")]
            public String ObjectType { get; set; }

            [DataMember]
            [DALColumn("group_description")]
            public String GroupDescription { get; set; }

            [DALColumn("group_sort")]
            [DataMember]
            public String GroupSort { get; set; }

            [DataMember]
            [DALColumn("file_label")]
            public String FileLabel { get; set; }

            [DataMember]
            public String ContentLabel
            {
                get
                {
                    // Global styles use "global" regardless of content type. A content type of 0
                    // gives an empty label.
                    if (this.StyleTypeId == (Int32)cEnum.StyleType.GLOBAL_STYLE)
                    { 
                        return "global";
                    }
                    if (this.ContentTypeId == 0)
                    { 
                        return String.Empty;
                    }
                    // The enum member name is lowercased with underscores and spaces removed, so a
                    // member named AB_CD gives "abcd". A value with no defined member formats as
                    // its number, for example "999".
                    return ((cEnum.ContentEnum)(this.ContentTypeId)).ToString().ToLower().Replace("_", String.Empty).Replace(" ", String.Empty);
                }
            }

            [DataMember]
            public String TemplateFullPath
            {
                get
                {
                    // A FileLabel of "list" gives ~/views/page/partials/_list.cshtml.
                    return String.Format("~/views/page/partials/_{0}.cshtml", this.FileLabel);
                }
            }

            [DataMember]
            public String SampleTemplateFullPath
            {
                get
                {
                    // Null when there is no sample; otherwise the same partial path with a .sample
                    // suffix before .cshtml.
                    if (this.HasSample == false)
                        return null;
                    return String.Format("~/views/page/partials/_{0}.sample.cshtml", this.FileLabel);
                }
            }

            [DataMember]
            public String CssFullPath
            {
                get
                {
                    // Null when HasCss is false; otherwise a CSS path from FileLabel, so "list"
                    // gives /page/pagesrc/css/list.css.
                    if (this.HasCss == false)
                        return null;
                    return String.Format("/page/pagesrc/css/{0}.css", this.FileLabel);
                }
            }

            [DataMember]
            public String JsFullPath
            {
                get
                {
                    // Null when HasJs is false; otherwise a script path from FileLabel, so "list"
                    // gives /page/pagesrc/js/list.js.
                    if (this.HasJs == false)
                        return null;
                    return String.Format("/page/pagesrc/js/{0}.js", this.FileLabel);
                }
            }
            /// <summary>
            /// Both filters may be null and are passed to the provider unchanged.
            /// </summary>
            public static List<SiteStyleTemplate> SiteStyleTemplatesGet(Int32 schoolId, int? styleTypeId, int? styleModeId)
            {
                return sellaRel.cCBO.FillList<SiteStyleTemplate>(DbProviderFactory.GetDbProvider(schoolId).SiteStyleTemplatesGet(styleTypeId, styleModeId));
            }

            // Members that only SiteStyle.2.cs had (that copy stays out of the build).
            string _templatePath;
            StyleTemplateTypes _styleTemplateType;
            [DataMember]
            [DALColumn("template_path")]
            public string TemplatePath  { get { return _templatePath; } set { _templatePath = value; } }
            [DataMember]
            [DALColumn("style_template_type_id")]
            public StyleTemplateTypes StyleTemplateType { get { return _styleTemplateType; } set { _styleTemplateType = value; } }
            [DataMember]
            public string SampleDataFullPath
            {
                get
                {
                    switch (this.StyleTemplateType)
                    {
                        case StyleTemplateTypes.Handlebars:
                            return String.Format("/page/pagesrc/{0}sample.json", this.TemplatePath);
                        default:
                            return null;
                    }
                }
            }
        }
        #endregion

        #region components
        /// <summary>
        /// One styleable component for a style type, mode and content type. It carries its element
        /// selector, a jQuery selector, whether it may be hidden, and its parent component's name
        /// and json_ref.
        /// </summary>
        [DataContract]
        public class SiteStyleComponent
        {
            [DALColumn("style_type_id")]
            [DataMember]
            public Int32 StyleTypeId { get; set; }

            [DALColumn("style_mode_id")]
            [DataMember]
            public Int32 StyleModeId { get; set; }

            [DALColumn("content_id")]
            [DataMember]
            public Int32 ContentTypeId { get; set; }

            [DataMember]
            [DALColumn("component_id")]
            public Int32 ComponentId { get; set; }

            [DALColumn("component_name")]
            [DataMember]
            public String ComponentName { get; set; }

            [DALColumn("component_type_id")]
            [DataMember]
            public Int32 ComponentTypeId { get; set; }

            [DALColumn("json_ref")]
            [DataMember]
            public String JsonRef { get; set; }

            [DataMember]
            [DALColumn("element_id")]
            public Int32 ElementId { get; set; }

            [DataMember]
            [DALColumn("selector")]
            public String Selector { get; set; }

            [DALColumn("jquery_selector")]
            [DataMember]
            public String JQuerySelector { get; set; }

            [DALColumn("allow_hide")]
            [DataMember]
            public Boolean AllowHide { get; set; }

            [DALColumn("parent_component_id")]
            [DataMember]
            public Int32 ParentComponentId { get; set; }

            [DataMember]
            [DALColumn("parent_component_name")]
            public String ParentComponentName { get; set; }

            [DataMember]
            [DALColumn("parent_json_ref")]
            public String ParentJsonRef { get; set; }

            /// <summary>
            /// Each row of the provider result becomes one component through the DALColumn
            /// mappings.
            /// </summary>
            public static List<SiteStyleComponent> SiteStyleComponentsGet(Int32 schoolId, Int32 styleTypeId, Int32 styleModeId, Int32 ContentTypeId)
            {
                return sellaRel.cCBO.FillList<SiteStyleComponent>(DbProviderFactory.GetDbProvider(schoolId).SiteStyleComponentsGet(styleTypeId, styleModeId, ContentTypeId));
            }
        }
        #endregion
    }
}
