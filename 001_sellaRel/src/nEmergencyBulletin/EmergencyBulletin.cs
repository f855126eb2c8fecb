/*
 * Holds one emergency bulletin, its display options and the roles and sites it targets, and maps
 * it to and from the school's database provider. Provider rows bring role and site ids as
 * comma-separated text, and EmergencyBulletinGet splits that text into the Roles and Sites lists.
 * Saving goes the other way: the create and update paths turn those lists into XML strings just
 * before handing the object to the provider. Static methods cover the list, active-view and
 * deactivate queries.
 */
using System;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace sellaRel.nEmergencyBulletin
{
    [DataContract]
    public class EmergencyBulletin : BaseObj, IEmergencyBulletin
    {
        private int _broadcastId;
        private string _status;
        private string _title;
        private string _message;
        private string _url;
        private DateTime _beginDate;
        private DateTime _endDate;
        private bool _displayAsLightbox;
        private bool _displayAsBanner;

        /// <summary>
        /// Like the other backed properties, the setter calls MakeDirty before storing, even when
        /// the new value equals the old one. SiteList, RoleList, Sites and Roles are plain
        /// auto-properties and make no such call.
        /// </summary>
        [DataMember]
        [DALColumn("broadcast_id")]
        public int BroadcastId
        {
            get { return _broadcastId; }
            set { MakeDirty(); _broadcastId = value; }
        }

        [DataMember]
        [DALColumn("status")]
        public string Status
        {
            get { return _status; }
            set { MakeDirty(); _status = value; }
        }

        [DataMember]
        [DALColumn("title")]
        public string Title
        {
            get { return _title; }
            set { MakeDirty(); _title = value; }
        }

        [DataMember]
        [DALColumn("message")]
        public string Message
        {
            get { return _message; }
            set { MakeDirty(); _message = value; }
        }

        [DataMember]
        [DALColumn("url")]
        public string Url
        {
            get { return _url; }
            set { MakeDirty(); _url = value; }
        }

        [DataMember]
        [DALColumn("begin_date")]
        public DateTime BeginDateTime
        {
            get { return _beginDate; }
            set { MakeDirty(); _beginDate = value; }
        }

        [DataMember]
        [DALColumn("end_date")]
        public DateTime EndDateTime
        {
            get { return _endDate; }
            set { MakeDirty(); _endDate = value; }
        }


        [DataMember]
        [DALColumn("is_lightbox")]
        [DALColumn("display_as_lightbox")]
        public bool DisplayAsLightbox
        {
            get { return _displayAsLightbox; }
            set { MakeDirty(); _displayAsLightbox = value; }
        }

        [DataMember]
        [DALColumn("is_banner")]
        [DALColumn("display_as_banner")]
        public bool DisplayAsBanner
        {
            get { return _displayAsBanner; }
            set { MakeDirty(); _displayAsBanner = value; }
        }

        /// <summary>
        /// Comma-separated site ids as read from the provider, for example "4,9". Only
        /// EmergencyBulletinGet turns this into Sites, and nothing here writes it back.
        /// </summary>
        [DataMember]
        [DALColumn("sites")]
        public string SiteList { get; set; }

        [DataMember]
        [DALColumn("roles")]
        public string RoleList { get; set; }

        /// <summary>
        /// Source for GenerateSiteXml. The active-view loaders leave it null, and a null list
        /// yields an empty SitesListXml.
        /// </summary>
        [DataMember(Name="Sites")]
        public List<SitesListItem> Sites { get; set; }

        [DataMember(Name = "Roles")]
        public List<RoleListItem> Roles { get; set; }

        /// <summary>
        /// These are not data members, so they are not serialized. The Generate methods fill them
        /// on create and update, and they hold old values until then.
        /// </summary>
        public string SitesListXml { get; set; }
        public string RolesListXml { get; set; }

        /// <summary>
        /// Builds a sites root with one site element per entry. For example, SiteIds 4 and 9 give
        /// id "4" and id "9", since JsonConvert renders an int as its plain digits. When Sites is
        /// null, the result is an empty string rather than an empty sites element.
        /// </summary>
        public void GenerateSiteXml()
        {
            StringBuilder sb = new StringBuilder();

            if (Sites != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("sites");
                    foreach (var site in Sites)
                    {
                        writer.WriteStartElement("site");
                        writer.WriteAttributeString("id", JsonConvert.SerializeObject(site.SiteId));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            SitesListXml = sb.ToString();
        }

        /// <summary>
        /// Same shape as GenerateSiteXml, for Roles under a roles root. A null Roles gives an empty
        /// string, and an empty list gives an empty roles element.
        /// </summary>
        public void GenerateRoleXml()
        {
            StringBuilder sb = new StringBuilder();

            if (Roles != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("roles");
                    foreach (var role in Roles)
                    {
                        writer.WriteStartElement("role");
                        writer.WriteAttributeString("id", JsonConvert.SerializeObject(role.RoleId));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            RolesListXml = sb.ToString();
        }

        /// <summary>
        /// Loads every bulletin and gives each one non-null Roles and Sites lists parsed from its
        /// comma-separated text. The split keeps empty pieces, so "3,,5" makes int.Parse throw
        /// FormatException. "3, 5" still parses, because int.Parse allows surrounding spaces.
        /// </summary>
        public static List<EmergencyBulletin> EmergencyBulletinGet(int schoolId, int loggedInUserId)
        {
            System.Data.IDataReader rd = DbProviderFactory.GetDbProvider(schoolId).EmergencyBulletinGet();
            List<EmergencyBulletin> EmergencyBulletins = cCBO.FillList<EmergencyBulletin>(rd);
            foreach (EmergencyBulletin b in EmergencyBulletins)
            {
                b.Roles = new List<quateBex.nBusObjInterfaces.nEmergencyBulletin.RoleListItem>();
                b.Sites = new List<quateBex.nBusObjInterfaces.nEmergencyBulletin.SitesListItem>();

                if(!string.IsNullOrEmpty(b.RoleList))
                {
                    foreach (string i in b.RoleList.Split(','))
                    {
                        b.Roles.Add(new quateBex.nBusObjInterfaces.nEmergencyBulletin.RoleListItem() { RoleId = int.Parse(i) });
                    }
                }

                if (!string.IsNullOrEmpty(b.SiteList))
                {
                    foreach (string i in b.SiteList.Split(','))
                    {
                        b.Sites.Add(new quateBex.nBusObjInterfaces.nEmergencyBulletin.SitesListItem() { SiteId = int.Parse(i) });
                    }
                }
            }
            return EmergencyBulletins;
        }

        /// <summary>
        /// Sets BroadcastId to 0 and builds both XML strings before the save, because the provider
        /// is handed this object with those values. Returns 0 whatever the save did.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            BroadcastId = 0;
            GenerateSiteXml();
            GenerateRoleXml();

            DbProviderFactory.GetDbProvider(school_id.Value).EmergencyBulletinSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Sends the object as it stands, without rebuilding the XML strings. school_id must be
        /// set.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).EmergencyBulletinDelete(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Keeps the existing BroadcastId and rebuilds both XML strings from the current lists, so
        /// edits to Sites or Roles since the last build are included.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            GenerateSiteXml();
            GenerateRoleXml();
            DbProviderFactory.GetDbProvider(school_id.Value).EmergencyBulletinSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Lists bulletins for one user. The rows are not split into Roles or Sites, which stay
        /// null.
        /// </summary>
        public static List<EmergencyBulletin> EmergencyBulletinActiveView(int schoolId, int userId)
        {
            System.Data.IDataReader rd = DbProviderFactory.GetDbProvider(schoolId).EmergencyBulletinActiveView(userId); 
            return cCBO.FillList<EmergencyBulletin>(rd);
        }

        public static List<EmergencyBulletin> EmergencyBulletinActiveViewSite(int schoolId, int siteId)
        {
            System.Data.IDataReader rd = DbProviderFactory.GetDbProvider(schoolId).EmergencyBulletinActiveViewSite(siteId);
            return cCBO.FillList<EmergencyBulletin>(rd);
        }

        /// <summary>
        /// Deactivates by id alone, without loading the bulletin first.
        /// </summary>
        public static void EmergencyBulletinDeactivate(int schoolId, int broadcastId, int userId)
        {
            DbProviderFactory.GetDbProvider(schoolId).EmergencyBulletinDeactivate(broadcastId, userId);
        }
    }
}
