/*
 * Reads and saves which content a template issue exposes: one page-level access level, one
 * group-level access level and, when content is hand-picked, a list of content type and key pairs.
 * Loading returns rows straight from the provider. Saving collapses the list into two integers and
 * an XML string and sends them, with the modifying user, in one provider call. Because of that,
 * both access levels are taken from the list's first element only.
 */
using System;
using System.Collections.Generic;
using System.Text;
using quateBex;
using clEnum;
using System.IO;
using System.Xml;
using System.Web;
using sellaRel.nSchool;
using System.Xml.Schema;
using System.Security.Cryptography;

namespace sellaRel.nPushpage
{
    public class cTemplateContentSetting
    {

        #region Data members

        private PageContentAccessLevels _PageContentAccessLevel;
        private GroupContentAccessLevels _GroupContentAccessLevel;
        private cEnum.ContentEnum _ContentType;
        /// <summary>
        /// Nullable. A null or non-positive key means the row names no selected content, and the
        /// row is left out of the saved XML.
        /// </summary>
        private int? _ContentPK;

        #endregion

        #region Properties

        [quateBex.DALColumn("page_content_access")]
        public PageContentAccessLevels PageContentAccessLevel
        {
            get { return _PageContentAccessLevel; }
            set { _PageContentAccessLevel = value; }
        }

        [quateBex.DALColumn("group_content_access")]
        public GroupContentAccessLevels GroupContentAccessLevel
        {
            get { return _GroupContentAccessLevel; }
            set { _GroupContentAccessLevel = value; }
        }

        [quateBex.DALColumn("content_type")]
        public cEnum.ContentEnum ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        [quateBex.DALColumn("pk")]
        public int? ContentPK
        {
            get { return _ContentPK; }
            set { _ContentPK = value; }
        }

        #endregion

        #region Enumerated Values

        /// <summary>
        /// Values are cast to int when saved, so -1 for All, 0 for None and 1 for Selected are the
        /// numbers the provider receives. Renumbering them changes what gets stored.
        /// </summary>
        public enum PageContentAccessLevels
        {
            All = -1,
	        None = 0,
	        Selected = 1
        }

        public enum GroupContentAccessLevels
        {
            None = 0,
            AllUser = 1
        }

        #endregion

        #region Methods
        #region Static (shared) methods

        public static List<cTemplateContentSetting> TemplateContentSettingsGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillList<cTemplateContentSetting>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageTemplateContentSettingsGet(TemplateIssueID));

        }

        /// <summary>
        /// Example: two settings, the first with page level Selected, group level AllUser and
        /// ContentPK 5, the second with ContentPK 7. They save levels 1 and 1, with XML holding two
        /// content elements whose pk values are 5 and 7. A null or empty list still reaches the
        /// provider call, with None, None and an empty string.
        /// </summary>
        public static void TemplateContentSettingsSave(int SchoolID, int TemplateIssueID, List<cTemplateContentSetting> ContentSettings, int LastModifyUserID)
        {

            // Initialize page content access level

            PageContentAccessLevels schPageAccessLevel = PageContentAccessLevels.None;

            // Initialize group content level

            GroupContentAccessLevels schGroupAccessLevel = GroupContentAccessLevels.None;

            // Initialize selected content XML

            string selectedContentXML = string.Empty;

            // Initialize selected content XML indicator

            bool selectedContentXMLInd = false;

            // Check that a collection of content settings (and a collection of page content access settings and a group content access setting) was actually passed

            if (ContentSettings != null && ContentSettings.Count > 0)
            {

                // Get the schPageAccessLevel element from the first element in the content settings collection

                schPageAccessLevel = ContentSettings[0].PageContentAccessLevel;

                // Get the group content access setting from the first element in the content settings collection

                schGroupAccessLevel = ContentSettings[0].GroupContentAccessLevel;

                // Check that the first element in the content settings collection holds a selected content ID

                if (ContentSettings[0].ContentPK > 0)
                {
                    // Only the first element gates the XML: if its ContentPK is null or 0, no XML
                    // is built even when later elements hold keys. A null ContentPK compares as
                    // false here, because lifted comparisons with null return false.
                    selectedContentXMLInd = true;
                }

                // Check that the selected content XML indicator was set to true

                if (selectedContentXMLInd)
                {

                    // Specify XML writer sttings

                    XmlWriterSettings xmlSettings = new XmlWriterSettings();

                    // Makes the writer throw if written text contains characters XML does not
                    // allow.
                    xmlSettings.CheckCharacters = true;
                    xmlSettings.CloseOutput = true;
                    // The saved string therefore starts directly with the page_content root, with
                    // no declaration in front.
                    xmlSettings.OmitXmlDeclaration = true;

                    // Build an XML string from the content setting collection

                    StringBuilder strSelectedContent = new StringBuilder(string.Empty);

                    // The writer builds everything in memory in the StringBuilder and is closed
                    // before the builder is read, so buffered output has been flushed into it.
                    // ContentType is written with format d, which gives its numeric value.
                    // Elements whose ContentPK is not above zero are skipped, so a first key of 5
                    // followed by a null produces just one content element.
                    using (XmlWriter schXMLWriter = XmlWriter.Create(strSelectedContent, xmlSettings))
                    {

                        // Start the XML document and add a root element

                        schXMLWriter.WriteStartElement("page_content");

                        // Loop through each element in the content setting collection

                        foreach (cTemplateContentSetting ContentSetting in ContentSettings)
                        {

                            // Check that the element's content ID property holds a selected content ID

                            if (ContentSetting.ContentPK > 0)
                            {

                                // Add a content element to the root

                                schXMLWriter.WriteStartElement("content");

                                // Add the content type as an attribute of the page content element

                                schXMLWriter.WriteAttributeString("content_type", ContentSetting.ContentType.ToString("d"));

                                // Add the content ID as an attribute of the page content element

                                schXMLWriter.WriteAttributeString("pk", ContentSetting.ContentPK.ToString());

                                // End the page content element

                                schXMLWriter.WriteEndElement();

                            }
                        }

                        // End the root element

                        schXMLWriter.WriteEndElement();

                        // Specify that the XML document has ended

                        schXMLWriter.Close();
                    }

                    // Get the page content selection XML as a string

                    selectedContentXML = strSelectedContent.ToString();

                }
            }
          
            // Call the stored procedure to assign the content settings
            DbProviderFactory.GetDbProvider(SchoolID).PushpageTemplateContentSettingsSave(TemplateIssueID, Convert.ToInt32(schPageAccessLevel),
                Convert.ToInt32(schGroupAccessLevel), selectedContentXML, LastModifyUserID);
        }

        #endregion

        #endregion

    }
}
