/*
 * Loads every non-sample checklist along with the categories attached to each of its items, plus
 * the full category list, and saves both back in one data-layer call. ChecklistCategoryIndexGet
 * fills the two private lists. After they come back edited, UpdateObject turns the category list
 * into one XML packet and the item-to-category mappings of all checklists into another. The nested
 * helper classes are cut-down shapes used only here. A category that has no id yet is carried by
 * its Cid, which both packets write as TempId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web.Script.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// Business Object for checklist item categories and the category index of each checklist
    /// </summary>
    [KnownType(typeof(AdmChecklistItemCategoryIndex.AdmChecklistBase))]
    [KnownType(typeof(AdmChecklistItemCategoryIndex.AdmChecklistItemCategoryBase))]
    [KnownType(typeof(AdmChecklistItemCategory))]
    [DataContract]
    public class AdmChecklistItemCategoryIndex : BaseObj
    {
        /// <summary>
        /// Private but marked for both serializers, so the category list travels with the object;
        /// on save, BuildCategoryXml writes it.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AdmChecklistItemCategory))]
        [JsonProperty]
        private List<AdmChecklistItemCategory> AdmChecklistItemCategories { get; set; }

        /// <summary>
        /// Holds the checklists, each with its items and their categories; BuildIndexXml walks this
        /// tree on save.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AdmChecklistBase))]
        [JsonProperty]
        private List<AdmChecklistBase> AdmChecklists { get; set; }

        /// <summary>
        /// Retrieve a list of checklists
        /// </summary>
        /// <param name="schoolId">Id of the school</param>
        /// <param name="loggedInUserId">Current logged in user</param>
        /// <returns>List of checklists, sample checklists excluded</returns>
        public static List<AdmChecklistBase> ChecklistListGet(int schoolId, int loggedInUserId)
        {
            // The three nulls fill the checklist id, search text and inactive arguments, the same
            // provider call AdmChecklist's private overload makes.
            cList<AdmChecklistBase> cl = cCBO.FillList<AdmChecklistBase>(DbProviderFactory.GetDbProvider(schoolId).AdmChecklistListGet(null, null, null));
            // Sample checklists are dropped here, so neither the index load nor the save ever sees
            // them.
            cl.RemoveAll(checklist => checklist.IsSample);
            return cl;
        }


        /// <summary>
        /// Retrieve the checklist items with their categories
        /// </summary>
        /// <param name="schoolId">Id of the school</param>
        /// <param name="loggedInUserId">Current logged in userid</param>
        /// <param name="checklistId">Id of the checklist, or null for all checklists</param>
        /// <returns>List of checklist items</returns>
        public static List<AdmChecklistItemBase> ChecklistItemCategoryIndexGet(int schoolId, int loggedInUserId, int? checklistId)
        {
            return cCBO.FillList<AdmChecklistItemBase>(
                DbProviderFactory.GetDbProvider(schoolId).AdmChecklistItemCategoryIndexGet(checklistId));
        }


        /// <summary>
        /// Retrieves the categories and the index of every checklist.
        /// </summary>
        public static AdmChecklistItemCategoryIndex ChecklistCategoryIndexGet(int schoolId, int loggedInUserId)
        {
            AdmChecklistItemCategoryIndex cl = new AdmChecklistItemCategoryIndex();

            cl.AdmChecklistItemCategories = AdmChecklistItemCategory.ListGet(schoolId, loggedInUserId);
            
            // retrieve a list of all checklists and each checklist index
            cl.AdmChecklists = ChecklistListGet(schoolId, loggedInUserId);
            // A null id loads the index rows of every checklist in one query instead of one per
            // checklist; the loop below splits them in memory.
            List<AdmChecklistItemBase> checklistCategoryItemIndex = ChecklistItemCategoryIndexGet(schoolId, loggedInUserId, null);

            foreach (AdmChecklistBase checklist in cl.AdmChecklists)
            {
                // Each checklist keeps only rows with its own id. For example, rows for checklists
                // 3, 3 and 5 give checklist 3 two items and checklist 5 one. Rows whose checklist
                // was removed as a sample are attached to nothing.
                checklist.ChecklistCategoryIndex = checklistCategoryItemIndex.FindAll(item => item.ChecklistId == checklist.ChecklistId);
            }

            return cl;
        }

        /// <summary>
        /// Saves the category and index widgets data
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            IDbDataProviderForAdmChecklist cntr = DbProviderFactory.GetDbProvider(school_id.Value);
            // The category packet goes first and the index packet second. Both are built from the
            // lists as they stand at this moment, and the method always returns 0.
            cntr.AdmChecklistItemCategoryIndexUpdate(BuildCategoryXml(), BuildIndexXml(), loggedInUserId);

            return 0;
        }

        /// <summary>
        /// Builds an XML packet to be used in the save procedure
        /// </summary>
        /// <returns>String of XML packet</returns>
        private string BuildCategoryXml()
        {
            StringBuilder xmlsb = new StringBuilder();
            XmlWriterSettings xset = new XmlWriterSettings();

            xset.CheckCharacters = true;
            xset.CloseOutput = true;
            xset.OmitXmlDeclaration = true;

            using (XmlWriter dbXml = XmlWriter.Create(xmlsb, xset))
            {
                // WriteStartDocument with OmitXmlDeclaration set gives a packet with no XML
                // declaration, only the Data root.
                dbXml.WriteStartDocument();
                dbXml.WriteStartElement("Data");
                foreach (AdmChecklistItemCategory cat in AdmChecklistItemCategories)
                {
                    dbXml.WriteStartElement("Cat");

                    // Saved categories carry CatId; a category without one is identified only by
                    // the TempId taken from its Cid.
                    if (cat.ChecklistItemCategoryId != null)
                        dbXml.WriteAttributeString("CatId", cat.ChecklistItemCategoryId.ToString());
                    if (!string.IsNullOrEmpty(cat.Cid))
                        dbXml.WriteAttributeString("TempId", cat.Cid);
                    dbXml.WriteAttributeString("Description", cat.Name);
                    if (cat.SortOrder != null)
                        dbXml.WriteAttributeString("SortOrder", cat.SortOrder.ToString());
                    // Deleted categories are still written, marked by Deleted as 1 (0 otherwise).
                    // The index packet, by contrast, drops flagged mappings.
                    dbXml.WriteAttributeString("Deleted", Convert.ToInt32(cat.DeleteInd).ToString(System.Globalization.CultureInfo.InvariantCulture));

                    dbXml.WriteEndElement();
                }
                dbXml.WriteEndElement();
                dbXml.WriteEndDocument();
                dbXml.Close();
            }

            return xmlsb.ToString();
        }

        /// <summary>
        /// Builds an XML packet to be used in the save procedure
        /// </summary>
        /// <returns>String of XML packet</returns>
        private string BuildIndexXml()
        {
            StringBuilder xmlsb = new StringBuilder();
            XmlWriterSettings xset = new XmlWriterSettings();

            xset.CheckCharacters = true;
            xset.CloseOutput = true;
            xset.OmitXmlDeclaration = true;

            using (XmlWriter dbXml = XmlWriter.Create(xmlsb, xset))
            {
                dbXml.WriteStartDocument();
                dbXml.WriteStartElement("Data");

                // This nested for each will write out each index record for all checklists
                foreach (AdmChecklistBase checklist in this.AdmChecklists)
                {
                    foreach (AdmChecklistItemBase item in checklist.ChecklistCategoryIndex)
                    {
                        foreach (AdmChecklistItemCategoryBase cat in item.ChecklistItemCategories)
                        {
                            // A mapping flagged DeleteInd is left out, so the packet lists only
                            // the mappings that remain. An item whose categories are all flagged
                            // contributes no Index element.
                            if (!cat.DeleteInd)
                            {
                                dbXml.WriteStartElement("Index");
                                // The same CatId and TempId pair as in the category packet, so an
                                // index row can refer to a category created in this same save.
                                if (cat.ChecklistItemCategoryId != null)
                                    dbXml.WriteAttributeString("CatId", cat.ChecklistItemCategoryId.ToString());
                                if (!string.IsNullOrEmpty(cat.Cid))
                                    dbXml.WriteAttributeString("TempId", cat.Cid);
                                dbXml.WriteAttributeString("ItemId", item.ChecklistItemId.ToString());
                                dbXml.WriteEndElement();
                            }
                        }
                    }
                }
                dbXml.WriteEndElement();
                dbXml.WriteEndDocument();
                dbXml.Close();
            }

            return xmlsb.ToString();
        }

        #region Helper Classes
        // trimmed down classes to just this screen
        public class AdmChecklistBase
        {
            [DataMember]
            [DALColumn("checklist_id")]
            [DALColumn("pk")]
            public int ChecklistId { get; set; }

            [DALColumn("short_description")]
            [DataMember]
            public string Name { get; set; }

            /// <summary>
            /// Kept out of JSON; ChecklistListGet only uses it to drop sample checklists.
            /// </summary>
            [JsonIgnore]
            [DALColumn("is_sample")]
            public bool IsSample { get; set; }

            [DataMember]
            [DALSubInfo(typeof(AdmChecklistItemBase))]
            [JsonProperty]
            public List<AdmChecklistItemBase> ChecklistCategoryIndex { get; set; }
        }

        public class AdmChecklistItemBase
        {
            [DataMember]
            [DALColumn("checklist_item_id")]
            public int? ChecklistItemId { get; set; }

            [DALColumn("short_description")]
            [DataMember]
            public string ChecklistItemDesc { get; set; }

            [JsonIgnore]
            [DataMember]
            [DALColumn("checklist_id")]
            public int ChecklistId { get; set; }

            /// <summary>
            /// Write-only. The reader supplies a comma-separated id string such as "4,7", which
            /// becomes two category entries with ids 4 and 7. Every assignment replaces the whole
            /// list, and a null or empty string leaves it empty.
            /// </summary>
            [JsonIgnore]
            [DALColumn("checklist_item_categories")]
            public string ChecklistItemCategoryList
            {
                set
                {
                    ChecklistItemCategories = new List<AdmChecklistItemCategoryBase>();

                    if (!string.IsNullOrEmpty(value))
                    {
                        // int.Parse tolerates spaces around each id, but an empty or non-numeric
                        // entry, as in "4,,7", throws FormatException.
                        int[] splitlist = value.Split(',').Select(int.Parse).ToArray();
                        foreach (var ci in splitlist)
                            ChecklistItemCategories.Add(new AdmChecklistItemCategoryBase() { ChecklistItemCategoryId = ci });
                    }
                }
            }

            [DataMember]
            [DALSubInfo(typeof(AdmChecklistItemCategoryBase))]
            [JsonProperty]
            public List<AdmChecklistItemCategoryBase> ChecklistItemCategories { get; set; }
        }

        public class AdmChecklistItemCategoryBase
        {
            [DataMember]
            [DALColumn("checklist_item_category_id")]
            public int? ChecklistItemCategoryId { get; set; }

            /// <summary>
            /// Temporary id for a category that has no ChecklistItemCategoryId yet, written as
            /// TempId.
            /// </summary>
            [DataMember]
            public string Cid { get; set; }

            /// <summary>
            /// Not tied to a column or data member; BuildIndexXml skips an entry that has it set.
            /// </summary>
            public bool DeleteInd { get; set; }
        }
        #endregion
    }
}
