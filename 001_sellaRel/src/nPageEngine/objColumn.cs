/*
 * Holds the page layout and site asset objects used by the page engine. Column and ContentBlock
 * describe a layout: columns carry a size, an offset and their blocks, and a block's JSON option
 * strings are parsed on construction. CrawlSite, SiteFonts, SiteFontsGoogle, SiteImage and
 * SiteMeta map database columns through DALColumn attributes and are filled by cCBO or by hand
 * from a data reader. Their setters call MakeDirty. Their CreateObject and UpdateObject overrides
 * save through the school's DB provider. The font classes first rebuild their XML list from the
 * current collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.Xsl;

using quateBex;
using clEnum;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace sellaRel.nPageEngine
{
    [DataContract(Namespace = ""), KnownType(typeof(Column))]
    public class Column
    {
		[DataMember]
		public List<ContentBlock> ContentBlocks { get; set; }

        [DataMember]
        public int Size { get; set; }

        [DataMember]
		public int Offset { get; set; }

		[DataMember]
		public bool InUse { get; set; }

		/// <summary>
		/// ContentBlocks starts as an empty list so blocks can be added without a null check; Size
		/// and Offset default to 0.
		/// </summary>
		public Column()
		{
			this.InUse = false;
			this.ContentBlocks = new List<ContentBlock>();
		}

		public Column(int size, int offset) 
		{
			this.Size = size;
			this.Offset = offset;
			this.InUse = false;
			this.ContentBlocks = new List<ContentBlock>();
		}

		/// <summary>
		/// indexRef counts columns across all rows in order, not within one row. Example: rows with
		/// 2 and 3 columns and indexRef 3 give the second column of the second row. An index past
		/// the end falls back to the first column of the first row, and an empty rows list returns
		/// null.
		/// </summary>
		public static Column FindColumn(List<Row> rows, int indexRef)
		{
			Column lFindColumn = null;
			int colIndex = 0;

			foreach (Row r in rows)
			{
				foreach (Column c in r.Columns)
				{
					if (colIndex == indexRef)
					{
						lFindColumn = c;
						// This break leaves only the inner loop; the check after it stops the
						// outer loop as well.
						break;
					}
					colIndex++;
				}
				if (lFindColumn != null) break;
			}
			if (lFindColumn == null) //couldn't find the column preset, just use the first column
			{
				if (rows.Count > 0)
				{
					lFindColumn = rows[0].Columns[0];
				}
			}
			return lFindColumn;
		}

		/// <summary>
		/// Linear search that returns the first block with the id, or null when there is no match
		/// or ContentBlocks is null.
		/// </summary>
		public ContentBlock FindContentBlock(int id)
		{
			ContentBlock lFindBlock = null;
			if (this.ContentBlocks != null)
			{
				foreach (ContentBlock c1 in this.ContentBlocks)
				{
					if (c1.Id == id)
					{
						lFindBlock = c1;
						break;
					}
				}
			}
			return lFindBlock;
		}
    }

	[DataContract, KnownType(typeof(ContentBlock))]
	public class ContentBlock
	{
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// SchoolId has no DataMember, so it is not part of the serialized block.
		/// </summary>
		public int SchoolId { get; set; }

		[DataMember]
		public int ContentTypeId { get; set; }
		/// <summary>
		/// A plain cast of ContentTypeId, so any integer is accepted, including values with no
		/// named member.
		/// </summary>
		public clEnum.cEnum.ContentEnum ContentType
		{
			get
			{
				return (clEnum.cEnum.ContentEnum)ContentTypeId;
			}
		}

		[DataMember]
		public int ContentPk { get; set; }

		[DataMember]
		public int? SiteStyleId { get; set; }

		[DataMember]
		public Dictionary<string, object> Options { get; set; }

		[DataMember]
		public bool InUse { get; set; }

		[DataMember]
		public bool BackgroundCarouselInd { get; set; }

		[DataMember]
		public Dictionary<string, object> StyleOptions { get; set; }

		[DataMember]
		public Dictionary<int, int> PanelIndex { get; set; }

		public ContentBlock()
		{
		}

		/// <summary>
		/// A ContentEnum.NONE type is stored as HTML. Empty or null option strings leave Options
		/// and StyleOptions null. Other strings must be JSON objects. For example, {"title":"News"}
		/// becomes a one-entry dictionary, and invalid JSON throws from JsonConvert.
		/// </summary>
		public ContentBlock(int id, int schoolId, int contentTypeId, int contentPk, string options, int? siteStyleId, string styleOptions)
		{
			this.Id = id;
			this.SchoolId = schoolId;
			this.ContentTypeId = contentTypeId;
			this.InUse = false;
			if (this.ContentType == cEnum.ContentEnum.NONE) {
				this.ContentTypeId = (int)cEnum.ContentEnum.HTML;
			}
			if (!String.IsNullOrEmpty(options)) {
				this.Options = JsonConvert.DeserializeObject<Dictionary<string, object>>(options);
			}
			if (!String.IsNullOrEmpty(styleOptions)) {
				this.StyleOptions = JsonConvert.DeserializeObject<Dictionary<string, object>>(styleOptions);
			}
			this.ContentPk = contentPk;
			this.SiteStyleId = siteStyleId;
		}

		/// <summary>
		/// Runs the base constructor first, which sets InUse to false, then overwrites InUse and
		/// sets the carousel flag.
		/// </summary>
		public ContentBlock(int id, int schoolId, int contentTypeId, int contentPk, bool inUse, string options, int? siteStyleId, string styleOptions, bool backgroundCarouselInd)
			: this(id, schoolId, contentTypeId, contentPk, options, siteStyleId, styleOptions)
		{
			this.InUse = inUse;
			this.BackgroundCarouselInd = backgroundCarouselInd;
		}
		
	}

	public class CrawlSite
	{
		/// <summary>
		/// SchoolId is read from the "id" column; Completed has no mapping and stays false after
		/// loading.
		/// </summary>
		[DALColumn("id")]
		public int SchoolId { get; set; }

		[DALColumn("site_id")]
		public int SiteId { get; set; }

		[DALColumn("live_url")]
		public string LiveUrl { get; set; }

		[DALColumn("dev_url")]
		public string DevUrl { get; set; }

		public bool Completed { get; set; }

		/// <summary>
		/// Selects the provider by a database location string rather than by school id.
		/// </summary>
		public static List<CrawlSite> CrawlSitesGet(string DBLocation)
		{
			return cCBO.FillList<CrawlSite>(DbProviderFactory.GetDbProvider(DBLocation).CrawlSitesGet());
		}
	}

    [DataContract]
    public class SiteFonts : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISiteFonts
    {
        private int _siteId;
        [DataMember, DALColumn("site_id")]
        public int SiteId
        {
            get
            {
                return this._siteId;
            }
            set
            {
                // Every setter calls MakeDirty before storing, so assigning an unchanged value
                // also calls it.
                this.MakeDirty();
                this._siteId = value;
            }
        }

        private int _fontId;
        [DALColumn("font_id")]
        [DataMember]
        public int FontId
        {
            get
            {
                return this._fontId;
            }
            set
            {
                this.MakeDirty();
                this._fontId = value;
            }
        }

        private string _fontName;
        [DataMember, DALColumn("font_name")]
        public string FontName
        {
            get
            {
                return this._fontName;
            }
            set
            {
                this.MakeDirty();
                this._fontName = value;
            }
        }

        private int _fontCategory;
        [DataMember, DALColumn("font_category")]
        public int FontCategory
        {
            get
            {
                return this._fontCategory;
            }
            set
            {
                this.MakeDirty();
                this._fontCategory = value;
            }
        }

        private string _fontCategoryName;
        [DALColumn("font_category_name")]
        [DataMember]
        public string FontCategoryName
        {
            get
            {
                return this._fontCategoryName;
            }
            set
            {
                this.MakeDirty();
                this._fontCategoryName = value;
            }
        }


        private bool _selected;
        [DataMember, DALColumn("selected")]
        public bool Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this.MakeDirty();
                this._selected = value;
            }
        }

        [DataMember(Name = "Fonts")]
        public List<quateBex.nBusObjInterfaces.nPageEngine.FontListItem> Fonts { get; set; }
        
        public string FontListXml { get; set; }

        /// <summary>
        /// Writes fonts with one font element per entry, each with an id attribute holding the JSON
        /// form of FontIdList. If FontIdList holds the integers 3 and 7, the attribute is "[3,7]".
        /// No XML declaration is written, and CheckCharacters makes invalid XML characters throw.
        /// </summary>
        public void GenerateFontXml()
        {
            StringBuilder result = new StringBuilder();
            if (this.Fonts != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(result, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("fonts");
                    foreach (var fontGoogle in this.Fonts)
                    {
                        writer.WriteStartElement("font");
                        writer.WriteAttributeString("id", Newtonsoft.Json.JsonConvert.SerializeObject(fontGoogle.FontIdList));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            // When Fonts is null, FontListXml becomes an empty string instead of keeping its old
            // value.
            this.FontListXml = result.ToString();
        }

        public static List<SiteFonts> SiteFontGet(int schoolId, int siteId, int loggedInUserId)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).SiteFontGet(siteId);
            return cCBO.FillList<SiteFonts>(dr);
        }

        /// <summary>
        /// The XML is rebuilt right before saving so it matches the current Fonts; school_id must
        /// have a value or .Value throws. Always returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            this.GenerateFontXml();
            DbProviderFactory.GetDbProvider(this.school_id.Value).SiteFontSave(this);
            return 0;
        }
    }

    [DataContract]
    public class SiteFontsGoogle : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISiteFontsGoogle
    {
        private int _siteId;
        [DataMember, DALColumn("site_id")]
        public int SiteId
        {
            get
            {
                return this._siteId;
            }
            set
            {
                this.MakeDirty();
                this._siteId = value;
            }
        }
        private string _link;
        [DataMember, DALColumn("link")]
        public string Link
        {
            get
            {
                return this._link;
            }
            set
            {
                this.MakeDirty();
                this._link = value;
            }
        }
        
        public string FontGoogleListXml { get; set; }

        [DataMember(Name = "FontsGoogle")]
        public List<FontGoogleListItem> FontsGoogle { get; set; }

        /// <summary>
        /// Same shape as SiteFonts.GenerateFontXml, but each font element carries name and css
        /// attributes; a null FontsGoogle yields an empty string.
        /// </summary>
        public void GenerateFontXml()
		{
			StringBuilder result = new StringBuilder();
			if (this.FontsGoogle != null)
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.CheckCharacters = true;
				settings.CloseOutput = true;
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(result, settings))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("fonts");
					foreach (var fontGoogle in this.FontsGoogle)
					{
						writer.WriteStartElement("font");
						writer.WriteAttributeString("name", fontGoogle.FontName);
						writer.WriteAttributeString("css", fontGoogle.FontCss);
                        writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
				}
			}
			this.FontGoogleListXml = result.ToString();
		}

		/// <summary>
		/// The reader returns one row per font with the link on each row. The first row creates the
		/// object and supplies Link, and every row adds one item. Example: three rows give one
		/// object with three fonts and the first row's link. No rows returns null.
		/// </summary>
		public static SiteFontsGoogle SiteFontGoogleGet(int schoolId, int siteId, int loggedInUserId)
		{
			SiteFontsGoogle result = null;
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).SiteFontGoogleGet(siteId))
            { 
                while (dr.Read())
                {
                    if (result == null)
                    {
                        result = new SiteFontsGoogle
                        {
                            SiteId = siteId,
                            Link = cNull.CheckNull(dr["link"]),
                            FontsGoogle = new List<FontGoogleListItem>()
                        };
                    }
                    result.FontsGoogle.Add(new FontGoogleListItem
                    {
                        FontName = cNull.CheckNull(dr["font_name"]),
                        FontCss = cNull.CheckNull(dr["font_css"])
                    });
                }
                if (!dr.IsClosed)
                {
                    dr.Close();
                }
            }
			return result;
		}

		/// <summary>
		/// Unlike SiteFonts, this returns the SiteId instead of 0.
		/// </summary>
		protected override int UpdateObject(int loggedInUserId)
		{
			this.GenerateFontXml();
			DbProviderFactory.GetDbProvider(this.school_id.Value).SiteFontGoogleSave(this);
			return this.SiteId;
		}
    }

    [DataContract]
    public class FontGoogleListItem : BaseObj
    {
        [DataMember]
        public string FontName { get; set; }
        [DataMember]
        public string FontCss { get; set; }
    } 

	[DataContract]
	public class SiteImage : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISiteImage
	{
		private int _siteId;
		[DataMember, DALColumn("site_id")]
		public int SiteId
		{
			get
			{
				return this._siteId;
			}
			set
			{
				this.MakeDirty();
				this._siteId = value;
			}
		}

		private int _imageId;
		[DALColumn("image_id")]
		[DataMember]
		public int ImageId
		{
			get
			{
				return this._imageId;
			}
			set
			{
				this.MakeDirty();
				this._imageId = value;
			}
		}

		private string _shortDescription;
		[DALColumn("short_description")]
		[DataMember]
		public string ShortDescription
		{
			get
			{
				return this._shortDescription;
			}
			set
			{
				this.MakeDirty();
				this._shortDescription = value;
			}
		}

		private string _fileName;
		[DataMember, DALColumn("filename")]
		public string FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				this.MakeDirty();
				this._fileName = value;
			}
		}

		private DateTime _lastModify;
		[DALColumn("last_modify_date")]
		[DataMember]
		public DateTime LastModify
		{
			get
			{
				return this._lastModify;
			}
			set
			{
				this.MakeDirty();
				this._lastModify = value;
			}
		}

		/// <summary>
		/// UploadedFile has no column mapping, so list loads through cCBO do not fill it.
		/// </summary>
		[DataMember]
		public string UploadedFile { get; set; }

		/// <summary>
		/// SiteImageSave serves both create and update. Create forces ImageId to 0 first and
		/// returns the save call's result; update discards that result and returns 0.
		/// </summary>
		protected override int CreateObject(int loggedInUserId)
		{
			this.ImageId = 0;
			int result = DbProviderFactory.GetDbProvider(this.school_id.Value).SiteImageSave(loggedInUserId, this);
			return result;
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			DbProviderFactory.GetDbProvider(this.school_id.Value).SiteImageSave(loggedInUserId, this);
			return 0;
		}

		/// <summary>
		/// Copies filename and site_id from each row of the first returned table into the image, so
		/// the last row wins and no rows leaves it unchanged. int.Parse throws if site_id is not
		/// numeric, and both setters call MakeDirty.
		/// </summary>
		public static SiteImage DeleteObject(int loggedInUserId, SiteImage image)
		{
			DataSet ds = DbProviderFactory.GetDbProvider(image.school_id.Value).SiteImageDelete(image);
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				image.FileName = dr["filename"].ToString();
				image.SiteId = int.Parse(dr["site_id"].ToString());
			}
			return image;
		}

		public static List<SiteImage> SiteImageListGet(int schoolId, int loggedInUserId, int siteId)
		{
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).SiteImageListGet(siteId);
			return cCBO.FillList<SiteImage>(dr);
		}

	}

	/// <summary>
	/// Mapped data only; it has no save override of its own here.
	/// </summary>
	[DataContract]
	public class SiteMeta : BaseObj
	{
		private int _siteId;
		[DALColumn("site_id")]
		[DataMember]
		public int SiteId
		{
			get
			{
				return this._siteId;
			}
			set
			{
				this.MakeDirty();
				this._siteId = value;
			}
		}

		private string _metaName;
		[DALColumn("meta_name")]
		[DataMember]
		public string MetaName
		{
			get
			{
				return this._metaName;
			}
			set
			{
				this.MakeDirty();
				this._metaName = value;
			}
		}

		private string _metaContent;
		[DALColumn("meta_content")]
		[DataMember]
		public string MetaContent
		{
			get
			{
				return this._metaContent;
			}
			set
			{
				this.MakeDirty();
				this._metaContent = value;
			}
		}

		private int _sortOrder;
		[DALColumn("sort_order")]
		[DataMember]
		public int SortOrder
		{
			get
			{
				return this._sortOrder;
			}
			set
			{
				this.MakeDirty();
				this._sortOrder = value;
			}
		}
	}
}
