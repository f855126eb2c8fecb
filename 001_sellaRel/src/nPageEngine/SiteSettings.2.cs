using quateBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace sellaRel.nPageEngine
{
	[DataContract]
	public class SiteSettings : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISiteSettings
	{
		private string _shortDescription;
		private bool _viewAccess;
		private bool _showEmergencyBulletin;
		private string _titlePrepend;
		private string _titleAppend;
		private string _faviconFilename;
		private string _googleAnalytices;
		private List<SiteUrl> _urlList;
		private List<SiteMeta> _metaList;
		private string _uploadedIcon;
		private int _deleteInd = 0;
		private bool _showMobileMenuPhone;
		private bool _showMobileMenuTablet;
		private bool _enableOmniture;
		private string _omnitureAccount;
		private List<SiteMenu> _menuList;
		private bool _default;
		private bool _hasSslCert;

		[DALColumn("site_id")]
		[DataMember()]
		public int? SiteId
		{
			get { return _internal_id; }
			set
			{
				this.MakeDirty();
				_internal_id = value;
			}
		}

		[DALColumn("short_description")]
		[DataMember()]
		public string ShortDescription
		{
			get { return _shortDescription; }
			set
			{
				this.MakeDirty();
				_shortDescription = value;
			}
		}

		[DataMember()]
		[DALColumn("view_access")]
		public bool ViewAccess
		{
			get { return _viewAccess; }
			set
			{
				this.MakeDirty();
				_viewAccess = value;
			}
		}

		[DALColumn("show_emergency_bulletin")]
		[DataMember()]
		public bool ShowEmergencyBulletin
		{
			get { return _showEmergencyBulletin; }
			set
			{
				this.MakeDirty();
				_showEmergencyBulletin = value;
			}
		}

		[DataMember()]
		[DALColumn("title_prepend")]
		public string TitlePrepend
		{
			get { return _titlePrepend; }
			set
			{
				this.MakeDirty();
				_titlePrepend = value;
			}
		}

		[DALColumn("title_append")]
		[DataMember()]
		public string TitleAppend
		{
			get { return _titleAppend; }
			set
			{
				this.MakeDirty();
				_titleAppend = value;
			}
		}

		[DataMember()]
		[DALColumn("favicon_filename")]
		public string FaviconFilename
		{
			get { return _faviconFilename; }
			set
			{
				this.MakeDirty();
				_faviconFilename = value;
			}
		}

		[DataMember()]
		[DALColumn("google_analytics")]
		public string GoogleAnalytics
		{
			get { return _googleAnalytices; }
			set
			{
				this.MakeDirty();
				_googleAnalytices = value;
			}
		}

		[DataMember()]
		public List<SiteUrl> UrlList
		{
			get { return _urlList; }
			set
			{
				this.MakeDirty();
				_urlList = value;
			}
		}

		[DataMember()]
		public List<SiteMeta> MetaList
		{
			get { return _metaList; }
			set
			{
				this.MakeDirty();
				_metaList = value;
			}
		}

		public string UploadedIcon
		{
			get { return _uploadedIcon; }
			set
			{
				this.MakeDirty();
				_uploadedIcon = value;
			}
		}

		[DataMember()]
		public int DeleteInd
		{
			get { return _deleteInd; }
			set
			{
				this.MakeDirty();
				_deleteInd = value;
			}
		}

		[DataMember()]
		[DALColumn("mobile_menu_show_phone")]
		public bool ShowMobileMenuPhone
		{
			get { return _showMobileMenuPhone; }
			set
			{
				this.MakeDirty();
				_showMobileMenuPhone = value;
			}
		}

		[DataMember()]
		[DALColumn("mobile_menu_show_tablet")]
		public bool ShowMobileMenuTablet
		{
			get { return _showMobileMenuTablet; }
			set
			{
				this.MakeDirty();
				_showMobileMenuTablet = value;
			}
		}

		[DataMember()]
		[DALColumn("enable_omniture")]
		public bool EnableOmniture
		{
			get { return _enableOmniture; }
			set
			{
				this.MakeDirty();
				_enableOmniture = value;
			}
		}

		[DataMember()]
		[DALColumn("omniture_account")]
		public string OmnitureAccount
		{
			get { return _omnitureAccount; }
			set
			{
				this.MakeDirty();
				_omnitureAccount = value;
			}
		}

		[DataMember()]
		public List<SiteMenu> MenuList
		{
			get { return _menuList; }
			set
			{
				this.MakeDirty();
				_menuList = value;
			}
		}

		[DALColumn("default_ind")]
		[DataMember()]
		public bool Default
		{
			get { return _default; }
			set { _default = value; }
		}

		[DALColumn("ssl_cert_ind")]
		[DataMember()]
		public bool HasSslCert
		{
			get { return _hasSslCert; }
			set { _hasSslCert = value; }
		}

		#region Public Static Methods

		/// <summary>
		/// Retrieves SiteSettings information from the database for the given siteId. This should always return one record for that siteId but may return none.
		/// </summary>
		/// <param name="schoolId">
		/// The schools Id to identify which database to connect to.
		/// </param>
		/// <param name="siteId">
		/// An int representing the Site Id. It is
		/// used to identify the site record to return.
		/// </param>
		/// <param name="loggedInUserId">
		/// An int representing the id of the logged in user.
		/// </param>
		public static SiteSettings GetSiteSettings(int schoolId, int siteId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "SiteSettings.GetSiteSettings", clEnum.cEnum.ActionType.Read);
			DataSet dataSet = ((quateBex.nDalInterfaces.IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteSettingsGet(siteId);

			SiteSettings site = new SiteSettings();
			site = cCBO.FillType<SiteSettings>(dataSet.Tables[0].CreateDataReader());

			// Get the url info
			if (dataSet.Tables[1].Rows.Count > 0)
			{
				site.UrlList = cCBO.FillList<SiteUrl>(dataSet.Tables[1].CreateDataReader());
			}
			else
			{
				site.UrlList = new List<SiteUrl>();
			}

			// Get the meta info
			if (dataSet.Tables[2].Rows.Count > 0)
			{
				site.MetaList = cCBO.FillList<SiteMeta>(dataSet.Tables[2].CreateDataReader());
			}
			else
			{
				site.MetaList = new List<SiteMeta>();
			}

			// Get the mobile menu info
			if (dataSet.Tables[3].Rows.Count > 0)
			{
				site.MenuList = cCBO.FillList<SiteMenu>(dataSet.Tables[3].CreateDataReader());
			}
			else
			{
				site.MenuList = new List<SiteMenu>();
			}

			return site;
		}

		/// <summary>
		/// Retrieves all SiteSettings from the database. This should always return one or more records but may return none.
		/// </summary>
		/// <param name="schoolId">
		/// The schools Id to identify which database to connect to.
		/// </param>
		/// <param name="loggedInUserId">
		/// An int representing the id of the logged in user.
		/// </param>
		public static List<SiteSettings> GetSiteSettingsList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "SiteSettings.GetSiteSettingsList", clEnum.cEnum.ActionType.Read);
			DataSet dataSet = ((quateBex.nDalInterfaces.IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteSettingsListGet();
			
			// First list of results is site info
			List<SiteSettings> sites = new List<SiteSettings>();
			sites = cCBO.FillList<SiteSettings>(dataSet.Tables[0].CreateDataReader());

			// Second list of results is the site url info
			if (sites != null && dataSet.Tables[1].Rows.Count > 0)
			{
				List<SiteUrl> siteUrls = cCBO.FillList<SiteUrl>(dataSet.Tables[1].CreateDataReader());
				if (siteUrls != null)
				{
					foreach (SiteSettings site in sites)
					{
						site.UrlList = siteUrls.Where(p => p.SiteId == site.SiteId).ToList();
					}
				}
			}
			
			// Third list of results is the site meta info
			if (sites != null && dataSet.Tables[2].Rows.Count > 0)
			{
				List<SiteMeta> siteMetas = cCBO.FillList<SiteMeta>(dataSet.Tables[2].CreateDataReader());
				if (siteMetas != null)
				{
					foreach (SiteSettings site in sites)
					{
						site.MetaList = siteMetas.Where(p => p.SiteId == site.SiteId).ToList();
					}
				}
			}

			// Fourth list of results is the mobile menu info
			if (sites != null && dataSet.Tables[3].Rows.Count > 0)
			{
				List<SiteMenu> listMenu = cCBO.FillList<SiteMenu>(dataSet.Tables[3].CreateDataReader());
				if (listMenu != null)
				{
					foreach (SiteSettings site in sites)
					{
						site.MenuList = listMenu.Where(p => p.SiteId == site.SiteId).ToList();
					}
				}
			}

			return sites;
		}

		/// <summary>
		/// Gets a SiteSettings object from a list by siteId.
		/// </summary>
		/// <param name="sites">
		/// A List of SiteSettings class representing the sites to search.
		/// </param>
		/// <param name="siteId">
		/// An int representing the Site Id. It is
		/// used to identify the site record to return.
		/// </param>
		public static SiteSettings FindBySiteId(List<SiteSettings> sites, int siteId)
		{
			// Guard clause
			if (sites == null) return null;

			// Return the first object that matches the siteId
			return sites.FirstOrDefault(site => site.SiteId == siteId);
		}

		/// <summary>
		/// Gets a SiteSettings object from a list by the url.
		/// </summary>
		/// <param name="sites">
		/// A List of SiteSettings class representing the sites to search.
		/// </param>
		/// <param name="url">
		/// The url of the site to find.
		/// </param>
		public static SiteSettings FindByUrl(List<SiteSettings> sites, string url)
		{
			// Guard clause
			if (sites == null) return null;

			// Set a flag if we're on a dev site
			bool isDev = (url.IndexOf(".qa.", StringComparison.InvariantCultureIgnoreCase) > -1 ||
						 url.IndexOf(".dev.", StringComparison.InvariantCultureIgnoreCase) > -1 ||
						 url.IndexOf(".prog.", StringComparison.InvariantCultureIgnoreCase) > -1 ||
						 url.IndexOf(".test.", StringComparison.InvariantCultureIgnoreCase) > -1 ||
						 url.IndexOf(".testmaster.", StringComparison.InvariantCultureIgnoreCase) > -1);

			// Loop through the sites, then loop through their urls to find a match
			// Return the first object that matches the url
			return sites.Where(site => site.UrlList != null)
						.SelectMany(site => site.UrlList, (site, siteUrl) => new { site, siteUrl })
						.Where(a => string.Equals(a.siteUrl.UrlDescription, url, StringComparison.InvariantCultureIgnoreCase) ||
									(isDev && url.ToLower().StartsWith(a.siteUrl.UrlDescription.ToLower())))
						.Select(a => a.site)
						.FirstOrDefault();
		}

		/// <summary>
		/// Gets the Primary URL for a SiteSettings object.
		/// </summary>
		public string GetPrimaryUrl()
		{
			// Guard clause
			if (UrlList == null) return null;

			// Return the first url that's flagged as primary
			return UrlList.Where(siteUrl => siteUrl.PrimaryInd)
						  .Select(siteUrl => siteUrl.UrlDescription)
						  .FirstOrDefault();
		}

		/// <summary>
		/// Checks to see if the passed in Url is the Primary URL for this SiteSettings object.
		/// </summary>
		public bool IsPrimaryUrl(string url)
		{
			// Guard clause
			if (string.IsNullOrEmpty(url) || UrlList == null) return false;

			string primaryUrl = GetPrimaryUrl();
			// Guard clause
			if (string.IsNullOrEmpty(primaryUrl)) return false;

			return string.Equals(primaryUrl, url, StringComparison.InvariantCultureIgnoreCase);
		}

		#endregion

		protected override int CreateObject(int loggedInUserId)
		{
			if (this.school_id == null) { throw new nBlExceptions.cBLException("School Id is required.", nBlExceptions.ExceptionCode.MissingRequiredField); }

			cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "SiteSettings.CreateObject", clEnum.cEnum.ActionType.Create);
			int newSiteId = ((quateBex.nDalInterfaces.IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(this.school_id.Value)).SiteSettingsSave(loggedInUserId, this, GetUrlXml(), GetMetaXml(), GetMenuXml());
			return newSiteId;
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			if (this.school_id == null) { throw new nBlExceptions.cBLException("School Id is required.", nBlExceptions.ExceptionCode.MissingRequiredField); }

			cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "SiteSettings.UpdateObject", clEnum.cEnum.ActionType.Update);
			int result = ((quateBex.nDalInterfaces.IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(this.school_id.Value)).SiteSettingsSave(loggedInUserId, this, GetUrlXml(), GetMetaXml(), GetMenuXml());
			return result;
		}

		protected string GetUrlXml()
		{
			string actionXML = string.Empty;

			if (this.UrlList != null && this.UrlList.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				XmlWriterSettings xws = new XmlWriterSettings();
				xws.CheckCharacters = true;
				xws.CloseOutput = true;
				xws.OmitXmlDeclaration = true;

				XmlWriter xw = XmlWriter.Create(sb, xws);
				xw.WriteStartDocument();
				xw.WriteStartElement("SiteURLs");
				int sortOrder = 0;
				foreach (SiteUrl sLoc in this.UrlList)
				{
					sortOrder++;
					xw.WriteStartElement("URL");
					xw.WriteAttributeString("url_description", sLoc.UrlDescription);
					xw.WriteAttributeString("sort_order", sortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteAttributeString("primary_ind", (sLoc.PrimaryInd ? "1" : "0"));
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
				xw.WriteEndDocument();
				xw.Close();

				actionXML = sb.ToString();
			}
			return actionXML;
		}

		protected string GetMetaXml()
		{
			string actionXML = string.Empty;

			if (this.MetaList != null && this.MetaList.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				XmlWriterSettings xws = new XmlWriterSettings();
				xws.CheckCharacters = true;
				xws.CloseOutput = true;
				xws.OmitXmlDeclaration = true;

				XmlWriter xw = XmlWriter.Create(sb, xws);
				xw.WriteStartDocument();
				xw.WriteStartElement("meta_tags");
				int sortOrder = 0;
				foreach (SiteMeta sLoc in this.MetaList)
				{
					sortOrder++;
					xw.WriteStartElement("tag");
					xw.WriteAttributeString("meta_name", sLoc.MetaName);
					xw.WriteAttributeString("content", sLoc.MetaContent);
					xw.WriteAttributeString("sort_order", sortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
				xw.WriteEndDocument();
				xw.Close();

				actionXML = sb.ToString();
			}
			return actionXML;
		}

		protected string GetMenuXml()
		{
			string actionXML = string.Empty;

			if (this.MenuList != null && this.MenuList.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				XmlWriterSettings xws = new XmlWriterSettings();
				xws.CheckCharacters = true;
				xws.CloseOutput = true;
				xws.OmitXmlDeclaration = true;

				XmlWriter xw = XmlWriter.Create(sb, xws);
				xw.WriteStartDocument();
				xw.WriteStartElement("Items");
				int sortOrder = 0;
				foreach (SiteMenu menuElement in this.MenuList)
				{
					sortOrder++;
					xw.WriteStartElement("Item");
					xw.WriteAttributeString("site_menu_id", menuElement.MenuId.ToString());
					xw.WriteAttributeString("mobile_sort", sortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteAttributeString("mobile_visible", (menuElement.MobileVisible ? "1" : "0"));
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
				xw.WriteEndDocument();
				xw.Close();

				actionXML = sb.ToString();
			}
			return actionXML;
		}
	}
}
