/*
 * Reads and saves which content items a template issue exposes, and at what page and group access
 * level. Rows come from the school's Pushpage data provider and are mapped onto
 * cTemplateContentSetting by DALColumn names. On save, the list is reduced to two integer access
 * levels and one XML string of the chosen items, and these are sent to the provider in a single
 * call.
 */
namespace sellaRel.nPushpage
{
    using quateBex;
    using quateBex.nDalInterfaces;
    using clEnum;
    using sellaRel.nCommon;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Xml;

    /// <summary>
    /// One row of a template issue's settings: the two access levels repeat on every row, while
    /// ContentType and ContentPK name one content item.
    /// </summary>
    public class cTemplateContentSetting
    {
        #region Declares
        private PageContentAccessLevels _PageContentAccessLevel;
        private GroupContentAccessLevels _GroupContentAccessLevel;
        private cEnum.ContentEnum _ContentType;
        private Int32? _ContentPK;
        #endregion

        #region Properties
        [DALColumn("page_content_access")]
        public PageContentAccessLevels PageContentAccessLevel
        {
            get { return _PageContentAccessLevel; }
            set { _PageContentAccessLevel = value; }
        }

        [DALColumn("group_content_access")]
        public GroupContentAccessLevels GroupContentAccessLevel
        {
            get { return _GroupContentAccessLevel; }
            set { _GroupContentAccessLevel = value; }
        }

        [DALColumn("content_type")]
        public cEnum.ContentEnum ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        [DALColumn("pk")]
        public Int32? ContentPK
        {
            get { return _ContentPK; }
            set { _ContentPK = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resolves the provider for SchoolID, casts it to the Pushpage interface and lets
        /// cCBO.FillList build one object per returned row.
        /// </summary>
        public static List<cTemplateContentSetting> TemplateContentSettingsGet(Int32 SchoolID, Int32 TemplateIssueID)
        {
            return cCBO.FillList<cTemplateContentSetting>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageTemplateContentSettingsGet(TemplateIssueID));
        }

        public static void TemplateContentSettingsSave(Int32 SchoolID, Int32 TemplateIssueID, List<cTemplateContentSetting> ContentSettings, Int32 LastModifyUserID)
        {
            // These values are sent when the list is null or empty: both levels None (0) and an
            // empty XML string.
            PageContentAccessLevels __PageContentAccessLevel = PageContentAccessLevels.None;
            GroupContentAccessLevels __GroupContentAccessLevel = GroupContentAccessLevels.None;
            String __SettingsXML = String.Empty;
            Boolean __HasContent = false;

            if (ContentSettings != null && ContentSettings.Count > 0)
            {
                // The access levels come from the first item only; values on later items are not
                // read.
                __PageContentAccessLevel = ContentSettings[0].PageContentAccessLevel;
                __GroupContentAccessLevel = ContentSettings[0].GroupContentAccessLevel;

                // XML is built only when the first item has a positive key; otherwise an empty
                // string is saved.
                if ((ContentSettings[0].ContentPK ?? 0) > 0)
                {
                    __HasContent = true;
                }

                if (__HasContent)
                {
                    XmlWriterSettings __XMLSettings = new XmlWriterSettings();
                    __XMLSettings.CheckCharacters = true;
                    __XMLSettings.CloseOutput = true;
                    // No XML declaration is written, so the stored string starts directly with the
                    // page_content element.
                    __XMLSettings.OmitXmlDeclaration = true;
                    StringBuilder __XMLSB = new StringBuilder(String.Empty);
                    XmlWriter __XMLWriter = XmlWriter.Create(__XMLSB, __XMLSettings);
                    __XMLWriter.WriteStartElement("page_content");

                    // Items with a null or non-positive key are skipped. For example, keys 12,
                    // null and 40 of content type 3 give page_content with two content elements,
                    // with pk 12 and pk 40.
                    foreach (cTemplateContentSetting __ContentSettingItem in ContentSettings)
                    {
                        if ((__ContentSettingItem.ContentPK ?? 0) > 0)
                        {
                            __XMLWriter.WriteStartElement("content");
                            // Format "d" writes the enum's numeric value, not its name.
                            __XMLWriter.WriteAttributeString("content_type", __ContentSettingItem.ContentType.ToString("d"));
                            __XMLWriter.WriteAttributeString("pk", Convert.ToString(__ContentSettingItem.ContentPK));
                            __XMLWriter.WriteEndElement();
                        }
                    }

                    __XMLWriter.WriteEndElement();
                    // Close flushes the buffered text into the StringBuilder, so it must come
                    // before ToString.
                    __XMLWriter.Close();

                    __SettingsXML = __XMLSB.ToString();
                }
            }

            ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageTemplateContentSettingsSave(TemplateIssueID, (Int32)__PageContentAccessLevel, (Int32)__GroupContentAccessLevel, __SettingsXML, LastModifyUserID);

        }
        #endregion

        #region Enums
        /// <summary>
        /// Cast to Int32 when saved, so these numbers are what the provider receives.
        /// </summary>
        public enum PageContentAccessLevels : int
        {
            All = -1,
            None = 0,
            Selected = 1
        }

        public enum GroupContentAccessLevels : int
        {
            None = 0,
            AllUser = 1
        }
        #endregion

    }
}
