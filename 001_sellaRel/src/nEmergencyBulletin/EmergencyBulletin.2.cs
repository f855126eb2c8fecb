/*
 * Represents a broadcast alert shown to chosen sites and roles for a time window, and moves it
 * between the data layer and the app. EmergencyBulletinGet loads bulletins and expands their
 * comma-separated "sites" and "roles" columns into Sites and Roles lists. Before a save,
 * CreateObject and UpdateObject turn those lists back into XML strings on the instance, then pass
 * the whole object to EmergencyBulletinSave. The other static methods return the active bulletins
 * for a user or a site, or deactivate one by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Data;
using quateBex;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nEmergencyBulletin
{
    /// <summary>
    /// Setters of the column-backed properties call MakeDirty before storing the value, so any
    /// assignment, even to the same value, marks the object as changed for BaseObj.
    /// </summary>
    [DataContract]
    public class EmergencyBulletin : BaseObj, IEmergencyBulletin
    {
        #region Fields

        private int _broadcastId;
        private string _status;
        private string _title;
        private string _message;
        private string _url;
        private DateTime _beginDate;
        private DateTime _endDate;
        private bool _displayAsLightbox;
        private bool _displayAsBanner;

        #endregion Fields

        #region Properties


        [DataMember]
        [DALColumn("broadcast_id")]
        public int BroadcastId
        {
            get { return _broadcastId; }
            set
            {
                MakeDirty();
                _broadcastId = value;
            }
        }

        [DALColumn("status")]
        [DataMember]
        public string Status
        {
            get { return _status; }
            set
            {
                MakeDirty();
                _status = value;
            }
        }

        [DataMember]
        [DALColumn("title")]
        public string Title
        {
            get { return _title; }
            set
            {
                MakeDirty();
                _title = value;
            }
        }

        [DALColumn("message")]
        [DataMember]
        public string Message
        {
            get { return _message; }
            set
            {
                MakeDirty();
                _message = value;
            }
        }

        [DALColumn("url")]
        [DataMember]
        public string Url
        {
            get { return _url; }
            set
            {
                MakeDirty();
                _url = value;
            }
        }

        [DataMember]
        [DALColumn("begin_date")]
        public DateTime BeginDateTime
        {
            get { return _beginDate; }
            set
            {
                MakeDirty();
                _beginDate = value;
            }
        }

        [DALColumn("end_date")]
        [DataMember]
        public DateTime EndDateTime
        {
            get { return _endDate; }
            set
            {
                MakeDirty();
                _endDate = value;
            }
        }

        [DALColumn("is_lightbox")]
        [DALColumn("display_as_lightbox")]
        [DataMember]

        public bool DisplayAsLightbox
        {
            get { return _displayAsLightbox; }
            set
            {
                MakeDirty();
                _displayAsLightbox = value;
            }
        }

        [DataMember]
        [DALColumn("is_banner")]
        [DALColumn("display_as_banner")]
        public bool DisplayAsBanner
        {
            get { return _displayAsBanner; }
            set
            {
                MakeDirty();
                _displayAsBanner = value;
            }
        }

        /// <summary>
        /// Comma-separated site ids as loaded, for example "2,5". EmergencyBulletinGet expands them
        /// into Sites.
        /// </summary>
        [DataMember]
        [DALColumn("sites")]
        public string SiteList
        {
            get; set;
        }

        [DataMember]
        [DALColumn("roles")]
        public string RoleList
        {
            get; set;
        }

        /// <summary>
        /// The site list the save path reads. GenerateSiteXml builds SitesListXml from this list,
        /// not from SiteList.
        /// </summary>
        [DataMember(Name = "Sites")]
        public List<SitesListItem> Sites
        {
            get;
            set;
        }

        [DataMember(Name = "Roles")]
        public List<RoleListItem> Roles
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by GenerateSiteXml just before a save. It holds an empty string when Sites is
        /// null.
        /// </summary>
        public string SitesListXml
        {
            get; set;
        }

        public string RolesListXml
        {
            get; set;
        }


        #endregion Properties

        #region Methods

        /// <summary>
        /// For Sites holding ids 2 and 5 this sets SitesListXml to &lt;sites&gt;&lt;site
        /// id="2"/&gt;&lt;site id="5"/&gt;&lt;/sites&gt;. Json-serializing an int id gives its
        /// plain digits.
        /// </summary>
        public void GenerateSiteXml()
        {
            StringBuilder reportXml = new StringBuilder();

            // With no Sites list no XML is written, so the builder stays empty and SitesListXml
            // becomes "" rather than null.
            if (this.Sites != null)

            {
                XmlWriter writer = null;
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };

                writer = XmlWriter.Create(reportXml, settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("sites");
                foreach (SitesListItem s in Sites)
                {
                    writer.WriteStartElement("site");
                    writer.WriteAttributeString("id", Newtonsoft.Json.JsonConvert.SerializeObject(s.SiteId));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            SitesListXml = reportXml.ToString();
        }


        /// <summary>
        /// Mirrors GenerateSiteXml for Roles, producing &lt;roles&gt;&lt;role
        /// id="3"/&gt;&lt;/roles&gt; in RolesListXml, or "" when Roles is null.
        /// </summary>
        public void GenerateRoleXml()
        {
            StringBuilder reportXml = new StringBuilder();
            if (this.Roles != null)
            {
                XmlWriter writer = null;
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };

                writer = XmlWriter.Create(reportXml, settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("roles");
                foreach (RoleListItem r in Roles)
                {
                    writer.WriteStartElement("role");
                    writer.WriteAttributeString("id", Newtonsoft.Json.JsonConvert.SerializeObject(r.RoleId));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            // The assignment happens even when Roles is null, which clears any RolesListXml from
            // an earlier call.
            RolesListXml = reportXml.ToString();

        }
        public static List<EmergencyBulletin> EmergencyBulletinGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EmergencyBulletin.EmergencyBulletinGet", cEnum.ActionType.GetObject);
            IDataReader reader = ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(schoolId)).EmergencyBulletinGet();
            cList<EmergencyBulletin> alertList = cCBO.FillList<EmergencyBulletin>(reader);
            foreach (EmergencyBulletin bulletin in alertList)
            {
                // Both lists are replaced for every bulletin, so callers get empty, non-null lists
                // when a column is empty.
                bulletin.Roles = new List<RoleListItem>();
                bulletin.Sites = new List<SitesListItem>();
                if (!String.IsNullOrEmpty(bulletin.RoleList))
                {

                    // For RoleList "3,7" this adds RoleId 3 and RoleId 7. An empty entry such as
                    // the middle of "3,,7" makes int.Parse throw.
                    List<string> roles = bulletin.RoleList.Split(',').ToList();
                    foreach (string role in roles)
                    {
                        bulletin.Roles.Add(new RoleListItem() { RoleId = int.Parse(role) });
                    }
                }
                if (!String.IsNullOrEmpty(bulletin.SiteList))
                {
                    List<string> sites = bulletin.SiteList.Split(',').ToList();
                    foreach (string site in sites)
                    {
                        bulletin.Sites.Add(new SitesListItem() { SiteId = int.Parse(site) });
                    }
                }
            }
            return alertList;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // This is the only difference from UpdateObject: BroadcastId is set to 0, which also
            // marks the object dirty, before the same save call.
            BroadcastId = 0;
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "EmergencyBulletin.CreateObject", cEnum.ActionType.Save);

            // Both XML properties must be regenerated before the save, because the provider
            // receives this object rather than the lists.
            this.GenerateSiteXml();
            this.GenerateRoleXml();
            ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(this.school_id.Value)).EmergencyBulletinSave(loggedInUserId, this);
            // Returns 0 whatever the provider does.
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "EmergencyBulletin.DeleteObject", cEnum.ActionType.Save);
            ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(this.school_id.Value)).EmergencyBulletinDelete(loggedInUserId, this);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "EmergencyBulletin.UpdateObject", cEnum.ActionType.Save);
            this.GenerateSiteXml();
            this.GenerateRoleXml();
            ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(this.school_id.Value)).EmergencyBulletinSave(loggedInUserId, this);
            return 0;
        }


        public static List<EmergencyBulletin> EmergencyBulletinActiveView(int schoolId, int userId)
        {
            cLogger.LogBLAction(schoolId, userId, "EmergencyBulletin.EmergencyBulletinActiveView", cEnum.ActionType.GetObject);
            IDataReader reader = ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(schoolId))
                .EmergencyBulletinActiveView(userId);
            // Bulletins here are returned as filled, without the comma-list expansion that
            // EmergencyBulletinGet does.
            return cCBO.FillList<EmergencyBulletin>(reader);
        }

        /// <summary>
        /// Unlike EmergencyBulletinActiveView, this lookup is keyed by site and writes no log
        /// entry.
        /// </summary>
        public static List<EmergencyBulletin> EmergencyBulletinActiveViewSite(int schoolId, int siteId)
        {
            
            IDataReader reader = ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(schoolId))
                .EmergencyBulletinActiveViewSite(siteId);
            return cCBO.FillList<EmergencyBulletin>(reader);
        }

        /// <summary>
        /// Deactivates by id alone, with no object load and no log entry.
        /// </summary>
        public static void EmergencyBulletinDeactivate(int schoolId, int broadcastId, int userId)
        {
            ((IDbDataProviderForEmergencyBulletin)DbProviderFactory.GetDbProvider(schoolId))
                .EmergencyBulletinDeactivate(broadcastId, userId);
        }
        #endregion Methods
    }
}
