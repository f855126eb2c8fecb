/*
 * Carries featured content rows between the school's data provider and callers, and turns edits
 * into XML for that provider. The two static list methods fetch a DataSet, map its first table
 * onto FeaturedContent objects and, when a second table is present, attach location descriptions
 * by matching each row's pk to ContentPK. SaveSortOrder and the overridden UpdateObject each
 * serialize the FeaturedContentItems list of the instance they run on into an nR/nD XML string and
 * send it with ContentId. DeleteObject sends ContentId and ContentPK. Every write picks its
 * provider from school_id, which must hold a value before these calls.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class FeaturedContent : BaseObj, quateBex.nBusObjInterfaces.nSchoolInfo.IFeaturedContent
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _featureDateDisplay;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _featureExpireDateDisplay;

        [DALColumn("content_id")]
        [DataMember]
        public int ContentId { get; set; }

        [DataMember]
        [DALColumn("pk")]
        public int ContentPK { get; set; }

        [DataMember]
        [DALColumn("content_icon")]
        public string ContentIcon { get; set; }

        [DataMember]
        [DALColumn("title")]
        public string Title { get; set; }

        [DALColumn("author")]
        [DataMember]
        public string Author { get; set; }

        [DALColumn("feature_date")]
        [DataMember]
        public DateTime FeatureDate { get; set; }

        [DALColumn("feature_expire_date")]
        [DataMember]
        public DateTime FeatureExpireDate { get; set; }

        [DALColumn("max_page_num")]
        [DataMember]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows { get; set; }

        [DALColumn("feature_sort")]
        [DataMember]
        public int FeatureSort { get; set; }

        [DALColumn("event_date_start")]
        [DataMember]
        public DateTime EventDateStart { get; set; }

        [DALColumn("event_date_finish")]
        [DataMember]
        public DateTime EventDateFinish { get; set; }

        [DALColumn("publish_date")]
        [DataMember]
        public DateTime PublishDate { get; set; }       
        
        [DataMember]
        public List<String> Locations { get; set; }

        [DALColumn("file_count")]
        [DataMember]
        public int FileCount { get; set; }

        /// <summary>
        /// Child items that a parent instance carries for batch saves. Both XML builders iterate
        /// this list, so it must be filled before SaveSortOrder or an update runs.
        /// </summary>
        [DataMember]
        public List<FeaturedContent> FeaturedContentItems { get; set; }


        [DataMember]
        public string PKList { get; set; }

        /// <summary>
        /// The getter always formats FeatureDate with the current thread culture's short date
        /// pattern, whatever text was last assigned.
        /// </summary>
        [DataMember]
        public string FeatureDateDisplay 
        {
            get { return FeatureDate.ToShortDateString(); }
            set { _featureDateDisplay = value; }
        }

        [DataMember]
        public string FeatureExpireDateDisplay 
        { 
            get { return FeatureExpireDate.ToShortDateString(); }
            set { _featureExpireDateDisplay = value; }
        }

        [DataMember]
        public string EventDateDisplay
        {
            get 
            { 
                // DateTime.MinValue, the default for an unassigned DateTime, shows as an empty
                // string instead of a year-one date.
                if (EventDateStart != DateTime.MinValue)
                    return EventDateStart.ToShortDateString(); 
                else
                    return string.Empty;
            }
        }

        [DataMember]
        public string EventEndDateDisplay
        {
            get
            {
                if (EventDateFinish != DateTime.MinValue)
                    return EventDateFinish.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        [DataMember]
        public string EventTimeDisplay
        {
            get 
            {
                // Only the hour is tested, so any start in the midnight hour reads as having no
                // time: 00:45 gives an empty string, while 09:30 gives the short time text.
                DateTime temp = EventDateStart;
                if (temp.Hour > 0)
                    return EventDateStart.ToShortTimeString();
                else
                    return string.Empty;
            }
        }

        [DataMember]
        public string EventEndTimeDisplay
        {
            get
            {
                // Follows the same rule as the start time: an end with Hour 0, such as 00:15 or a
                // date with no time part, yields an empty string.
                DateTime temp = EventDateFinish;
                if (temp.Hour > 0)
                    return EventDateFinish.ToShortTimeString();
                else
                    return string.Empty;
            }
        }


        /// <summary>
        /// Gets one page of content from the school's provider. The search, paging and activeView
        /// values go straight to the provider, and rowsPerPage and pageNumber may be null. Table 0
        /// becomes the objects, and table 1, when it is present, supplies pk/description pairs.
        /// </summary>
        public static List<FeaturedContent> FeaturedContentListGet(int schoolId, int loggedInUserId, int contentId, string search, int? rowsPerPage, int? pageNumber, int activeView)
        {
            List<FeaturedContent> contents = new List<FeaturedContent>();
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).FeaturedContentListGet(contentId, search, rowsPerPage, pageNumber, activeView);
            contents = cCBO.FillList<FeaturedContent>(ds.Tables[0].CreateDataReader());

            // Locations stays null on every item when the second table is missing or empty;
            // otherwise every item gets a list, which may be empty. Each item scans all location
            // rows, so the cost grows as items times rows, and a pk with several rows adds each
            // description in row order.
            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                int pk;
                string description;

                foreach (FeaturedContent content in contents)
                {
                    content.Locations = new List<string>();
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        // These casts need pk to be a non-null int and description a non-null
                        // string. A DBNull value throws InvalidCastException.
                        pk = (int)row["pk"];
                        description = (string)row["description"];
                        if (content.ContentPK == pk)
                        {
                            content.Locations.Add(description);
                        }
                    }
                }
            }

            return contents;
        }

        /// <summary>
        /// Uses the same mapping as FeaturedContentListGet, but passes contentId, nbrDays and the
        /// optional start and end dates to the provider.
        /// </summary>
        public static List<FeaturedContent> FeaturedContentSelectListGet(int schoolId, int loggedInUserId, int contentId, int? nbrDays, DateTime? startDate, DateTime? endDate)
        {
            List<FeaturedContent> contents = new List<FeaturedContent>();

            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).FeaturedContentSelectListGet(contentId, nbrDays, startDate, endDate);

            contents = cCBO.FillList<FeaturedContent>(ds.Tables[0].CreateDataReader());

            // Locations are attached as above, and stay null on every item when table 1 is absent
            // or empty.
            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                int pk;
                string description;

                foreach (FeaturedContent content in contents)
                {
                    content.Locations = new List<string>();
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        pk = (int)row["pk"];
                        description = (string)row["description"];
                        if (content.ContentPK == pk)
                        {
                            content.Locations.Add(description);
                        }
                    }
                }
            }

            return contents;

        }

        /// <summary>
        /// Sends the sort positions of FeaturedContentItems, not of this object itself, under
        /// ContentId.
        /// </summary>
        public void SaveSortOrder(int loggedInUserId)
        {
            string xml = GetFeaturedContentSortOrderXML(this);
            DbProviderFactory.GetDbProvider((int)this.school_id).SaveFeaturedContentSortOrder(this.ContentId, xml);
        }

        /// <summary>
        /// Produces a root nR element with one nD per item. For example, items with ContentPK 12
        /// and FeatureSort 1 and ContentPK 40 and FeatureSort 2 give two nD elements, with item_id
        /// 12 and srt 1, then item_id 40 and srt 2.
        /// </summary>
        private string GetFeaturedContentSortOrderXML(FeaturedContent data)
        {
            StringBuilder output = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // With OmitXmlDeclaration set, WriteStartDocument emits nothing, so the string starts
            // directly at the nR element.
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xml = XmlWriter.Create(output, settings))
            {
                xml.WriteStartDocument();
                xml.WriteStartElement("nR");
                foreach (FeaturedContent content in data.FeaturedContentItems)
                {
                    xml.WriteStartElement("nD");
                    xml.WriteAttributeString("item_id", content.ContentPK.ToString());
                    xml.WriteAttributeString("srt", content.FeatureSort.ToString());
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
                xml.WriteEndDocument();
                xml.Close();
            }

            return output.ToString();
        }

        /// <summary>
        /// Serializes each child's pk with its feature and expiry dates, and saves them all in one
        /// provider call. The return value is always 0, not a row count.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            string xml = BuildXML(this);
            DbProviderFactory.GetDbProvider((int)this.school_id).FeaturedContentSaveSelected(loggedInUserId, this.ContentId, xml);
            return 0;
        }

        /// <summary>
        /// Removes the single item identified by ContentId and ContentPK, and returns 0 whatever
        /// the provider did.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider((int)this.school_id).FeaturedContentDelete(loggedInUserId, this.ContentId, this.ContentPK);
            return 0;
        }

        /// <summary>
        /// Dates use the invariant short date pattern (two-digit month, two-digit day and
        /// four-digit year, separated by slashes), so the provider gets the same text whatever the
        /// server culture. The time part is dropped.
        /// </summary>
        private string BuildXML(FeaturedContent data)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            StringBuilder output = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xml = XmlWriter.Create(output, settings))
            {
                xml.WriteStartDocument();
                xml.WriteStartElement("nR");
                foreach (FeaturedContent content in data.FeaturedContentItems)
                {
                    xml.WriteStartElement("nD");
                    xml.WriteAttributeString("pk", content.ContentPK.ToString());
                    xml.WriteAttributeString("fd", content.FeatureDate.ToString("d", ci));
                    xml.WriteAttributeString("fxd", content.FeatureExpireDate.ToString("d", ci));
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
                xml.WriteEndDocument();
                xml.Close();
            }

            return output.ToString();
        }
    }

}
