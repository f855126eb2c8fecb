/*
 * Models one web link and runs its persistence: static readers load links through the per-school
 * database provider, either through generic row mapping or by hand from a filtered DataView, and
 * stamp each item with the school id that the image URL properties need. Saving goes through
 * CreateObject or UpdateObject. These optionally resize the main and hover images in the temp
 * folder, then send link, photo XML and group XML to the provider. They then move or delete files
 * according to the photo tables the save returns. Deleting can also remove every stored image file
 * the provider reports.
 */
using System; 
using System.Collections.Generic; 
using System.Text; 
using quateBex; 
using System.Data; 
using quateBex.nDalInterfaces; 
using System.Xml; 
using System.Globalization; 
using System.Configuration; 
using clFileUtils.nLocal; 
using System.Xml.Serialization; 
using System.IO; 
using System.Web; 
using sellaRel.nMedia; 
using sellaRel.nSchoolInfo; 
using sellaRel.nBlExceptions; 
using quateBex.nBusObjInterfaces.nContent; 
using quateBex.nBusObjInterfaces.nCommon; 
using System.Data.SqlClient; 
using sellaRel.nCommon; 
using sellaRel.nTools;
using System.Runtime.Serialization;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace sellaRel.nContent 
{ 
	/// <summary>
	/// Serializable link record whose DALColumn attributes name the data columns each property
	/// corresponds to; LinkImage lists two names, link_image and large_filename.
	/// </summary>
	[DataContract]
	public class LinkItem : BaseObj, ILink
	{

		public LinkItem()
		{
		}

		[DataMember]
		public string Url { get; set; }

		[DataMember, DALColumn("short_description")]
		public string ShortDescription { get; set; }

		[DataMember, DALColumn("description")]
		public string Description { get; set; }

		[DataMember]
		public string UrlDisplay 
		{
			get {
				if (Url != null) {
					// The mailto: and /page tests lower-case the URL first, so "MAILTO:" and
					// "/Page" also pass through unchanged.
					if (Url.Contains("://") || Url.ToLower().StartsWith("mailto:") || Url.ToLower().StartsWith("/page"))
						return _UrlDisplay = Url;
					else
					return _UrlDisplay = "http://" + Url; }
				else
					return string.Empty;
			}
			set { _UrlDisplay = value; }
		}

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		private string _expire_date_display;
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		private string _publish_date_display;
		/// <summary>
		/// Backing list for Groups; BuildGroupsXML and BuildAddExistingXml iterate it, so it must
		/// be filled before a save or AddExisting.
		/// </summary>
		private List<ContentGroup> _groups;
		/// <summary>
		/// Backing list for SubCatInfo; each entry is a subcategory whose ItemData holds its links,
		/// read by GetSubCatSaveXmlInfo.
		/// </summary>
		private List<LinkItem> _subCatInfo;
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		private int _itemID;
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		private string _UrlDisplay;

		[DataMember, DALColumn("new_browser")]
		public bool NewBrowser { get; set; }

		[DataMember, DALColumn("links_image_id")]
		public int LinkImageId { get; set; }

		[DataMember, DALColumn("link_image"),DALColumn("large_filename")]
		public string LinkImage { get; set; }

		[DataMember, DALColumn("large_height")]
		public int LargeHeight { get; set; }

		[DataMember, DALColumn("large_width")]
		public int LargeWidth { get; set; }

		[DataMember]
		public int ProcessImageInd { get; set; }

		[DataMember, DALColumn("hover_filename")]
		public string HoverFileName { get; set; }

		[DataMember, DALColumn("hover_height")]
		public int HoverHeight { get; set; }

		[DataMember, DALColumn("hover_width")]
		public int HoverWidth { get; set; }

		[DataMember]
		public int ProcessHoverImageInd { get; set; }

		[DataMember, DALColumn("subcategory")]
		public string SubCategory { get; set; }

		[DataMember, DALColumn("subcategory_id")]
		public int SubCategoryID { get; set; }

		[DataMember, DALColumn("subcategory_sort")]
		public int SubCategorySort { get; set; }

		[DataMember]
		public bool HasMore { get; set; }

		[DataMember, DALColumn("id")]
		public int LinkID { get; set; }

		[DataMember]
		public int ItemID { 
			// Reads always return LinkID, whatever was assigned through the setter.
			get { return LinkID; }
			set { _itemID = value; } 		
		}

		[DataMember]
		public int ContextValue { get; set; }

		[DataMember]
		public int ContextLabelID { get; set; }

		[DataMember, DALColumn("sort_order")]
		public int SortOrder { get; set; }

		[DataMember]
		public int DeleteOption { get; set; }


		[DataMember, DALColumn("links_group_id")]
		public int GroupId { get; set; }

		[DataMember, DALColumn("groupname")]
		public string GroupName { get; set; }

		[DataMember, DALColumn("publish_date")]
		public DateTime? PublishDate { get; set; }

		[DataMember, DALColumn("expire_date")]
		public DateTime? ExpireDate { get; set; }

		[DataMember]
		public bool Expired { get; set; }

		[DataMember, DALColumn("library_resource_id")]
		public int LibraryResourceId { get; set; }

		[DataMember]
		public string PublishDateDisplay {
			get
			{
				// A null or DateTime.MinValue date shows as an empty string; otherwise the short
				// date of the current thread culture is used.
				if (PublishDate == null || PublishDate.Value == DateTime.MinValue)
					return "";
				else
				return _publish_date_display = PublishDate.Value.ToShortDateString();
			}
			set { _publish_date_display = value; }
		}

		[DataMember]
		public string ExpireDateDisplay {
			get 
			{
				// Same rule as PublishDateDisplay: null or DateTime.MinValue gives an empty
				// string.
				if (ExpireDate == null || ExpireDate.Value == DateTime.MinValue)
					return "";
				else
				return _expire_date_display = ExpireDate.Value.ToShortDateString();
			}
			set { _expire_date_display = value; }
		}

		[DataMember]
		public string SchoolUrl { get; set; }

		[DataMember]
		public string SampleLinkImageUrl { get; set; }

		[DataMember]
		public string LinkImageUrl
		{
			get
			{
				// A sample URL, when set, takes precedence over any stored image.
				if (!string.IsNullOrEmpty(SampleLinkImageUrl))
				{
					return SampleLinkImageUrl;
				}

				if (!string.IsNullOrEmpty(LinkImage))
				{
					// For school_id 12 and LinkImage "a.png" this gives
					// "/ftpimages/12/link/a.png", prefixed with SchoolUrl when that is set;
					// school_id must already be assigned for a correct path.
					var url = "/ftpimages/" + school_id.ToString() + "/link/" + LinkImage;
					if (string.IsNullOrEmpty(this.SchoolUrl))
						return url;
					return SchoolUrl + url;
				}

				return "";
			}
			// Assignments are discarded, so the value is always derived from LinkImage, SchoolUrl
			// and school_id.
			set
			{
			}
		}
		[DataMember]
		public string HoverImageUrl
		{
			get
			{
				if (!string.IsNullOrEmpty(HoverFileName))
				{
					// Same path scheme as LinkImageUrl, built from HoverFileName; the setter below
					// also discards assignments.
					var url = "/ftpimages/" + school_id.ToString() + "/link/" + HoverFileName;
					if (string.IsNullOrEmpty(this.SchoolUrl))
						return url;
					return SchoolUrl + url;
				}

				return "";
			}
			set
			{
			}
		}

		[DataMember]
		public List<ContentGroup> Groups
		{
			get { return _groups; }
			set { _groups = value; }
		}

		[DataMember]
		public List<LinkItem> SubCatInfo
		{
			get { return _subCatInfo; }
			set { _subCatInfo = value; }
		}

		[DataMember]
		public List<LinkItem> ItemData { get; set; }

		[DataMember, DALColumn("group_long_description")]
		public string GroupLongDescription { get; set; }
		
		[DataMember, DALColumn("link_to_site_id")]
		public int LinkToSiteId { get; set; }

		[DataMember, DALColumn("link_to_page_task_id")]
		public int LinkToPageTaskId { get; set; }

		[DataMember, DALColumn("link_item_type")]
		public int LinkItemType { get; set; }

		[DataMember]
		public int AssociationId { get; set; }

		public static List<sellaRel.nContent.LinkItem> LinkItemPageContentList(int schoolId, int loggedInUserId, List<string> categoryList, DateTime startDate, DateTime endDate)
		{
			// The category names are first converted to an XML string by StringUtility before the
			// provider call.
			IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).LinkItemPageContentList(loggedInUserId, StringUtility.ConvertCategoryListToFfpXml(categoryList), startDate, endDate);
			List<sellaRel.nContent.LinkItem> linkItemList = cCBO.FillList<sellaRel.nContent.LinkItem>(reader);

			// Each mapped item gets the school id so its image URL properties and any later save
			// can use it.
			foreach (sellaRel.nContent.LinkItem item in linkItemList)
			{
				item.school_id = schoolId;
			}
			return linkItemList;
		}

		public static List<LinkItem> LinkItemsViewPC(int schoolId, int userId, clEnum.cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int itemCount, bool bySubCategory)
		{
			// Uses 2 as the severLevel argument.
			return LinkItemsViewPC(schoolId,userId,association,pk,onlyShowPublic,itemCount,bySubCategory,2);
		}
		public static List<LinkItem> LinkItemsViewPC(int schoolId, int userId, clEnum.cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int itemCount, bool bySubCategory, int severLevel)
		{
			var items = cCBO.FillList<LinkItem>(DbProviderFactory.GetDbProvider(schoolId).LinkItemsViewPC(userId, association, pk, onlyShowPublic, itemCount, bySubCategory, severLevel));
			foreach (var li in items)
			{
				li.school_id = schoolId;
				// HasMore is set on every item when the provider returned more rows than
				// itemCount; with itemCount 5 and 6 rows, all six get true, and the list is not
				// trimmed.
				li.HasMore = items.Count > itemCount;
			}
			return items;
		}

		protected override int CreateObject(int loggedInUserId)
		{
			// All persistence needs school_id to pick the database provider, so a missing id fails
			// early with SchoolProfileRequired.
			if (school_id == null)
				throw new sellaRel.nBlExceptions.cBLException("CreateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.SchoolProfileRequired);
			else
			{
				// Links backed by a library resource never open in a new browser window, whatever
				// was set.
				if (this.LibraryResourceId > 0)
				{
					NewBrowser = false;
				}

				var photos = new List<PhotoItem>();
				var hoverPhotos = new List<PhotoItem>();
				var linkPhotoXml = "";
				// A non-null name, even an empty one, triggers image processing; with both null
				// the photo XML stays empty.
				if (this.LinkImage != null || this.HoverFileName != null)
				{
					ProcessImage(loggedInUserId, out linkPhotoXml, out photos, out hoverPhotos);
				}

				// The save returns a DataSet; tables after the first describe the stored photos
				// and drive the file moves below.
				var response = DbProviderFactory.GetDbProvider(school_id.Value).LinkItemSave(loggedInUserId, this, linkPhotoXml, BuildGroupsXML());

				if (this.LinkImage != null || this.HoverFileName != null)
				{
					if (response.Tables.Count > 1)
					{
						// File moves happen only after the save, because the target file names
						// come from the returned tables.
						ManageImageFile(loggedInUserId, photos, hoverPhotos, response);
					}
				}

				// Always returns 0 rather than a new link id.
				return 0;
			}
		}

		/// <summary>
		/// Same steps as CreateObject; the provider save call handles both insert and update.
		/// </summary>
		protected override int UpdateObject(int loggedInUserId)
		{
			if (school_id == null)
				throw new sellaRel.nBlExceptions.cBLException("UpdateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.SchoolProfileRequired);
			else
			{
				if (this.LibraryResourceId > 0)
				{
					NewBrowser = false;
				}

				var photos = new List<PhotoItem>();
				var hoverPhotos = new List<PhotoItem>();
				var photoXml = "";
				if (this.LinkImage != null || this.HoverFileName != null)
				{
					ProcessImage(loggedInUserId, out photoXml, out photos, out hoverPhotos);
				}

				var response = DbProviderFactory.GetDbProvider(school_id.Value).LinkItemSave(loggedInUserId, this, photoXml, BuildGroupsXML());

				if (LinkImage != null || this.HoverFileName != null)
				{
					if (response.Tables.Count > 1)
					{
						ManageImageFile(loggedInUserId, photos, hoverPhotos, response);
					}
				}

				return 0;
                        }
                }

		protected override int DeleteObject(int loggedInUserId)
		{
			// The id is captured before the delete so it can be returned afterwards.
			var linkID = LinkID;
			if (this.school_id == null)
				throw new sellaRel.nBlExceptions.cBLException("DeleteObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.SchoolProfileRequired);
			else
			{
				// The literal false is passed as the fourth argument, and SubCategoryID,
				// DeleteOption and ContextValue go to the provider as stored on the object.
				var result = DbProviderFactory.GetDbProvider(school_id.Value).LinkItemDelete(loggedInUserId, SubCategoryID, linkID, false, DeleteOption, ContextValue);

				// With DeleteOption 1 the provider's reader lists image files, which are then
				// removed from disk; other options leave files in place.
				if (DeleteOption == 1)
				{
                    RemoveLinkPhotoFiles(result, loggedInUserId);
				
				}
				else
				{
					result.Close();
				}
				return linkID;
			}
			
		}
		
		public static int LinkGroupIDGet(int schoolId, int contextLabelID)
		{
			// The "L" argument selects the link kind of group for this context label.
			return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, "L");
		}


		public static List<LinkItem> LinkManageGet(int schoolId, int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired)
		{
			// Uses 2 as the serverLevel argument.
			return LinkManageGet(schoolId, userId, accessLevel, groupId, contextLabelId, contextValue, active, future, expired,2);
		}

		public static List<LinkItem> LinkManageGet(int schoolId, int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired, int serverLevel)
		{
			List<LinkItem> results = new List<LinkItem>();
            // A positive context label overrides the groupId argument with the group looked up for
            // that label.
            if (contextLabelId > 0)
            {
                groupId = LinkGroupIDGet(schoolId, contextLabelId);
            }

			// The provider always receives true here; the active, future and expired flags are
			// applied afterwards in the DataView filter.
			using (var ds = DbProviderFactory.GetDbProvider(schoolId).LinkManageGet(userId, accessLevel, groupId, contextLabelId, contextValue, true, serverLevel))
			{

				if (ds.Tables[0].Rows.Count > 0)
				{
					using (var dv = new DataView(ds.Tables[0]))
					{
						// "id is not null" is a base clause that matches every row, so later parts
						// can always be joined with " And ".
						var filter = new StringBuilder("id is not null");
						SchoolParams sp = SchoolParams.SchoolParamsGet(schoolId, userId);
						// "Now" is the server clock shifted by the school's HoursFromServer, so
						// status follows the school's local time.
						DateTime adjustedTime = System.DateTime.Now.AddHours(sp.HoursFromServer);
						// With all three flags true no date clause is added and every row is
						// returned.
						if (active == false || future == false || expired == false)
						{
							CultureInfo ci = new CultureInfo("en-US");
							filter.Append(" And ");
							// For active and expired only, the filter becomes "id is not null And
							// ((active) or (expired))"; the other pairs follow the same pattern.
							if (active == true && future == true)
							{
								filter.Append("((");
								filter.Append(GetActiveCompare(adjustedTime, ci));
								filter.Append(") or (");
								filter.Append(GetFutureCompare(adjustedTime, ci));
								filter.Append("))");
							}
							else if (active == true && expired == true)
							{
								filter.Append("((");
								filter.Append(GetActiveCompare(adjustedTime, ci));
								filter.Append(") or (");
								filter.Append(GetExpiredCompare(adjustedTime, ci));
								filter.Append("))");
							}
							else if (future == true && expired == true)
							{
								filter.Append("((");
								filter.Append(GetFutureCompare(adjustedTime, ci));
								filter.Append(") or (");
								filter.Append(GetExpiredCompare(adjustedTime, ci));
								filter.Append("))");
							}
							else if (active)
							{
								filter.Append(GetActiveCompare(adjustedTime, ci));
							}
							else if (future)
							{
								filter.Append(GetFutureCompare(adjustedTime, ci));
							}
							else if (expired)
							{
								filter.Append(GetExpiredCompare(adjustedTime, ci));
							}
							else
							{
								filter.Append("id is null");
							}
						}
						dv.RowFilter = filter.ToString();
						
                        if (dv.Count > 0)
						{
							LinkItem li = null;
							// Rows are mapped by hand from named columns; cNull helpers turn
							// DBNull into default values.
							foreach (DataRowView row in dv)
							{
								li = new LinkItem();
								results.Add(li);
								li.school_id = schoolId;
								li.Url = cNull.CheckNull(row["url"]);
								li.Description = cNull.CheckNull(row["description"]);
								li.ShortDescription = cNull.CheckNull(row["short_description"]);
								li.LinkID = cNull.CheckNullInteger(row["id"]);
								li.GroupId = cNull.CheckNullInteger(row["links_group_id"]);
								li.LibraryResourceId = cNull.CheckNullInteger(row["library_resource_id"]);
								li.LinkImageId = cNull.CheckNullInteger(row["links_image_id"]);
								li.LinkImage = cNull.CheckNull(row["large_filename"]);
								li.LargeWidth = cNull.CheckNullInteger(row["large_width"]);
								li.LargeHeight = cNull.CheckNullInteger(row["large_height"]);
								li.NewBrowser = cNull.CheckNullBoolean(row["new_browser"]);
								li.SortOrder = cNull.CheckNullInteger(row["sort_order"]);
								li.SubCategoryID = cNull.CheckNullInteger(row["subcategory_id"]);
								li.SubCategory = cNull.CheckNull(row["subcategory"]);
								li.SubCategorySort = cNull.CheckNullInteger(row["subcategory_sort"]);
								li.HoverFileName = cNull.CheckNull(row["hover_filename"]);
								li.HoverWidth = cNull.CheckNullInteger(row["hover_width"]);
								li.HoverHeight = cNull.CheckNullInteger(row["hover_height"]);
								li.LinkToSiteId = cNull.CheckNullInteger(row["link_to_site_id"]);
								li.LinkToPageTaskId = cNull.CheckNullInteger(row["link_to_page_task_id"]);
								li.LinkItemType = cNull.CheckNullInteger(row["link_item_type"]);

								// Missing dates stay null, which PublishDateDisplay and
								// ExpireDateDisplay show as empty strings.
								if (!Convert.IsDBNull(row["publish_date"]))
									li.PublishDate = (DateTime)row["publish_date"];
								if (!Convert.IsDBNull(row["expire_date"]))
								{
									li.ExpireDate = (DateTime)row["expire_date"];
									// Expired is computed only when an expire date exists, against
									// the same adjusted time used by the filter; links without one
									// keep false.
									li.Expired = ((DateTime)li.ExpireDate < adjustedTime);
								}
							}
						}
					}
				}

			}
			return results;
		}

		public void LinkSubCategoryInfoSave(int loggedInUserId)
		{
			// SubCatInfo must be filled first; its entries and their ItemData become the XML.
			string subCatInfoXml = GetSubCatSaveXmlInfo(this);
			int? contextValue = null;
			int? contextLabelId = null;
			// Zero context values are sent as null rather than 0.
			if (this.ContextLabelID > 0)
				contextLabelId = this.ContextLabelID;
			if (this.ContextValue > 0)
				contextValue = this.ContextValue;
			// The literal 2 is the same value AddExisting passes to its provider call.
			DbProviderFactory.GetDbProvider(school_id.Value).ContentSubCategoryInfoSave(loggedInUserId, this.GroupId, 2, subCatInfoXml, null, contextLabelId, contextValue);
		}

		public void AddExisting(int loggedInUserId, bool createCopy)
		{
			// Without a school id the call does nothing.
			if (school_id != null)
			{
				string itemXML = BuildAddExistingXml(createCopy);
				DbProviderFactory.GetDbProvider(school_id.Value).AddExistingDownloadItem(2, itemXML, loggedInUserId);
			}
		}

		#region "Private Methods"
		
		/// <summary>
		/// ISNULL substitutes the current time for a missing date, so a link with no expire date
		/// counts as unexpired and one with no publish date counts as published; both bounds are
		/// inclusive.
		/// </summary>
		private static string GetActiveCompare(DateTime adjustedTime, CultureInfo ci)
		{
			// Dates are formatted with en-US culture inside #...# literals so the DataView
			// expression gets a month-first form whatever the thread culture is.
			return "ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" + adjustedTime.ToString(ci) + "# and ISNULL(publish_date,#" + adjustedTime.ToString(ci) + "#) <= #" + adjustedTime.ToString(ci) + "#";
		}

		private static string GetFutureCompare(DateTime adjustedTime, CultureInfo ci)
		{
			// Upcoming means a publish date strictly after the adjusted current time.
			return "publish_date > #" + adjustedTime.ToString(ci) + "#";
		}

		private static string GetExpiredCompare(DateTime adjustedTime, CultureInfo ci)
		{
			// Expired means an expire date strictly before the adjusted current time; a link whose
			// expire date equals it is still active.
			return "expire_date < #" + adjustedTime.ToString(ci) + "#";
		}

		#region "BuildGroupsXML"

		/// <summary>
		/// Builds &lt;Groups&gt; with one &lt;Data&gt; element per group; any exception clears the
		/// buffer and is passed on to the caller.
		/// </summary>
		protected string BuildGroupsXML()
		{
			// Caches the group id per context label so each label is looked up in the database
			// only once per call.
			Dictionary<int, int> dicConttextLabels = new Dictionary<int, int>();
			StringBuilder XmlString = new StringBuilder("");
			CultureInfo ci = new CultureInfo("en-us");
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.CheckCharacters = true;
			ws.CloseOutput = true;
			ws.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(XmlString, ws))
			{
				try
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("Groups");
					foreach (ContentGroup group in Groups)
					{
						writer.WriteStartElement("Data");
						// Plain groups send their own GroupId, while context-labelled groups send
						// the id looked up for their label.
						if (group.ContextLabelId == 0)
						{
							writer.WriteAttributeString("GroupID", group.GroupId.ToString());
						}
						else
						{
							if (!dicConttextLabels.ContainsKey(group.ContextLabelId))
							{
								dicConttextLabels.Add(group.ContextLabelId, LinkGroupIDGet((int)school_id, group.ContextLabelId));
							}
							writer.WriteAttributeString("GroupID", dicConttextLabels[group.ContextLabelId].ToString());
						}
						writer.WriteAttributeString("ContextLabelID", group.ContextLabelId.ToString());
						writer.WriteAttributeString("ContextValue", group.ContextValue.ToString());
						if (group.Selected)
							writer.WriteAttributeString("Selected", "1");
						else
							writer.WriteAttributeString("Selected", "0");
						if (group.PrimaryInd)
							writer.WriteAttributeString("PrimaryInd", "1");
						else
							writer.WriteAttributeString("PrimaryInd", "0");
						// DateTime.MinValue means "no date", so Date1 or Date2 is then omitted;
						// otherwise the en-US short date is written.
						if (group.PublishDate != DateTime.MinValue)
							writer.WriteAttributeString("Date1", group.PublishDate.ToString("d",ci));
						if (group.ExpireDate != DateTime.MinValue)
							writer.WriteAttributeString("Date2", group.ExpireDate.ToString("d",ci));
						writer.WriteAttributeString("Sort", group.Sort.ToString());
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
				}
				catch (Exception e)
				{
					XmlString.Remove(0,XmlString.Length);
					throw;
				}
			}
			return XmlString.ToString();
		}


		#endregion
		#region "ProcessImage"
		/// <summary>
		/// Builds the photo XML for the save and returns the main and hover photo lists that
		/// ManageImageFile later pairs with the returned tables; files are resized in the temp
		/// folder named by pdTempPhysicalPath.
		/// </summary>
		protected List<PhotoItem> ProcessImage(int loggedInUserId,out string fileXml, out List<PhotoItem> origPhotos, out List<PhotoItem> origHoverPhotos)
		{
			var photoPath = ConfigurationManager.AppSettings["pdTempPhysicalPath"];

			PhotoItem photo = new PhotoItem();
			PhotoItem hoverPhoto = new PhotoItem();
			photo.pk = LinkImageId;
			photo.photo_id = this.LinkImageId;
			photo.large_filename = LinkImage;
			// DeleteOption 1 marks the main photo for deletion in the XML.
			photo.DeleteInd = (DeleteOption == 1);

			// The main photo is always listed; the hover photo is listed only when a hover file
			// name is present.
			List<PhotoItem> photos = new List<PhotoItem> {photo};

			List<PhotoItem> hovers = new List<PhotoItem>();
			if (!string.IsNullOrEmpty(HoverFileName))
			{
				hoverPhoto.pk = LinkImageId;
				hoverPhoto.photo_id = LinkImageId;
				hoverPhoto.large_filename = this.HoverFileName;
				hovers.Add(hoverPhoto);
			}

			var ph = new nTools.FileUtility(school_id.Value, loggedInUserId, photos);

			int groupId = this.GroupId;
			// With no group id, the category comes from the primary group's context label, which
			// decides the image size limits below.
			if (groupId == 0 && this.Groups != null && this.Groups.Any(g => g.PrimaryInd == true))
			{
				groupId = LinkGroupIDGet(school_id.Value, this.Groups.FirstOrDefault(g => g.PrimaryInd == true).ContextLabelId);
			}

			var cat = LinkCategory.LinkCategoryDetailView(school_id.Value, groupId, loggedInUserId);
			// Categories without positive limits fall back to 320 by 240 pixels.
			if (!cat.StandardMaxWidth.HasValue || cat.StandardMaxWidth <= 0)
			{
				cat.StandardMaxWidth = 320; //set default
			}
			if (!cat.StandardMaxHeight.HasValue || cat.StandardMaxHeight <= 0)
			{
				cat.StandardMaxHeight = 240; //set default
			}
			if (ProcessImageInd == 1)
			{
				// The resize below reads photo.original_filename after UpdateImageProperties has
				// run on this photo list.
				ph.UpdateImageProperties();

				// The resized copy gets a "large_" prefix, so "a.png" is written to the temp
				// folder as "large_a.png", and its saved size is recorded for the XML.
				photo.large_filename = "large_" + LinkImage;
				var largePhoto = cImage.ProcessImage(photoPath,
														photo.original_filename,
														photoPath,
														photo.large_filename,
														cat.StandardMaxWidth.Value,
														cat.StandardMaxHeight.Value,
														false);

				photo.large_width = largePhoto.SavedWidth;
				photo.large_height = largePhoto.SavedHeight;
			}

			if (ProcessHoverImageInd == 1)
			{
				// Hover images use the category's standard size limits and are written with a
				// "hover_" prefix.
				var pgHoverSizes = new nTools.FileUtility(school_id.Value, loggedInUserId,hovers);

				pgHoverSizes.UpdateImageProperties();

				hoverPhoto.large_filename = "hover_" + HoverFileName;
				var largePhoto = cImage.ProcessImage(photoPath,
													hoverPhoto.original_filename,
													photoPath,
													hoverPhoto.large_filename,
													cat.StandardMaxWidth.Value,
													cat.StandardMaxHeight.Value,
													false);
				
				hoverPhoto.large_width = largePhoto.SavedWidth;
				hoverPhoto.large_height = largePhoto.SavedHeight;
			}

			// The XML is built from hoverPhoto even when no hover file was listed.
			fileXml = BuildFileXml(photo,  hoverPhoto);
			origPhotos = photos;
			origHoverPhotos = hovers;

			return photos;
		}

		public string BuildFileXml(PhotoItem photo, PhotoItem hover)
		{
			// Writes a single <Photos><Photo> element that holds the main image under s_
			// attributes and the hover image under h_ attributes.
			StringBuilder xml = new StringBuilder("");
			if (photo != null || hover != null)
			{
				XmlWriterSettings ws = new XmlWriterSettings();

				ws.CheckCharacters = true;
				ws.CloseOutput = true;
				ws.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(xml, ws))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("Photos");

					writer.WriteStartElement("Photo");

					writer.WriteAttributeString("pk", photo.pk.ToString());
					writer.WriteAttributeString("sort", photo.sort.ToString());
					// ft is always "1" and tags repeats the title.
					writer.WriteAttributeString("ft", "1");
					writer.WriteAttributeString("id", photo.photo_id.ToString());

					writer.WriteAttributeString("title", photo.title);
					writer.WriteAttributeString("tags", photo.title);
					if (!string.IsNullOrEmpty(photo.large_filename))
					{
						writer.WriteAttributeString("s_filename", photo.large_filename);
						writer.WriteAttributeString("ext", photo.large_extension);
						writer.WriteAttributeString("s_changed", "0");
						writer.WriteAttributeString("s_width", photo.large_width.ToString());
						writer.WriteAttributeString("s_height", photo.large_height.ToString());
					}

					// delete reflects the photo's DeleteInd, while delete_apl is always "1".
					if (photo.DeleteInd)
						writer.WriteAttributeString("delete", "1");
					else
						writer.WriteAttributeString("delete", "0");

					writer.WriteAttributeString("delete_apl", "1");

					if (!string.IsNullOrEmpty(photo.caption))
						writer.WriteCData(photo.caption);

					if (!string.IsNullOrEmpty(photo.long_description))
					{
						writer.WriteStartElement("description");
						writer.WriteCData(photo.long_description);
						writer.WriteEndElement();
					}

					if (!string.IsNullOrEmpty(hover.large_filename))
					{
						writer.WriteAttributeString("h_filename", hover.large_filename);
						writer.WriteAttributeString("h_ext", hover.large_extension);
						writer.WriteAttributeString("h_changed", "0");
						writer.WriteAttributeString("h_width", hover.large_width.ToString());
						writer.WriteAttributeString("h_height", hover.large_height.ToString());
					}

					writer.WriteEndElement();

					writer.WriteEndElement();

					writer.WriteEndDocument();

					writer.Close();
				}
			}
			return xml.ToString();
		}

		protected void ManageImageFile(int loggedInUserId, List<PhotoItem> origPhotos, List<PhotoItem> hoverPhotos, DataSet photoDataSet)
		{
			// Table 1 of the save result lists the stored main photos in the same order as
			// origPhotos; rows are paired by position.
			var photos = cCBO.FillList<PhotoItem>(photoDataSet.Tables[1].CreateDataReader());

			cFile photoMoveFile = new cFile(school_id.Value, loggedInUserId);

			string section = "link";

			if (photos.Count > 0 && origPhotos.Count > 0)
			{
				int x = -1;
				foreach (var item in photos)
				{
					x++;
					var oItem = origPhotos[x];
					// A row flagged for deletion with a stored id removes the saved image; one
					// without an id only clears the temp original.
					if (item.DeleteInd == true)
					{
						if (item.photo_id > 0)
						{
							photoMoveFile.DeleteExistingImage(oItem.large_filename, section);
						}
						else
						{
							photoMoveFile.DeleteFromTemp(oItem.original_filename);
						}
					}
					else
					{
						// Otherwise the processed temp file is moved into the link image folder
						// under the name the database returned.
						photoMoveFile.MoveToFtpImages(oItem.large_filename, item.large_filename, section);
					}
				}
			}

			if (photoDataSet.Tables.Count > 1)
			{
				// Table 2 lists hover photos and is paired by position with hoverPhotos in the
				// same way.
				photos = cCBO.FillList<PhotoItem>(photoDataSet.Tables[2].CreateDataReader());

				if (photos.Count > 0 && hoverPhotos.Count > 0)
				{
					int x = -1;
					foreach (var item in photos)
					{
						x++;
						var oItem = hoverPhotos[x];
						if (item.DeleteInd == true)
						{
							if (item.photo_id > 0)
							{
								photoMoveFile.DeleteExistingImage(oItem.large_filename, section);
							}
							else
							{
								photoMoveFile.DeleteFromTemp(oItem.original_filename);
							}
						}
						else
						{
							photoMoveFile.MoveToFtpImages(oItem.large_filename, item.large_filename, section);
						}
					}
				}
			}
		}

		private void RemoveLinkPhotoFiles(IDataReader reader, int userId)
		{
			cFile removeFile = new cFile(school_id.Value, userId);
			// Each row may name large, thumb and zoom files; every non-null one is deleted from
			// the link folder, and the reader is closed afterwards.
			while (reader.Read())
			{
				if (!Convert.IsDBNull(reader["large_filename"]))
					removeFile.DeleteExistingImage((string)reader["large_filename"], "link");
				if (!Convert.IsDBNull(reader["thumb_filename"]))
					removeFile.DeleteExistingImage((string)reader["thumb_filename"], "link");
				if (!Convert.IsDBNull(reader["zoom_filename"]))
					removeFile.DeleteExistingImage((string)reader["zoom_filename"], "link");
			}
			reader.Close();
		}
		#endregion

		private string GetSubCatSaveXmlInfo(LinkItem data)
		{
			StringBuilder XmlString = new StringBuilder("");
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.CheckCharacters = true;
			ws.CloseOutput = true;
			ws.OmitXmlDeclaration = true;
			using (XmlWriter writer =XmlWriter.Create(XmlString, ws))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("Subcategories");
				int value = 0;
				int position = 0;
				string subcatId = "";
				bool isNonCatInfo = true;
				// Produces <Subcategories>, each with nested <Items> that carry the link id as
				// context_value and the parent's subcategory id.
				foreach (LinkItem item in data.SubCatInfo)
				{
					value = item.SubCategoryID;
					writer.WriteStartElement("Subcategory");
					// Only the first entry can be the uncategorized bucket: it needs id 0 and a
					// name containing "Uncategorized", and it is then written with id "0" and
					// noncat "1".
					isNonCatInfo = (position == 0 && item.SubCategoryID == 0 && item.SubCategory.IndexOf("Uncategorized") > -1);

					// Negative ids are written as 0, so an entry with id -3 gets subcategory_id
					// "0" and noncat "0" unless it is that first uncategorized entry.
					if (value < 0) value = 0;
					subcatId = isNonCatInfo ? "0" : value.ToString();
					writer.WriteAttributeString("subcategory_id", subcatId);
					writer.WriteAttributeString("noncat", isNonCatInfo?"1":"0");
					writer.WriteAttributeString("short_description", item.SubCategory);
					writer.WriteAttributeString("sort_order", item.SubCategorySort.ToString());

					if (item.ItemData != null)
					{
						writer.WriteStartElement("Items");
						foreach (LinkItem ditem in item.ItemData)
						{
							writer.WriteStartElement("Item");
							writer.WriteAttributeString("context_value", ditem.LinkID.ToString());
							writer.WriteAttributeString("subcategory_id", subcatId);
							writer.WriteAttributeString("sort_order", ditem.SortOrder.ToString());
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					position++;
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
			return XmlString.ToString();
		}

		#region "BuildAddExistingXml"
		protected string BuildAddExistingXml(bool createCopy)
		{
			StringBuilder XmlString = new StringBuilder("");
			CultureInfo ci = new CultureInfo("en-us");
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.CheckCharacters = true;
			ws.CloseOutput = true;
			ws.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(XmlString, ws))
			{
				try
				{
					// Only selected groups become <ITEM> elements; with no groups nothing is
					// written and the result is an empty string.
					if (Groups.Count > 0)
					{

						writer.WriteStartDocument();
						writer.WriteStartElement("ITEMS");
						foreach (ContentGroup group in Groups)
						{
							if (group.Selected)
							{
								writer.WriteStartElement("ITEM");
								writer.WriteAttributeString("ItemID", LinkID.ToString());
								// Type comes from AssociationId, and CopyInd is "1" when
								// createCopy asks for a copy instead of a shared item.
								writer.WriteAttributeString("Type", AssociationId.ToString());
								writer.WriteAttributeString("Value", group.ContextValue.ToString());
								writer.WriteAttributeString("sendnotif", "0");
								writer.WriteAttributeString("PublishInd", "0");
								writer.WriteAttributeString("PrimaryInd", group.PrimaryInd ? "1":"0");
								writer.WriteAttributeString("CopyInd", createCopy == true ? "1" : "0");
								writer.WriteAttributeString("Date1", group.PublishDate.ToString("d", ci));
								// Date1 is always written, while Date2 is left out when the expire
								// date is the default DateTime.
								if (group.ExpireDate != new DateTime(1, 1, 1))
									writer.WriteAttributeString("Date2", group.ExpireDate.ToString("d", ci));
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();
						writer.WriteEndDocument();
						writer.Close();
					}
				}
				catch (Exception e)
				{
					// Any exception clears the buffer, so the provider receives an empty string.
					XmlString.Remove(0,XmlString.Length);
				}
			}
			return XmlString.ToString();
		}
		#endregion
	}
		
		#endregion
} 
