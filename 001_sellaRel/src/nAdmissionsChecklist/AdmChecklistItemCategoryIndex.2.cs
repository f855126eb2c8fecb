#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Data;
using System.Xml.Serialization;
using Newtonsoft.Json;

using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nBlExceptions;

#endregion

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// The AdmChecklistItemCategoryIndex class represents the BLL object to be used when
    /// dealing with the collection of AdmChecklistItemCategories, AdmChecklists and AdmChecklistItems.
    /// </summary>
    [KnownType(typeof(AdmChecklistItemCategoryBase))]
    [KnownType(typeof(AdmChecklistBase))]
    [KnownType(typeof(AdmChecklistItemCategory))]
    public class AdmChecklistItemCategoryIndex : BaseObj
    {
        /// <summary>
		/// The underlying AdmChecklistItemCategory.
		/// </summary>
		[DataMemberAttribute]
        [DALSubInfo(typeof(AdmChecklistItemCategory))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        private List<AdmChecklistItemCategory> AdmChecklistItemCategories { get; set; }

        /// <summary>
        /// The underlying AdmChecklistBase
        /// </summary>
        [DataMemberAttribute]
        [DALSubInfo(typeof(AdmChecklistBase))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        private List<AdmChecklistBase> AdmChecklists { get; set; }

        #region Child class, used only in this class, not tied to DB; used by codegen

        /// <summary>
        /// The AdmChecklistBase class represents the items in the Checklist collection; only used by this class.
        /// </summary>
        public class AdmChecklistBase
        {
            /// <summary>
            /// The checklist id for an AdmChecklistItemCategoryIndex.
            /// </summary>
            [DataMemberAttribute]
            [DALColumn("checklist_id")]
            [DALColumn("pk")]
            public int ChecklistId { get; set; }

            /// <summary>
            /// The checklist name for an AdmChecklistItemCategoryIndex.
            /// </summary>
            [DataMemberAttribute]
            [DALColumn("short_description")]
            public string Name { get; set; }

            /// <summary>
            /// Whether or not this checklist is a sample checklist provided in the system.
            /// </summary>
            [JsonIgnore]
            [DALColumn("is_sample")]
            public bool IsSample { get; set; }

            /// <summary>
            /// The underlying AdmChecklistItem collection
            /// </summary>
            [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
            [DataMemberAttribute]
            [DALSubInfo(typeof(AdmChecklistItemBase))]
            public List<AdmChecklistItemBase> ChecklistCategoryIndex { get; set; }
        }

        /// <summary>
        /// The AdmChecklistBase class represents the AdmChecklistItems in the Checklist collection; only used by this class.
        /// </summary>
        public class AdmChecklistItemBase
        {
            /// <summary>
            /// The checklist item id.
            /// </summary>
            [DataMemberAttribute]
            [DALColumn("checklist_item_id")]
            public int? ChecklistItemId { get; set; }

            /// <summary>
            /// The checklist item description.
            /// </summary>
            [DataMemberAttribute]
            [DALColumn("short_description")]
            public string ChecklistItemDesc { get; set; }

            /// <summary>
            /// The checklist id.
            /// </summary>
            [DataMemberAttribute]
            [JsonIgnore]
            [DALColumn("checklist_id")]
            public int ChecklistId { get; set; }

            /// <summary>
            /// The checklist item category ids (string of integers, comma delimited).
            /// </summary>
            [DALColumn("checklist_item_categories")]
            [JsonIgnore]
            public string ChecklistItemCategoryList
            {
                set
                {
                    ChecklistItemCategories = new List<AdmChecklistItemCategoryBase>();
                    if (!String.IsNullOrEmpty(value))
                    {
                        var iicategories = value.Split(',').Select(int.Parse).ToArray();

                        Array.ForEach(iicategories.ToArray(), delegate(Int32 iicategory)
                        {
                            ChecklistItemCategories.Add(new AdmChecklistItemCategoryBase()
                            {
                                ChecklistItemCategoryId = iicategory
                            });
                        });
                    }
                }
            }

            /// <summary>
            /// The underlying ChecklistItemCategory collection
            /// </summary>
            [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
            [DataMemberAttribute]
            [DALSubInfo(typeof(AdmChecklistItemCategoryBase))]
            public List<AdmChecklistItemCategoryBase> ChecklistItemCategories { get; set; }
        }

        /// <summary>
        /// The AdmChecklistItemCategoryBase class represents the AdmChecklistItemCategories in the Checklist collection; only used by this class.
        /// </summary>
        public class AdmChecklistItemCategoryBase
        {
            /// <summary>
            /// The checklist item category id.
            /// </summary>
            [DataMemberAttribute]
            [DALColumn("checklist_item_category_id")]
            public int? ChecklistItemCategoryId { get; set; }

            /// <summary>
            /// The client id for the checklist item category.
            /// </summary>
            [DataMemberAttribute]
            public string Cid { get; set; }

            /// <summary>
            /// Indicates if the AdmChecklistItemCategory is "deleted".
            /// </summary>
            public bool DeleteInd { get; set; }
        }

        #endregion //end class

        #region public methods

        /// <summary>
        /// Gets list of existing checklists.
        /// </summary>
        /// <param name="schoolId">The id of the school in which to find the checklists.</param>
        /// <param name="loggedInUserId">The id of the logged in user.</param>
        /// <returns>A list of checklists.</returns>
        public static List<AdmChecklistItemCategoryIndex.AdmChecklistBase> ChecklistListGet(int schoolId, int loggedInUserId)
        {
            cList<AdmChecklistItemCategoryIndex.AdmChecklistBase> checklists = cCBO.FillList<AdmChecklistItemCategoryIndex.AdmChecklistBase>(
                DbProviderFactory.GetDbProvider(schoolId)
                   .AdmChecklistListGet(null, null, null)); //passing null, will return all for school

            checklists.RemoveAll(checklist => checklist.IsSample); //don't include sample checklsits

            return checklists;
        }

        /// <summary>
        /// Gets checklist index data.
        /// </summary>
        /// <param name="schoolId">The id of the school in which to find the checklist indexes.</param>
        /// <param name="loggedInUserId">The id of the logged in user.</param>
        /// <param name="checklistId">The id of the checklist to find, if null, find all for school.</param>
        /// <returns>A List of AdmChecklistItemBase objects.</returns>
        public static List<AdmChecklistItemCategoryIndex.AdmChecklistItemBase> ChecklistItemCategoryIndexGet(int schoolId, int loggedInUserId, int? checklistId)
        {
            return cCBO.FillList<AdmChecklistItemCategoryIndex.AdmChecklistItemBase>(
                   DbProviderFactory.GetDbProvider(schoolId)
                   .AdmChecklistItemCategoryIndexGet(checklistId));
  
        }

        /// <summary>
        /// Gets the AdmChecklistItemCategoryIndex object structure for the specified school, this object will have a list of AdmChecklistItemCategories, a list of Checklists, and each category will have a list of the checklist items.
        /// </summary>
        /// <param name="schoolId">The id of the school in which to find the categories/checklists.</param>
        /// <param name="loggedInUserId">The id of the logged in user.</param>
        /// <returns>An AdmChecklistItemCategoryIndex object.</returns>
        public static AdmChecklistItemCategoryIndex ChecklistCategoryIndexGet(int schoolId, int loggedInUserId)
        {
            AdmChecklistItemCategoryIndex checklistCategoryIndex = new AdmChecklistItemCategoryIndex();

            //get the checklist item categories for this school
            checklistCategoryIndex.AdmChecklistItemCategories = AdmChecklistItemCategory.ListGet(schoolId, loggedInUserId);

            //get checklists for this school
            checklistCategoryIndex.AdmChecklists = ChecklistListGet(schoolId, loggedInUserId);

            //get the index for this school (all checklist items regardless of checklist); this is now connected to ChecklistId. There will be a lot of duplicate checklist items across different checklists
            List<AdmChecklistItemCategoryIndex.AdmChecklistItemBase> iAdmCategoryIndex = ChecklistItemCategoryIndexGet(schoolId, loggedInUserId, null);

            //put the items on the specific checklists
            foreach(AdmChecklistBase checklist in checklistCategoryIndex.AdmChecklists)
            {
                checklist.ChecklistCategoryIndex = iAdmCategoryIndex.FindAll(item => item.ChecklistId == checklist.ChecklistId);
            }

            return checklistCategoryIndex;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Use this to update the AdmChecklistItemCategoryIndex object structure.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklistItemCategoryIndex.UpdateObject", clEnum.cEnum.ActionType.DB_CHANGE);
                  
            DbProviderFactory.GetDbProvider(school_id.Value).AdmChecklistItemCategoryIndexUpdate(
                BuildCategoryXml(),
                BuildIndexXml(),
                loggedInUserId);

            return 0;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Builds the xml string based on the list of AdmChecklistItemCategories.
        /// </summary>
        /// <returns>Xml string, ie: "<Data><Cat CatId="1" Description="Admissions Office" SortOrder="1" Deleted="0" /></Data>".</returns>
        private string BuildCategoryXml()
        {
            //define a string builder
            StringBuilder builder = new StringBuilder();
            //string builder must be wrapped in xml settings and xml writer
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter xmlWriter = XmlWriter.Create(builder, settings);            

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Data");
            foreach (AdmChecklistItemCategory checklistCategory in AdmChecklistItemCategories)
            {
                xmlWriter.WriteStartElement("Cat");
                if (checklistCategory.ChecklistItemCategoryId != null)
                    xmlWriter.WriteAttributeString("CatId", checklistCategory.ChecklistItemCategoryId.ToString());
                if (!String.IsNullOrEmpty(checklistCategory.Cid))
                    xmlWriter.WriteAttributeString("TempId", checklistCategory.Cid);

                xmlWriter.WriteAttributeString("Description", checklistCategory.Name);
                if (checklistCategory.SortOrder != null)
                    xmlWriter.WriteAttributeString("SortOrder", checklistCategory.SortOrder.ToString());
                xmlWriter.WriteAttributeString("Deleted", Convert.ToInt32(checklistCategory.DeleteInd).ToString(CultureInfo.InvariantCulture));
                
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            return builder.ToString();
        }

        /// <summary>
        /// Builds the xml string based on the list of AdmChecklistItemCategoryIndex.
        /// Note: this only includes "Not Deleted" items. If a category has been deleted by the user, that
        /// category will not be included in the xml.
        /// </summary>
        /// <returns>Xml string, ie: "<Data><Index CatId="1" ItemId="1" /><Index CatId="2" ItemId="1" /></Data>".</returns>
        private string BuildIndexXml()
        {
            //define a string builder
            StringBuilder builder = new StringBuilder();
            //string builder must be wrapped in xml settings and xml writer
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter xmlWriter = XmlWriter.Create(builder, settings);            

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Data");
            foreach (AdmChecklistBase checklist in AdmChecklists)
            {
                foreach (AdmChecklistItemBase checklistItem in checklist.ChecklistCategoryIndex)
                {
                    foreach (AdmChecklistItemCategoryBase checklistCategory in checklistItem.ChecklistItemCategories)
                    {
                        if (!checklistCategory.DeleteInd)
                        {
                            xmlWriter.WriteStartElement("Index");
                            if (checklistCategory.ChecklistItemCategoryId != null)
                                xmlWriter.WriteAttributeString("CatId", checklistCategory.ChecklistItemCategoryId.ToString());
                            if (!String.IsNullOrEmpty(checklistCategory.Cid))
                                xmlWriter.WriteAttributeString("TempId", checklistCategory.Cid);

                            xmlWriter.WriteAttributeString("ItemId", checklistItem.ChecklistItemId.ToString());
                            xmlWriter.WriteEndElement();
                        }
                    }
                }
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();

            return builder.ToString();
        }
        #endregion
    }
}
