/*
 * Loads, searches and saves the settings of a school's websites, one SiteSettings object per site.
 * Reads go through a per-school database provider. It returns a DataSet whose first table holds
 * site rows and whose later tables hold URLs, meta tags, menu items and other site URLs, and cCBO
 * turns these into typed lists attached to each site. FindBySiteId and FindByUrl then search a
 * list that is already loaded, in memory. Saving sends the object's own fields together with its
 * meta tags and mobile menu order serialized as XML strings, and turns a URL conflict reported by
 * the database into a business exception. LoadOption is a separate data contract for option rows
 * fetched for blocks and pages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nPageEngine;
using clEnum;
using System.Text;

namespace sellaRel.nPageEngine
{
	/// <summary>
	/// Every property with a backing field calls MakeDirty before storing the new value. The
	/// auto-properties (Default through SiteFontSchoolXml, StatusName, StagingUrlAvailable) do not.
	/// DALColumn gives the result column each property maps to.
	/// </summary>
	[DataContract]
	public class SiteSettings : BaseObj, ISiteSettings
	{
		private string _shortDescription;
		private bool _viewAccess;
		private bool _showEmergencyBulletin;
		private string _titlePrepend;
		private string _titleAppend;
		private string _faviconFilename;
		private string _homeIconFilename;
		private string _googleAnalytices;
		private List<SiteUrl> _urlList;
		private List<SiteMeta> _metaList;
		private string _uploadedIcon;
		private string _uploadedHomeIcon;
		private int _deleteInd = 0;
		private bool _showMobileMenuPhone;
		private bool _showMobileMenuTablet;
		private bool _enableOmniture;
		private string _omnitureAccount;
		private List<SiteMenu> _menuList;
		private int? _statusId;
		private string _siteURl;
		private string _stagingUrl;

		/// <summary>
		/// SiteId has no field of its own: it reads and writes the inherited _internal_id, so it
		/// shares the identity field declared in BaseObj.
		/// </summary>
		[DataMember]
		[DALColumn("site_id")]
		public int? SiteId
		{
			get { return _internal_id; }
			set
			{
				MakeDirty();
				_internal_id = value;
			}
		}

		[DALColumn("short_description")]
		[DataMember]
		public string ShortDescription
		{
			get { return _shortDescription; }
			set
			{
				MakeDirty();
				_shortDescription = value;
			}
		}

		[DataMember]
		[DALColumn("view_access")]
		public bool ViewAccess
		{
			get { return _viewAccess; }
			set
			{
				MakeDirty();
				_viewAccess = value;
			}
		}

		[DataMember]
		[DALColumn("show_emergency_bulletin")]
		public bool ShowEmergencyBulletin
		{
			get { return _showEmergencyBulletin; }
			set
			{
				MakeDirty();
				_showEmergencyBulletin = value;
			}
		}

		[DALColumn("title_prepend")]
		[DataMember]
		public string TitlePrepend
		{
			get { return _titlePrepend; }
			set
			{
				MakeDirty();
				_titlePrepend = value;
			}
		}

		[DALColumn("title_append")]
		[DataMember]
		public string TitleAppend
		{
			get { return _titleAppend; }
			set
			{
				MakeDirty();
				_titleAppend = value;
			}
		}

		[DALColumn("favicon_filename")]
		[DataMember]
		public string FaviconFilename
		{
			get { return _faviconFilename; }
			set
			{
				MakeDirty();
				_faviconFilename = value;
			}
		}

		[DALColumn("homeicon")]
		[DataMember]
		public string HomeIcon
		{
			get { return _homeIconFilename; }
			set
			{
				MakeDirty();
				_homeIconFilename = value;
			}
		}

		[DALColumn("google_analytics")]
		[DataMember]
		public string GoogleAnalytics
		{
			get { return _googleAnalytices; }
			set
			{
				MakeDirty();
				_googleAnalytices = value;
			}
		}

		/// <summary>
		/// UrlList, MetaList and MenuList have no DALColumn because they do not come from the site
		/// row. The load methods below fill them from separate result tables.
		/// </summary>
		[DataMember]
		public List<SiteUrl> UrlList
		{
			get { return _urlList; }
			set
			{
				MakeDirty();
				_urlList = value;
			}
		}

		[DataMember]
		public List<SiteMeta> MetaList
		{
			get { return _metaList; }
			set
			{
				MakeDirty();
				_metaList = value;
			}
		}

		/// <summary>
		/// UploadedIcon and UploadedHomeIcon carry no DataMember, so the data contract serializer
		/// leaves them out when the object is sent over the wire.
		/// </summary>
		public String UploadedIcon
		{
			get { return _uploadedIcon; }
			set
			{
				MakeDirty();
				_uploadedIcon = value;
			}
		}

		public String UploadedHomeIcon
		{
			get { return _uploadedHomeIcon; }
			set
			{
				MakeDirty();
				_uploadedHomeIcon = value;
			}
		}

		[DataMember]
		public int DeleteInd
		{
			get { return _deleteInd; }
			set
			{
				MakeDirty();
				_deleteInd = value;
			}
		}

		[DataMember]
		[DALColumn("mobile_menu_show_phone")]
		public bool ShowMobileMenuPhone
		{
			get { return _showMobileMenuPhone; }
			set
			{
				MakeDirty();
				_showMobileMenuPhone = value;
			}
		}

		[DALColumn("mobile_menu_show_tablet")]
		[DataMember]
		public bool ShowMobileMenuTablet
		{
			get { return _showMobileMenuTablet; }
			set
			{
				MakeDirty();
				_showMobileMenuTablet = value;
			}
		}

		[DataMember]
		[DALColumn("enable_omniture")]
		public bool EnableOmniture
		{
			get { return _enableOmniture; }
			set
			{
				MakeDirty();
				_enableOmniture = value;
			}
		}

		[DataMember]
		[DALColumn("omniture_account")]
		public string OmnitureAccount
		{
			get { return _omnitureAccount; }
			set
			{
				MakeDirty();
				_omnitureAccount = value;
			}
		}

		[DataMember]
		public List<SiteMenu> MenuList
		{
			get { return _menuList; }
			set
			{
				MakeDirty();
				_menuList = value;
			}
		}

		[DataMember]
		[DALColumn("default_ind")]
		public bool Default { get; set; }

		[DataMember]
		[DALColumn("ssl_cert_ind")]
		public bool HasSslCert { get; set; }

		[DALColumn("site_xml")]
		[DataMember]
		public string SiteXml { get; set; }
		[DALColumn("site_layout_xml")]
		[DataMember]
		public string SiteLayoutXml { get; set; }
		[DALColumn("site_layout_block_xml")]
		[DataMember]
		public string SiteLayoutBlockXml { get; set; }
		[DALColumn("site_style_xml")]
		[DataMember]
		public string SiteStyleXml { get; set; }
		[DALColumn("site_style_element_xml")]
		[DataMember]
		public string SiteStyleElementXml { get; set; }
		[DALColumn("site_style_content_xml")]
		[DataMember]
		public string SiteStyleContentXml { get; set; }
		[DALColumn("site_font_google_xml")]
		[DataMember]
		public string SiteFontGoogleXml { get; set; }
		[DALColumn("site_font_google_link_xml")]
		[DataMember]
		public string SiteFontGoogleLinkXml { get; set; }
		[DALColumn("site_font_school_xml")]
		[DataMember]
		public string SiteFontSchoolXml { get; set; }

		[DataMember]
		[DALColumn("status_id")]
		public int? StatusId
		{
			get { return _statusId; }
			set
			{
				MakeDirty();
				_statusId = value;
			}
		}

		[DataMember]
		[DALColumn("status_name")]
		public string StatusName { get; set; }

		[DataMember]
		[DALColumn("site_url")]
		public string SiteUrl 
		{
			get { return _siteURl; }
			set {
				MakeDirty();
				_siteURl = value;
			}
		}

		[DataMember]
		[DALColumn("staging_url")]
		public string StagingUrl 
		{
			get { return _stagingUrl; }
			set
			{
				MakeDirty();
				_stagingUrl = value;
			}
		}

		[DataMember]
		[DALColumn("staging_url_available")]
		public bool StagingUrlAvailable { get; set; }

		/// <summary>
		/// Derived from StatusId through a nullable enum cast. Only Private and Beta get a
		/// sentence; a null StatusId or any other status gives null.
		/// </summary>
		[DataMember]
		public string StatusDescription
		{
			get
			{
				string output = null;
				switch ((cEnum.SiteStatus?)StatusId)
				{
					case cEnum.SiteStatus.Private:
						output = "only accessible when logged into onMessage";
						break;
					case cEnum.SiteStatus.Beta:
						output = "accessible through URL but invisible to search engines and crawlers";
						break;
				}

				return output;
			}
		}

		[DataMember]
		public List<OtherSiteUrl> OtherSiteUrls { get; set; }

		/// <summary>
		/// Reads five tables in a fixed order: the site row, URLs, meta tags, menu items, then
		/// other site URLs. Every list is non-null afterwards because an empty table produces a new
		/// empty list, so callers can enumerate without null checks.
		/// </summary>
		public static SiteSettings GetSiteSettings(int schoolId, int siteId, int loggedInUserId)
		{
			DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).SiteSettingsGet(siteId);
			SiteSettings output = new SiteSettings();
			output = cCBO.FillType<SiteSettings>(dataSet.Tables[0].CreateDataReader());
			if (dataSet.Tables[1].Rows.Count > 0)
				output.UrlList = cCBO.FillList<SiteUrl>(dataSet.Tables[1].CreateDataReader());
			else
				output.UrlList = new List<SiteUrl>();
			if (dataSet.Tables[2].Rows.Count > 0)
				output.MetaList = cCBO.FillList<SiteMeta>(dataSet.Tables[2].CreateDataReader());
			else
				output.MetaList = new List<SiteMeta>();
			if (dataSet.Tables[3].Rows.Count > 0)
				output.MenuList = cCBO.FillList<SiteMenu>(dataSet.Tables[3].CreateDataReader());
			else
				output.MenuList = new List<SiteMenu>();
			if (dataSet.Tables[4].Rows.Count > 0)
				output.OtherSiteUrls = cCBO.FillList<OtherSiteUrl>(dataSet.Tables[4].CreateDataReader());
			else
				output.OtherSiteUrls = new List<OtherSiteUrl>();

			return output;
		}

		/// <summary>
		/// Fills all sites from table zero, then splits each child table among the sites by
		/// matching SiteId. When a child table has rows, every site gets a list, which is empty if
		/// no rows belong to it. For example, URL rows for sites 3, 3 and 7 give site 3 two URLs,
		/// site 7 one and site 9 an empty list. When a child table is empty, the sites' lists are
		/// left as cCBO produced them. Other site URLs are not loaded here.
		/// </summary>
		public static List<SiteSettings> GetSiteSettingsList(int schoolId, int loggedInUserId)
		{
			DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).SiteSettingsListGet();
			List<SiteSettings> output = new List<SiteSettings>();

			// Fill the site list
			output = cCBO.FillList<SiteSettings>(dataSet.Tables[0].CreateDataReader());

			// Fill the url list
			if (output != null && dataSet.Tables[1].Rows.Count > 0)
			{
				List<SiteUrl> urlList = cCBO.FillList<SiteUrl>(dataSet.Tables[1].CreateDataReader());
				if (urlList != null)
				{
					foreach (SiteSettings site in output)
						site.UrlList = urlList.Where(siteUrl => siteUrl.SiteId == site.SiteId).ToList();
				}
			}

			// Fill the meta tag list
			if (output != null && dataSet.Tables[2].Rows.Count > 0)
			{
				List<SiteMeta> metaList = cCBO.FillList<SiteMeta>(dataSet.Tables[2].CreateDataReader());
				if (metaList != null)
				{
					foreach (SiteSettings site in output)
						site.MetaList = metaList.Where(siteMeta => siteMeta.SiteId == site.SiteId).ToList();
				}
			}

			// Fill the menu list
			if (output != null && dataSet.Tables[3].Rows.Count > 0)
			{
				List<SiteMenu> menuList = cCBO.FillList<SiteMenu>(dataSet.Tables[3].CreateDataReader());
				if (menuList != null)
				{
					foreach (SiteSettings site in output)
						site.MenuList = menuList.Where(siteMenu => siteMenu.SiteId == site.SiteId).ToList();
				}
			}

			return output;
		}

		/// <summary>
		/// Returns null for a null list or when no site has the id.
		/// </summary>
		public static SiteSettings FindBySiteId(List<SiteSettings> sites, int siteId)
		{
			if (sites == null) return null;

			return sites.FirstOrDefault(site => site.SiteId == siteId);
		}

		/// <summary>
		/// Compares the given URL against every stored URL of every site that has a URL list. The
		/// comparison is case-insensitive, and the first matching site in list order wins.
		/// </summary>
		public static SiteSettings FindByUrl(List<SiteSettings> sites, string url)
		{
			if (sites == null) return null;

			// If the requested URL contains any of these environment markers (case-insensitive), a
			// site also matches when one of its stored URLs is a lower-case prefix of the
			// requested URL. So a request containing ".qa." plus a path matches a site that stores
			// just the host. Without a marker, only an exact match counts.
			bool isDev = url.IndexOf(".qa.", StringComparison.InvariantCultureIgnoreCase) > -1
						 || url.IndexOf(".dev.", StringComparison.InvariantCultureIgnoreCase) > -1
						 || url.IndexOf(".prog.", StringComparison.InvariantCultureIgnoreCase) > -1
						 || url.IndexOf(".test.", StringComparison.InvariantCultureIgnoreCase) > -1
						 || url.IndexOf(".testmaster.", StringComparison.InvariantCultureIgnoreCase) > -1;

			return sites
				.Where(site => site.UrlList != null)
				.SelectMany(site => site.UrlList, (site, siteUrl) => new{site, siteUrl})
				.Where(a => string.Equals(a.siteUrl.UrlDescription, url, StringComparison.InvariantCultureIgnoreCase)
				            || (isDev 
					            && url.ToLower().StartsWith(a.siteUrl.UrlDescription.ToLower())
					            ))
				.Select(a => a.site)
				.FirstOrDefault();
		}

		/// <summary>
		/// Returns the first URL flagged PrimaryInd. Returns null when there is no list or no URL
		/// is flagged.
		/// </summary>
		public string GetPrimaryUrl()
		{
			if (UrlList == null) return null;

			return UrlList.Where(siteUrl => siteUrl.PrimaryInd)
				.Select(siteUrl => siteUrl.UrlDescription)
				.FirstOrDefault();
		}

		/// <summary>
		/// Returns false for empty input, a missing list or a site without a primary URL. Otherwise
		/// it compares the two ignoring case.
		/// </summary>
		public bool IsPrimaryUrl(string url)
		{
			if (String.IsNullOrEmpty(url) || UrlList == null) return false;

			string primaryUrl = GetPrimaryUrl();
			if (String.IsNullOrEmpty(primaryUrl)) return false;

			return string.Equals(primaryUrl, url, StringComparison.InvariantCultureIgnoreCase);

		}

		/// <summary>
		/// schoolIdToImport both picks the provider and is passed as the argument, so the result is
		/// the list of sites of the school being imported from.
		/// </summary>
		public static List<SiteSettings> SiteImportGet(int schoolIdToImport, int loggedInUserId)
		{
			IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolIdToImport).SiteImportGet(schoolIdToImport);
			var output = cCBO.FillList<SiteSettings>(dataReader);

			return output;
		}

		/// <summary>
		/// Requires school_id on this instance. The provider of that school saves the settings
		/// passed in, not this object, and the provider's integer result is returned as is.
		/// </summary>
		public int SiteImportSave(int loggedInUserId, SiteSettings settings)
		{
			if (school_id == null) throw new cBLException("School Id is required.", ExceptionCode.ERR_SCHOOLS_SCHOOLIDOBJECTNOTFOUND);

			int output = DbProviderFactory.GetDbProvider(school_id.Value).SiteImportSave(loggedInUserId, settings);

			return output;
		}

		/// <summary>
		/// Creation and update share Save, so both make the same provider call.
		/// </summary>
		protected override int CreateObject(int loggedInUserId)
		{
			return Save(loggedInUserId);
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			return Save(loggedInUserId);
		}

		private int Save(int loggedInUserId)
		{
			// The school id is checked before any database work. Without it, no provider can be
			// chosen and a cBLException is raised.
			if (school_id == null) throw new cBLException("School Id is required.", ExceptionCode.ERR_SCHOOLS_SCHOOLIDOBJECTNOTFOUND);

			try
			{
				// Passes this object, a null argument and the two XML strings. The XML is built at
				// save time, so it reflects the current order of MetaList and MenuList.
				int output = DbProviderFactory.GetDbProvider(school_id.Value).SiteSettingsSave(loggedInUserId, this, null, GetMetaXml(), GetMenuXml());

				return output;
			}
			catch (Exception ex)
			{
				// A database error whose message contains "URL(s) in use:" becomes a cBLException
				// with the ERR_SITESETTINGS_URLINUSE key and a warning code. Any other exception
				// is rethrown with its original stack trace.
				if (ex.Message.IndexOf("URL(s) in use:", StringComparison.OrdinalIgnoreCase) > -1)
				{
					throw new cBLException("ERR_SITESETTINGS_URLINUSE", ExceptionCode.ERRSERVICE_WARNING);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Returns an empty string when MetaList is null or empty. Otherwise, two tags produce a
		/// meta_tags root with two tag elements carrying meta_name, content and sort_order "1" and
		/// "2". sort_order comes from the position in the list, starting at 1, so reordering
		/// MetaList reorders the tags.
		/// </summary>
		protected string GetMetaXml()
		{
			var metaXml = string.Empty;

			if (MetaList != null && MetaList.Count > 0)
			{
				var sb = new StringBuilder();
				// OmitXmlDeclaration keeps the string free of an XML declaration header.
				// CheckCharacters makes the writer throw on characters that are invalid in XML
				// rather than writing them.
				var settings = new XmlWriterSettings
				{
					CheckCharacters = true,
					CloseOutput = true,
					OmitXmlDeclaration = true
				};

				using (var writer = XmlWriter.Create(sb, settings))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("meta_tags");
					var sortOrder = 0;
					foreach (var meta in MetaList)
					{
						sortOrder++;
						writer.WriteStartElement("tag");
						writer.WriteAttributeString("meta_name", meta.MetaName);
						writer.WriteAttributeString("content", meta.MetaContent);
						writer.WriteAttributeString("sort_order", sortOrder.ToString(CultureInfo.InvariantCulture));
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					// Close flushes the writer, so the StringBuilder holds the whole document when
					// it is read just after the using block.
					writer.Close();
				}

				metaXml = sb.ToString();
			}

			return metaXml;
		}

		/// <summary>
		/// Builds an Items root with one Item per menu entry. Each Item has site_menu_id,
		/// mobile_sort from its 1-based position in the list, and mobile_visible as "1" or "0". For
		/// example, three entries with the second hidden give mobile_sort 1, 2, 3 and
		/// mobile_visible 1, 0, 1. Returns an empty string when MenuList is null or empty.
		/// </summary>
		protected string GetMenuXml()
		{
			var menuXml = string.Empty;

			if (MenuList != null && MenuList.Count > 0)
			{
				var sb = new StringBuilder();
				var settings = new XmlWriterSettings
				{
					CheckCharacters = true,
					CloseOutput = true,
					OmitXmlDeclaration = true
				};

				using (var writer = XmlWriter.Create(sb, settings))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("Items");
					var sortOrder = 0;
					foreach (var menuItem in MenuList)
					{
						sortOrder++;
						writer.WriteStartElement("Item");
						writer.WriteAttributeString("site_menu_id", menuItem.MenuId.ToString());
						writer.WriteAttributeString("mobile_sort", sortOrder.ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("mobile_visible", menuItem.MobileVisible ? "1" : "0");
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
				}

				menuXml = sb.ToString();
			}

			return menuXml;
		}

	    // Members that only SiteSettings.2.cs had (that copy stays out of the build).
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
	}

	/// <summary>
	/// Data contract for one option row, mapped from the content_id, option_name, id and
	/// description columns.
	/// </summary>
	[DataContract]
	[KnownType(typeof(LoadOption))]
	public class LoadOption
	{
		[DataMember]
		[DALColumn("content_id")]
		public int ContentId { get; set; }

		[DALColumn("option_name")]
		[DataMember]
		public string OptionName { get; set; }

		[DataMember]
		[DALColumn("id")]
		public int OptionId { get; set; }

		[DALColumn("description")]
		[DataMember]
		public string OptionDescription { get; set; }


		/// <summary>
		/// Leaves every member at its default value; the other constructor sets all four.
		/// </summary>
		public LoadOption()
		{
		}

		public LoadOption(int contentId, string optionName, int optionId, string optionDescription)
		{
			ContentId = contentId;
			OptionName = optionName;
			OptionId = optionId;
			OptionDescription = optionDescription;
		}

		/// <summary>
		/// Passes the user id and every optional filter to the provider unchanged, nulls included,
		/// and fills the result with cCBO.FillList.
		/// </summary>
		public static List<LoadOption> BlockLoadOptionsGet(int schoolId, int loggedInUserId, int? contentId, int? siteId, int? detailPageFunctionType, int? showallPageFunctionType, int? secondaryDetailPageFunctionType)
		{
			IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).BlockLoadOptionsGet(loggedInUserId, contentId, siteId, detailPageFunctionType, showallPageFunctionType, secondaryDetailPageFunctionType);
			cList<LoadOption> output = cCBO.FillList<LoadOption>(dataReader);
			return output;
		}

		/// <summary>
		/// Same pattern for page options, filtered by one required page function type.
		/// </summary>
		public static List<LoadOption> PageLoadOptionsGet(int schoolId, int loggedInUserId, int pageFunctionType)
		{
			IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).PageLoadOptionsGet(loggedInUserId, pageFunctionType);
			cList<LoadOption> output = cCBO.FillList<LoadOption>(dataReader);
			return output;
		}
	}
}
