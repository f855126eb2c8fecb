/*
 * Loads, edits and saves the styles of a site, plus the lookup rows that describe style modes,
 * templates and components. The static getters pick a page-engine data provider by school id and
 * read a DataSet: the first table becomes SiteStyle objects, whose option_values JSON becomes
 * Settings. Later tables supply content display options and element CSS, matched to each style by
 * site_style_id. On save or update, Settings is turned into a JSON string and, when SaveDetail is
 * set, ContentOptions and ElementCss are turned into XML strings; all three are stored on the
 * object before it goes to SiteStyleSave. The nested classes are read-only rows filled from their
 * own provider calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;

using System.Runtime.Serialization;
using System.Data.SqlClient;

using System.Xml;
using System.Text;
using Newtonsoft.Json;

using clEnum;
using quateBex;
using cDic = quateBex.cPropertyMetadata;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPageEngine;
using System.IO;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// Only members marked DataMember are part of the data contract, so SaveDetail and the three
    /// generated write strings stay out of serialized output.
    /// </summary>
    [DataContract]
    public class SiteStyle : BaseObj, ISiteStyle
    {
        int _siteId;
        int _styleTypeId;
        string _styleTypeName;
        int _styleModeId;
        string _name;
        int _usedcount;

        List<ContentOptionItem> _contentOptions;
        List<ElementCssItem> _elementCss;

        /// <summary>
        /// Free-form style options, read from the option_values JSON column and written back
        /// through SettingsString; values are whatever the JSON deserializer produced.
        /// </summary>
        Dictionary<string, object> _settings;

        // Write operation helpers
        bool _saveDetail;
        /// <summary>
        /// These three strings are produced by the Generate methods just before a save and hold no
        /// useful value until then.
        /// </summary>
        string _contentOptionsXml;
        string _elementCssXml;
        string _settinsString;

        /// <summary>
        /// A null Id marks a style that has no stored row: MakeNew sets it to null, DeleteObject
        /// refuses it, and CssClass builds its name from it.
        /// </summary>
        [DataMember]
        [DALColumn("site_style_id")]
        public int? Id { get { return _internal_id; } set { MakeDirty(); _internal_id = value; } }

        [DataMember]
        [DALColumn("site_id")]
        public int SiteId { get { return _siteId; } set { MakeDirty(); _siteId = value; } }

        [DataMember]
        [DALColumn("style_type_id")]
        public int StyleTypeId { get { return _styleTypeId; } set { MakeDirty(); _styleTypeId = value; } }

        /// <summary>
        /// Unlike the other column properties, this setter does not call MakeDirty, so assigning
        /// only the type name does not mark the object as changed.
        /// </summary>
        [DataMember]
        [DALColumn("style_type_name")]
        public string StyleTypeName { get { return _styleTypeName; } set { _styleTypeName = value; } }

        [DALColumn("style_mode_id")]
        [DataMember]
        public int StyleModeId { get { return _styleModeId; } set { MakeDirty(); _styleModeId = value; } }

        [DALColumn("style_name")]
        [DataMember]
        public string Name { get { return _name; } set { MakeDirty(); _name = value; } }

        [DALColumn("used_count")]
        [DataMember]
        public int UsedCount { get { return _usedcount; } set { MakeDirty(); _usedcount = value; } }

        /// <summary>
        /// Incoming values pass through StringUtility.ScrubText before they reach the base
        /// property; the getter returns the stored value as is.
        /// </summary>
        [DataMember(Name = "ModifiedBy")]
        public override string modified_by
        {
            get { return base.modified_by; }
            set { base.modified_by = sellaRel.nTools.StringUtility.ScrubText(value); }
        }

        [DataMember(Name = "ContentOptions")]
        public List<ContentOptionItem> ContentOptions { get { return _contentOptions; } set { _contentOptions = value; } }

        [DataMember(Name = "ElementCss")]
        public List<ElementCssItem> ElementCss { get { return _elementCss; } set { _elementCss = value; } }


        /// <summary>
        /// Derived from Id on every read, and the empty setter drops any value supplied during
        /// deserialization. Id 42 gives "style-42"; a null Id gives "style-" because a null
        /// nullable int converts to an empty string.
        /// </summary>
        [DataMember(Name = "CssClass")]
        public string CssClass { get { return "style-" + Id.ToString(); } set { } }


        [DataMember(Name = "Settings")]
        public Dictionary<string, object> Settings { get { return _settings; } set { _settings = value; } }

        
        /// <summary>
        /// Only when this is true do CreateObject and UpdateObject rebuild ContentOptionsXml and
        /// ElementCssXml; otherwise those strings keep whatever value they already held.
        /// </summary>
        public bool SaveDetail { get { return _saveDetail; } set { _saveDetail = value; } }
        public string ContentOptionsXml { get { return _contentOptionsXml; } set { _contentOptionsXml = value; } }
        public string ElementCssXml { get { return _elementCssXml; } set { _elementCssXml = value; } }
        public string SettingsString { get { return _settinsString; } set { _settinsString = value; } }

        /// <summary>
        /// Writes one content_item element per ContentOptionItem under a content_items root, with
        /// the options serialized as JSON in an attribute. For ContentTypeId 5 and Options {"a":1}
        /// the result is &lt;content_items&gt;&lt;content_item content_id="5"
        /// json_ref="{&amp;quot;a&amp;quot;:1}" /&gt;&lt;/content_items&gt;.
        /// </summary>
        public void GenerateContentXml()
        {
            var sb = new StringBuilder();

            if (this.ContentOptions != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // Makes the writer throw if a JSON value contains characters that XML does not
                // allow, rather than writing them out.
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // Even though WriteStartDocument is called, no XML declaration is emitted, so the
                // string starts with the root element.
                settings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();
                writer.WriteStartElement("content_items");

                foreach (var ci in this.ContentOptions)
                {
                    // Items with null Options are left out entirely; an empty dictionary is still
                    // written, with json_ref set to "{}".
                    if (ci.Options == null)
                        continue;

                    writer.WriteStartElement("content_item");

                    writer.WriteAttributeString("content_id", ci.ContentTypeId.ToString("d"));
                    // The writer escapes the quotes in the JSON, so the attribute round-trips to
                    // the exact JSON text.
                    writer.WriteAttributeString("json_ref", JsonConvert.SerializeObject(ci.Options));

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();

                // Closing flushes the writer's buffered output into the StringBuilder; reading sb
                // before this could miss content.
                writer.Close();
            }

            // Runs even when ContentOptions is null, which leaves an empty string here, not null.
            this.ContentOptionsXml = sb.ToString();
        }

        /// <summary>
        /// Builds an elements root with one element per ElementCssItem, carrying its element id,
        /// pseudo-class id and CSS text; Selector and PseudoClassSelector are not written. For
        /// ElementId 3, PseudoClassId 0 and CssValues "color:red" the result is &lt;element
        /// element_id="3" pseudo_class_id="0" css_values="color:red" /&gt;.
        /// </summary>
        public void GenerateElementXml()
        {
            var sb = new StringBuilder();

            if (this.ElementCss != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();
                writer.WriteStartElement("elements");

                foreach (var ci in this.ElementCss)
                {
                    // Entries whose CssValues is null or empty are skipped, so clearing an
                    // element's CSS text drops it from the saved XML.
                    if (String.IsNullOrEmpty(ci.CssValues))
                        continue;

                    writer.WriteStartElement("element");

                    writer.WriteAttributeString("element_id", ci.ElementId.ToString());
                    writer.WriteAttributeString("pseudo_class_id", ci.PseudoClassId.ToString());
                    writer.WriteAttributeString("css_values", ci.CssValues);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();

                writer.Close();
            }

            // A null ElementCss list yields an empty string, as with the content XML.
            this.ElementCssXml = sb.ToString();
        }

        /// <summary>
        /// Both a null dictionary and an empty one produce a null SettingsString rather than "{}".
        /// </summary>
        public void GenerateSettingsString()
        {
            if (this.Settings != null && this.Settings.Count > 0)
            {
                this.SettingsString = JsonConvert.SerializeObject(Settings);
            }
            else
            {
                this.SettingsString = null;
            }
        }

        /// <summary>
        /// Returns null when the provider returns no DataSet. Otherwise table 0 holds the styles,
        /// table 1 their content display settings, and table 2 their element CSS; rows in tables 1
        /// and 2 are assigned to styles by site_style_id.
        /// </summary>
        public static List<SiteStyle> SiteStyleListGet(int schoolId, int siteId, int? contentId, int returnCounts, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteStyle.SiteStyleListGet", clEnum.cEnum.ActionType.Read);
            List<SiteStyle> result = null;
            IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);

            // The third argument is passed through to the provider unchanged; this method does not
            // read it.
            DataSet ds = cdp.SiteStyleListGet(siteId, contentId, returnCounts);

            if (ds != null)
            {
                // Settings has no DALColumn, so the fill step cannot set it; the loop below reads
                // option_values from each style's row directly.
                result = cCBO.FillList<SiteStyle>(ds.Tables[0].CreateDataReader());

                // handling multiple recordsets
                SiteStyle currentObj;
                DataRow[] drs;
                DataRow dr;
                foreach (SiteStyle li in result)
                {
                    currentObj = li;
                    // The filter is built from the Id text: Id 12 gives "site_style_id = 12", and
                    // only the first matching row is used.
                    drs = ds.Tables[0].Select("site_style_id = " + currentObj.Id);

                    if (drs.Length > 0)
                    {
                        // A database null converts to an empty string, so styles without
                        // option_values keep Settings null.
                        string jsonSettings = drs[0]["option_values"].ToString();
                        if (!String.IsNullOrEmpty(jsonSettings))
                        {
                            // Nested JSON objects and arrays stay as Json.NET token objects inside
                            // the dictionary; they are not turned into typed values.
                            currentObj.Settings = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonSettings);
                        }
                    }
                }

                // Once a second table exists, both Tables[1] and Tables[2] are read, so the
                // provider must return all three tables together.
                if (ds.Tables.Count > 1)
                {
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (SiteStyle li in result)
                        {
                            currentObj = li;
                            drs = ds.Tables[1].Select("site_style_id = " + currentObj.Id);

                            if (drs != null && drs.Length > 0)
                            {
                                // The list is created only for styles that have matching rows;
                                // other styles keep ContentOptions null. Rows with empty
                                // display_settings are skipped, so the list can still end up
                                // empty.
                                currentObj.ContentOptions = new List<ContentOptionItem>();

                                foreach (DataRow drr in drs)
                                {
                                    dr = drr;

                                    string jsonSettings = dr["display_settings"].ToString();
                                    if (!String.IsNullOrEmpty(jsonSettings))
                                    {
                                        ContentOptionItem ci = new ContentOptionItem();
                                        // content_id goes through its string form; a database null
                                        // becomes an empty string, and int.Parse then throws.
                                        ci.ContentTypeId = int.Parse(dr["content_id"].ToString());
                                        ci.Options = JsonConvert.DeserializeObject<Dictionary<string,object>>(jsonSettings);

                                        currentObj.ContentOptions.Add(ci);
                                    }
                                }
                            }
                        }
                    }

                    // Element rows are mapped column by column here, whereas SiteStyleGet fills
                    // the same data through cCBO.FillList.
                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (SiteStyle li in result)
                        {
                            currentObj = li;
                            drs = ds.Tables[2].Select("site_style_id = " + currentObj.Id);

                            if (drs != null && drs.Length > 0)
                            {
                                currentObj.ElementCss = new List<ElementCssItem>();

                                foreach (DataRow drr in drs)
                                {
                                    dr = drr;

                                    // element_id and pseudo_class_id must be non-null integers,
                                    // because int.Parse fails on the empty string a database null
                                    // turns into.
                                    ElementCssItem ec = new ElementCssItem();
                                    ec.ElementId = int.Parse(dr["element_id"].ToString());
                                    ec.Selector = dr["selector"].ToString();
                                    ec.CssValues = dr["css_values"].ToString();
                                    ec.PseudoClassId = int.Parse(dr["pseudo_class_id"].ToString());
                                    ec.PseudoClassSelector = dr["pseudo_class_selector"].ToString();

                                    currentObj.ElementCss.Add(ec);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Loads a single style, so its second and third tables are taken whole with no filtering
        /// by site_style_id. Returns null when the provider returns no DataSet.
        /// </summary>
        public static SiteStyle SiteStyleGet(int schoolId, int siteId, int styleId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteStyle.SiteStyleGet", clEnum.cEnum.ActionType.Read);

            SiteStyle result = null;
            IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);

            DataSet ds = cdp.SiteStyleGet(siteId, styleId);

            if (ds != null)
            {
                result = cCBO.FillType<SiteStyle>(ds.Tables[0].CreateDataReader());

                // option_values is read only when table 0 has a row, which avoids indexing a
                // missing row.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string jsonSettings = ds.Tables[0].Rows[0]["option_values"].ToString();
                    if (!String.IsNullOrEmpty(jsonSettings))
                    {
                        result.Settings = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonSettings);
                    }
                }

                if (ds.Tables.Count > 1)
                {
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        // The list is created whenever table 1 has rows, so it can remain empty if
                        // every display_settings value is empty.
                        result.ContentOptions = new List<ContentOptionItem>();

                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            string jsonSettings = dr["display_settings"].ToString();
                            if (!String.IsNullOrEmpty(jsonSettings))
                            {
                                ContentOptionItem ci = new ContentOptionItem();
                                ci.ContentTypeId = int.Parse(dr["content_id"].ToString());
                                ci.Options = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonSettings);

                                result.ContentOptions.Add(ci);
                            }
                        }
                    }

                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        // Unlike the list getter, element CSS here is mapped by cCBO.FillList from
                        // the third table's columns.
                        result.ElementCss = cCBO.FillList<ElementCssItem>(ds.Tables[2].CreateDataReader());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Calls NotLoadedFromDb and clears Id, so the object no longer points at a stored row and
        /// its CssClass becomes "style-".
        /// </summary>
        public void MakeNew()
        {
            NotLoadedFromDb();
            Id = null;
        }

        /// <summary>
        /// Serializes Settings and, when SaveDetail is set, the detail lists before calling the
        /// provider, so the object passed to SiteStyleSave carries current strings. school_id must
        /// have a value, or .Value throws before anything is logged. Returns the id the provider
        /// reports.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteStyle.CreateObject", clEnum.cEnum.ActionType.Write);

            // This runs on every save, so a null or empty Settings always sends a null
            // SettingsString.
            this.GenerateSettingsString();

            // When SaveDetail is false, the XML strings are not regenerated and go to the provider
            // as they already were.
            if (this.SaveDetail)
            {
                this.GenerateContentXml();
                this.GenerateElementXml();
            }


            IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
            // Create and update both call the same SiteStyleSave provider method with this object.
            int _id = cdp.SiteStyleSave(loggedInUserId, this);

            return _id;
        }

        /// <summary>
        /// Follows the same steps as CreateObject: settings JSON, optional detail XML, then
        /// SiteStyleSave, returning the provider's id.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteStyle.UpdateObject", clEnum.cEnum.ActionType.Write);

            this.GenerateSettingsString();

            if (this.SaveDetail)
            {
                this.GenerateContentXml();
                this.GenerateElementXml();
            }

            IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);

            int _id = cdp.SiteStyleSave(loggedInUserId, this);

            return _id;
        }

        /// <summary>
        /// The delete is logged before the Id check, so a rejected call is still logged.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteStyle.DeleteObject", clEnum.cEnum.ActionType.Write);
            // Only a missing Id is rejected here; any Id that has a value is passed to
            // SiteStyleDelete.
            if (!Id.HasValue)
            {
                throw new sellaRel.nBlExceptions.cBLException("Style ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.INVALID_ID);
            }
            IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
            int _id = cdp.SiteStyleDelete(loggedInUserId, this);

            return _id;
        }

        #region helper classes

        /// <summary>
        /// Row describing one style mode of a style type, with its display name and icon; filled
        /// only through SiteStyleModesGet.
        /// </summary>
        [DataContract]
        public class SiteStyleMode
        {
            int _styleTypeId;
            string _styleType;

            int _styleModeId;
            string _styleMode;

            string _icon;

            [DALColumn("style_type_id")]
            [DataMember]
            public int StyleTypeId { get { return _styleTypeId; } set { _styleTypeId = value; } }

            [DALColumn("style_type_name")]
            [DataMember]
            public string StyleType { get { return _styleType; } set { _styleType = value; } }

            [DataMember]
            [DALColumn("style_mode_id")]
            public int StyleModeId { get { return _styleModeId; } set { _styleModeId = value; } }

            [DALColumn("mode_name")]
            [DataMember]
            public string StyleMode  { get { return _styleMode; } set { _styleMode = value; } }

            [DALColumn("icon")]
            [DataMember]
            public string Icon { get { return _icon; } set { _icon = value; } }

            /// <summary>
            /// Hands the provider's result straight to FillList for the given style type; unlike
            /// the SiteStyle getters, this call is not logged.
            /// </summary>
            public static List<SiteStyle.SiteStyleMode> SiteStyleModesGet(int schoolId, int styleTypeId)
            {
                IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
                return cCBO.FillList<SiteStyle.SiteStyleMode>(cdp.SiteStyleModesGet(styleTypeId));
            }
        }

        /// <summary>
        /// Row describing a template for a style type, mode and content type. Its computed path
        /// properties build file locations from FileLabel or TemplatePath, depending on
        /// StyleTemplateType.
        /// </summary>
        [DataContract]
        public class SiteStyleTemplate
        {
            int _styleTypeId;
            int _styleModeId;
            int _contentTypeId;

            string _templateName;
            string _templatePath;
            bool _hasCss;
            bool _hasJs;
            bool _hasSample;
            string _defaultOptions;

            int _objectTypeId;
            string _objectType;

            string _groupDescription;
            string _groupSort;

            /// <summary>
            /// Loaded from style_template_type_id and used by every path property to choose between
            /// the Razor and Handlebars path formats.
            /// </summary>
            StyleTemplateTypes _styleTemplateType;
            string _fileLabel;

            [DALColumn("style_type_id")]
            [DataMember]
            public int StyleTypeId { get { return _styleTypeId; } set { _styleTypeId = value; } }

            [DALColumn("style_mode_id")]
            [DataMember]
            public int StyleModeId { get { return _styleModeId; } set { _styleModeId = value; } }

            [DataMember]
            [DALColumn("content_id")]
            public int ContentTypeId { get { return _contentTypeId; } set { _contentTypeId = value; } }

            [DataMember]
            [DALColumn("template_name")]
            public string TemplateName { get { return _templateName; } set { _templateName = value; } }

            [DataMember]
            [DALColumn("template_path")]
            public string TemplatePath  { get { return _templatePath; } set { _templatePath = value; } }

            [DALColumn("has_css")]
            [DataMember]
            public bool HasCss { get { return _hasCss; } set { _hasCss = value; } }

            [DALColumn("has_js")]
            [DataMember]
            public bool HasJs  { get { return _hasJs; } set { _hasJs = value; } }

            [DALColumn("has_sample")]
            [DataMember]
            public bool HasSample { get { return _hasSample; } set { _hasSample = value; } }

            [DataMember]
            [DALColumn("default_display_settings")]
            public string DefaultOptions { get { return _defaultOptions; } set { _defaultOptions = value; } }

            [DALColumn("ac_object")]
            [DataMember]
            public int ObjectTypeId { get { return _objectTypeId; } set { _objectTypeId = value; } }
                        
            [DataMember]
            [DALColumn("app_content_object_type")]
            public string ObjectType { get { return _objectType; } set { _objectType = value; } }

            [DataMember]
            [DALColumn("group_description")]
            public string GroupDescription { get { return _groupDescription; } set { _groupDescription = value; } }

            [DataMember]
            [DALColumn("group_sort")]
            public string GroupSort { get { return _groupSort; } set { _groupSort = value; } }

            [DataMember]
            [DALColumn("style_template_type_id")]
            public StyleTemplateTypes StyleTemplateType { get { return _styleTemplateType; } set { _styleTemplateType = value; } }

            [DataMember]
            [DALColumn("file_label")]
            public string FileLabel { get { return _fileLabel; } set { _fileLabel = value; } }

            /// <summary>
            /// Style type 4 returns "global" whatever the content id. Content id 0 returns an empty
            /// string. Any other id returns the lowercased ContentEnum name with underscores
            /// removed, so a member named Photo_Gallery gives "photogallery", and an id with no
            /// enum member gives its digits, such as "999".
            /// </summary>
            [DataMember]
            public string ContentLabel
            {
                get
                {
                    // This check comes first, so a type-4 template never uses its content id for
                    // the label.
                    if (this.StyleTypeId == 4)
                    {
                        return "global";
                    }
                    else if (this.ContentTypeId == 0)
                    {
                        return String.Empty;
                    }

                    // Removing spaces does nothing for enum member names; only the underscore
                    // replacement changes defined members.
                    return ((cEnum.ContentEnum)this.ContentTypeId).ToString().ToLower().Replace("_", String.Empty).Replace(" ", String.Empty);
                }
            }

            /// <summary>
            /// Razor templates use an app-relative path under views built from FileLabel.
            /// Handlebars templates append "template.html" directly to TemplatePath, so
            /// TemplatePath "news/" gives "/page/pagesrc/news/template.html". Any other template
            /// type gives null.
            /// </summary>
            [DataMember]
            public string TemplateFullPath
            {
                get
                {
                    switch (this.StyleTemplateType)
                    {
                        case StyleTemplateTypes.Razor:
                            return String.Format("~/views/page/partials/_{0}.cshtml", this.FileLabel);
                        case StyleTemplateTypes.Handlebars:
                            // TemplatePath is joined with no separator added, so it must already
                            // end where the file name should begin.
                            return String.Format("/page/pagesrc/{0}template.html", this.TemplatePath);
                        default:
                            return null;
                    }
                }
            }

            /// <summary>
            /// Null when HasSample is false; otherwise built from the same template-type rule as
            /// TemplateFullPath, with a sample suffix.
            /// </summary>
            [DataMember]
            public string SampleTemplateFullPath
            {
                get
                {
                    if (this.HasSample == false)
                        return null;

                    switch (this.StyleTemplateType)
                    {
                        case StyleTemplateTypes.Razor:
                            return String.Format("~/views/page/partials/_{0}.sample.cshtml", this.FileLabel);
                        case StyleTemplateTypes.Handlebars:
                            return String.Format("/page/pagesrc/{0}sample.html", this.TemplatePath);
                        default:
                            return null;
                    }
                }
            }

            /// <summary>
            /// Only Handlebars templates have sample data, and HasSample is not checked here, so a
            /// path is returned even for templates without a sample.
            /// </summary>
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

            /// <summary>
            /// Null when HasCss is false. Razor uses FileLabel under css/. Handlebars appends
            /// ContentLabel to TemplatePath: "list/" with label "global" gives
            /// "/page/pagesrc/list/global.css".
            /// </summary>
            [DataMember]
            public string CssFullPath
            {
                get
                {
                    if (this.HasCss == false )
                        return null;

                    switch (this.StyleTemplateType)
                    {
                        case StyleTemplateTypes.Razor:
                            return String.Format("/page/pagesrc/css/{0}.css", this.FileLabel);
                        case StyleTemplateTypes.Handlebars:
                            // With content id 0 and a type other than 4, ContentLabel is empty, so
                            // "list/" yields "/page/pagesrc/list/.css".
                            return String.Format("/page/pagesrc/{0}{1}.css", this.TemplatePath, this.ContentLabel);
                        default:
                            return null;
                    }
                }
            }

            /// <summary>
            /// Same rules as CssFullPath for scripts: null without HasJs, FileLabel under js/ for
            /// Razor, and TemplatePath plus ContentLabel for Handlebars.
            /// </summary>
            [DataMember]
            public string JsFullPath
            {
                get
                {
                    if (this.HasJs == false)
                        return null;

                    switch (this.StyleTemplateType)
                    {
                        case StyleTemplateTypes.Razor:
                            return String.Format("/page/pagesrc/js/{0}.js", this.FileLabel);
                        case StyleTemplateTypes.Handlebars:
                            return String.Format("/page/pagesrc/{0}{1}.js", this.TemplatePath, this.ContentLabel);
                        default:
                            return null;
                    }
                }
            }

            /// <summary>
            /// Both filters are nullable and are passed to the provider as given, so a null filter
            /// goes to the provider as null.
            /// </summary>
            public static List<SiteStyle.SiteStyleTemplate> SiteStyleTemplatesGet(int schoolId, int? styleTypeId, int? styleModeId)
            {
                IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
                return cCBO.FillList<SiteStyle.SiteStyleTemplate>(cdp.SiteStyleTemplatesGet(styleTypeId, styleModeId));
            }
        }


        /// <summary>
        /// Flat row combining a style type, mode and content id with one component, the page
        /// element it styles with its selectors and hide flag, and that component's parent. Filled
        /// only through SiteStyleComponentsGet.
        /// </summary>
        [DataContract]
        public class SiteStyleComponent
        {
            // STYLE_TYPE_ID
            // STYLE_MODE_ID
            // CONTENT_ID

            int _styleTypeId;
            int _styleModeId;
            int _contentTypeId;

            // COMPONENT_ID
            // COMPONENT_NAME
            // COMPONENT_TYPE_ID
            // JSON_REF

            int _componentId;
            string _componentName;
            int _componentTypeId;
            string _jsonRef;

            // ELEMENT_ID
            // SELECTOR
            // JQUERY_SELECTOR
            // ALLOW_HIDE

            int _elementId;
            string _selector;
            string _jquerySelector;
            bool _allowHide;

            /// <summary>
            /// The parent component's id, name and json reference sit on the same row as the child,
            /// so the hierarchy is rebuilt by matching ParentComponentId to ComponentId.
            /// </summary>
            int _parentComponentId;
            string _parentComponentName;
            string _parentJsonRef;

            [DALColumn("style_type_id")]
            [DataMember]
            public int StyleTypeId { get { return _styleTypeId; } set { _styleTypeId = value; } }

            [DALColumn("style_mode_id")]
            [DataMember]
            public int StyleModeId { get { return _styleModeId; } set { _styleModeId = value; } }

            [DataMember]
            [DALColumn("content_id")]
            public int ContentTypeId { get { return _contentTypeId; } set { _contentTypeId = value; } }

            // COMPONENT_ID
            [DataMember]
            [DALColumn("component_id")]
            public int ComponentId { get { return _componentId; } set { _componentId = value; } }

            [DALColumn("component_name")]
            [DataMember]
            public string ComponentName { get { return _componentName; } set { _componentName = value; } }

            [DataMember]
            [DALColumn("component_type_id")]
            public int ComponentTypeId { get { return _componentTypeId; } set { _componentTypeId = value; } }

            [DataMember]
            [DALColumn("json_ref")]
            public string JsonRef { get { return _jsonRef; } set { _jsonRef = value; } }

            // ELEMENT_ID
            [DataMember]
            [DALColumn("element_id")]
            public int ElementId { get { return _elementId; } set { _elementId = value; } }

            [DALColumn("selector")]
            [DataMember]
            public string Selector { get { return _selector; } set { _selector = value; } }

            [DataMember]
            [DALColumn("jquery_selector")]
            public string JQuerySelector { get { return _jquerySelector; } set { _jquerySelector = value; } }

            [DALColumn("allow_hide")]
            [DataMember]
            public bool AllowHide { get { return _allowHide; } set { _allowHide = value; } }

            // PARENT_COMPONENT_ID
            // PARENT_COMPONENT_NAME
            // PARENT_JSON_REF
            [DataMember]
            [DALColumn("parent_component_id")]
            public int ParentComponentId { get { return _parentComponentId; } set { _parentComponentId = value; } }

            [DALColumn("parent_component_name")]
            [DataMember]
            public string ParentComponentName { get { return _parentComponentName; } set { _parentComponentName = value; } }

            [DataMember]
            [DALColumn("parent_json_ref")]
            public string ParentJsonRef { get { return _parentJsonRef; } set { _parentJsonRef = value; } }


            /// <summary>
            /// Loads the components for one style type, mode and content type, filled straight from
            /// the provider's result without logging.
            /// </summary>
            public static List<SiteStyle.SiteStyleComponent> SiteStyleComponentsGet(int schoolId, int styleTypeId, int styleModeId, int ContentTypeId)
            {
                IDbDataProviderForPageEngine cdp = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
                return cCBO.FillList<SiteStyle.SiteStyleComponent>(cdp.SiteStyleComponentsGet(styleTypeId, styleModeId, ContentTypeId));
            }

        }

        #endregion
    }
}
