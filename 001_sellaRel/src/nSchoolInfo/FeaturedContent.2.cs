/*
 * Maps featured-content rows for one school to objects, fetches them in lists, and saves their
 * sort order, feature dates and deletions through the school's data provider. The two list methods
 * fill items from the first table of the returned DataSet and attach location descriptions from
 * the second table by matching primary keys. Saving works on a parent object whose
 * FeaturedContentItems has been filled by the caller: each child is written as one element of a
 * small XML string, which goes to the provider with the parent's ContentId. The instance methods
 * read school_id.Value, so they throw InvalidOperationException when no school id is set.
 */
#region Namespaces
#region System
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
#endregion
#region clEnum
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;
#endregion
#endregion

namespace sellaRel.nSchoolInfo
{
    public class FeaturedContent : BaseObj, IFeaturedContent
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _featureDateDisplay;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _featureExpireDateDisplay;

        #region public properties
        [DALColumn("content_id")]
        public int ContentId { get; set; }

        [DALColumn("pk")]
        public int ContentPK { get; set; }

        [DALColumn("content_icon")]
        public string ContentIcon { get; set; }

        [DALColumn("title")]
        public string Title { get; set; }

        [DALColumn("author")]
        public string Author { get; set; }

        [DALColumn("feature_date")]
        public DateTime FeatureDate { get; set; }

        [DALColumn("feature_expire_date")]
        public DateTime FeatureExpireDate { get; set; }

        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        [DALColumn("feature_sort")]
        public int FeatureSort { get; set; }

        [DALColumn("event_date_start")]
        public DateTime EventDateStart { get; set; }

        [DALColumn("event_date_finish")]
        public DateTime EventDateFinish { get; set; }

        [DALColumn("publish_date")]
        public DateTime PublishDate { get; set; }

        public List<string> Locations { get; set; }

        [DALColumn("file_count")]
        public int FileCount { get; set; }
        

        public List<FeaturedContent> FeaturedContentItems { get; set; }

        /// <summary>
        /// The getter builds the text from FeatureDate each time, using the current culture's short
        /// date pattern.
        /// </summary>
        public string FeatureDateDisplay
        {
            get
            {
                return FeatureDate.ToShortDateString();
            }
            set
            {
                _featureDateDisplay = value;
            }
        }

        public string FeatureExpireDateDisplay
        {
            get
            {
                return FeatureExpireDate.ToShortDateString();
            }
            set
            {
                _featureExpireDateDisplay = value;
            }
        }

        public string PKList { get; set; }

        /// <summary>
        /// A FeatureDate-style default of DateTime.MinValue is treated as "no event date" and shown
        /// as an empty string.
        /// </summary>
        public string EventDateDisplay
        {
            get
            {
                if (EventDateStart != DateTime.MinValue)
                {
                    return EventDateStart.ToShortDateString();
                }
                return string.Empty;
            }
        }
        public string EventEndDateDisplay
        {
            get
            {
                if (EventDateFinish != DateTime.MinValue)
                {
                    return EventDateFinish.ToShortDateString();
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Only the hour is tested, so a start at 00:45 yields an empty string, while one at 09:15
        /// yields the short time in the current culture.
        /// </summary>
        public string EventTimeDisplay
        {
            get
            {
                if (EventDateStart.Hour > 0)
                {
                    return EventDateStart.ToShortTimeString();
                }
                return string.Empty;
            }
        }
        public string EventEndTimeDisplay
        {
            get
            {
                if (EventDateFinish.Hour > 0)
                {
                    return EventDateFinish.ToShortTimeString();
                }
                return string.Empty;
            }
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Items come from table 0; table 1, if present, holds pk/description pairs that become
        /// each item's Locations. Example: items with ContentPK 5 and 7 and rows (5, Gym), (5,
        /// Library), (7, Office) give item 5 the list Gym, Library and item 7 the list Office. When
        /// table 1 is missing or empty, Locations stays null on every item, so callers must allow
        /// for null.
        /// </summary>
        public static List<FeaturedContent> FeaturedContentListGet(int schoolId, int loggedInUserId, int contentId, string search, Int32? rowsPerPage, Int32? pageNumber, int activeView)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "FeaturedContent.FeaturedContentListGet", cEnum.ActionType.BllFetch);

            List<FeaturedContent> fcList = new List<FeaturedContent>();
            System.Data.DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).FeaturedContentListGet(contentId, search, rowsPerPage, pageNumber, activeView);
            fcList = cCBO.FillList<FeaturedContent>(dataSet.Tables[0].CreateDataReader());

            if (dataSet.Tables.Count > 1)
            {
                if (dataSet.Tables[1].Rows.Count > 0)
                {
                    int itemPK;
                    string itemDesc;

                    // Each item is compared with every location row, so the work grows with items
                    // times rows. The casts require pk to hold an int and description a non-null
                    // string.
                    foreach (FeaturedContent fc in fcList)
                    {
                        fc.Locations = new List<string>();
                        foreach (System.Data.DataRow ds in dataSet.Tables[1].Rows)
                        {
                            itemPK = (int)ds["pk"];
                            itemDesc = (string)ds["description"];
                            if (fc.ContentPK == itemPK)
                            {
                                fc.Locations.Add(itemDesc);
                            }
                        }
                    }
                }
            }

            return fcList;
        }

        /// <summary>
        /// Same filling and location matching as FeaturedContentListGet; only the provider call
        /// differs, filtering by a day count or a start and end date instead of search text and
        /// paging.
        /// </summary>
        public static List<FeaturedContent> FeaturedContentSelectListGet(int schoolId, int loggedInUserId, int contentId, int? nbrDays, DateTime? startDate, DateTime? endDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "FeaturedContent.FeaturedContentSelectListGet", cEnum.ActionType.BllFetch);

            List<FeaturedContent> fcList = new List<FeaturedContent>();
            System.Data.DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).FeaturedContentSelectListGet(contentId, nbrDays, startDate, endDate);
            fcList = cCBO.FillList<FeaturedContent>(dataSet.Tables[0].CreateDataReader());

            if (dataSet.Tables.Count > 1)
            {
                if (dataSet.Tables[1].Rows.Count > 0)
                {
                    int itemPK;
                    string itemDesc;

                    foreach (FeaturedContent fc in fcList)
                    {
                        fc.Locations = new List<string>();
                        foreach (System.Data.DataRow ds in dataSet.Tables[1].Rows)
                        {
                            itemPK = (int)ds["pk"];
                            itemDesc = (string)ds["description"];
                            if (fc.ContentPK == itemPK)
                            {
                                fc.Locations.Add(itemDesc);
                            }
                        }
                    }
                }
            }

            return fcList;
        }

        /// <summary>
        /// Requires school_id and FeaturedContentItems to be set; each child's ContentPK and
        /// FeatureSort are sent, not this object's own sort value.
        /// </summary>
        public void SaveSortOrder(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SaveFeaturedContentSortOrder", cEnum.ActionType.BllSave);

            string xmlString = GetFeaturedContentSortOrderXML(this);

            DbProviderFactory.GetDbProvider(school_id.Value).SaveFeaturedContentSortOrder(school_id.Value, ContentId, xmlString);
        }

        /// <summary>
        /// Produces text such as &lt;nR&gt;&lt;nD item_id="12" srt="1" /&gt;&lt;/nR&gt; with no XML
        /// declaration, one nD per child item in list order; a null FeaturedContentItems throws
        /// before anything is written.
        /// </summary>
        private string GetFeaturedContentSortOrderXML(FeaturedContent data)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xmlWriter = null;
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            xmlWriter = XmlWriter.Create(sb, xmlWriterSettings);
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("nR");

            foreach (FeaturedContent fc in data.FeaturedContentItems)
            {
                xmlWriter.WriteStartElement("nD");
                xmlWriter.WriteAttributeString("item_id", fc.ContentPK.ToString());
                xmlWriter.WriteAttributeString("srt", fc.FeatureSort.ToString());
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Closing flushes the writer's buffer into the StringBuilder, so it has to happen
            // before sb.ToString() or the text can come back incomplete.
            xmlWriter.Close();
            return sb.ToString();
        }
        #endregion

        #region Protected BaseObj Methods
        /// <summary>
        /// Saves the feature and expiry dates of every child in FeaturedContentItems under this
        /// object's ContentId; the return value is always 0 whatever the provider does.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FeaturedContent.UpdateObject", cEnum.ActionType.BllSave);

            string xmlString = BuildXML(this);

            DbProviderFactory.GetDbProvider(school_id.Value).FeaturedContentSaveSelected(loggedInUserId, ContentId, xmlString);
            return 0;
        }

        /// <summary>
        /// Deletion is keyed by both ContentId and ContentPK of this object, and the method always
        /// returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FeaturedContent.DeleteObject", cEnum.ActionType.BllSave);

            DbProviderFactory.GetDbProvider(school_id.Value).FeaturedContentDelete(loggedInUserId, ContentId, ContentPK);
            return 0;
        }
        #endregion

        /// <summary>
        /// Dates are written with the invariant culture's "d" pattern, which is MM/dd/yyyy, so the
        /// XML text does not change with the server's culture; the ContentPK text uses the default
        /// integer formatting.
        /// </summary>
        private string BuildXML(FeaturedContent data)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;

            StringBuilder sb = new StringBuilder("");
            XmlWriter xmlWriter = null;
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            xmlWriter = XmlWriter.Create(sb, xmlWriterSettings);
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("nR");

            foreach (FeaturedContent fc in data.FeaturedContentItems)
            {
                xmlWriter.WriteStartElement("nD");
                xmlWriter.WriteAttributeString("pk", fc.ContentPK.ToString());
                xmlWriter.WriteAttributeString("fd", fc.FeatureDate.ToString("d", ci));
                xmlWriter.WriteAttributeString("fxd", fc.FeatureExpireDate.ToString("d", ci));
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            return sb.ToString();
        }
    }
}
