/*
 * Converts page layouts between a compact XML form and lists of Region objects, each holding rows
 * of sized and offset columns. CreateRegionsFromXml parses S, R and C elements into regions, rows
 * and columns. CreateRegionXmlFromRegions writes the same shape back under a G root.
 * CreateBlockXmlFromRegions walks the same hierarchy and writes one flat block element per content
 * block, located by zero-based region, row, column and cell indexes. Each call builds its own
 * reader or writer, so no state is shared between calls. PageRegion adds a layout block id to a
 * region.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Web;
using sellaRel;
using Newtonsoft.Json;

namespace sellaRel.nPageEngine
{ 
	/// <summary>
	/// A layout section whose Rows are ordered top to bottom. Each row's Columns carry a size, an
	/// offset and the content blocks placed in them.
	/// </summary>
	public class Region
	{   	
		#region Properties
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]  
		public List<Row> Rows { get; set; }
		[DataMember]
		public bool InUse { get; set; }
		[DataMember]
		public int? SiteStyleId { get; set; }
		[DataMember]
		public int TabRef { get; set; }
		[DataMember]
		public bool Fixed { get; set; }
		[DataMember]
		public bool FullWidth { get; set; }
		#endregion
		#region "Constructors"
		/// <summary>
		/// Rows stays null here, while the id constructor allocates an empty list.
		/// </summary>
		public Region()
		{
			InUse = false;
		}
		public Region(int id)
		{
			Id = id;
			InUse = false;
			Rows = new List<Row>();
		}
		#endregion

		#region "Static Methods"
		/// <summary>
		/// Regions get ids 0, 1, 2… in document order. For example, &lt;S n="a"&gt;&lt;R&gt;&lt;C
		/// o="2"&gt;6&lt;/C&gt;&lt;/R&gt;&lt;/S&gt; gives one region with Id 0 and one row, holding
		/// a column of size 6 with offset 2. Missing attributes keep their defaults, and fixed or
		/// fullWidth are true only for the exact text "1".
		/// </summary>
		public static List<Region> CreateRegionsFromXml(string xmlStructure)
		{
			List<Region> regions = new List<Region>();
			int regionId = 0;
			Region region = new Region();
			Row row = new Row();
			Column column;

			// The fragment context of Element lets the string be read as element content without a
			// declaration. A null resolver keeps the reader from fetching external entities.
			XmlTextReader xmlReader = new XmlTextReader(xmlStructure, XmlNodeType.Element, null);
			xmlReader.XmlResolver = null;

			try
			{
				while (xmlReader.Read())
				{
					// The region and row variables persist across iterations, so each R attaches
					// to the most recent S and each C attaches to the most recent R.
					if (xmlReader.Name == "S" && xmlReader.NodeType == XmlNodeType.Element)
					{
						region = new Region(regionId);
						region.Name = xmlReader.GetAttribute("n");

						if (xmlReader.GetAttribute("s") != null)
						{
							region.SiteStyleId = int.Parse(xmlReader.GetAttribute("s"));
						}

						if (xmlReader.GetAttribute("tab") != null)
						{
							region.TabRef = int.Parse(xmlReader.GetAttribute("tab"));
						}

						if (xmlReader.GetAttribute("fixed")!=null)
						{
							region.Fixed = xmlReader.GetAttribute("fixed")=="1";
						}

						if (xmlReader.GetAttribute("fullWidth") != null)
						{
							region.FullWidth = xmlReader.GetAttribute("fullWidth") == "1";
						}

						regions.Add(region);
						regionId++;
					}

					if (xmlReader.Name == "R" && xmlReader.NodeType == XmlNodeType.Element)
					{
						row = new Row();

						if (xmlReader.GetAttribute("s") != null)
						{
							row.SiteStyleId = int.Parse(xmlReader.GetAttribute("s"));
						}

						if (xmlReader.GetAttribute("spy") != null)
						{
							row.SpyMenuItemId = int.Parse(xmlReader.GetAttribute("spy"));
						}

						region.Rows.Add(row);
					}

					// StartsWith matches any element whose name begins with C. The O elements
					// written by CreateRegionXmlFromRegions fall through every branch and are
					// ignored.
					if (xmlReader.Name.StartsWith("C") && xmlReader.NodeType == XmlNodeType.Element)
					{
						int offset = xmlReader.GetAttribute("o") != null ? int.Parse(xmlReader.GetAttribute("o")) : 0 ;
						// ReadString takes the column's text content as its size, and int.Parse
						// throws on empty or non-numeric text.
						int size = int.Parse(xmlReader.ReadString());
						column = new Column(size,offset);
						row.Columns.Add(column);
					}
				}
			}
			finally
			{
				// Closing happens even when a parse throws, and the exception still reaches the
				// caller.
				if (xmlReader != null)
				{
					xmlReader.Close();
				}
			}

			return regions;
		}
		/// <summary>
		/// Writes the layout that CreateRegionsFromXml reads. A null list yields an empty G
		/// element.
		/// </summary>
		public static string CreateRegionXmlFromRegions(List<Region> regions)
		{
			StringBuilder strBuilder = new StringBuilder();

			XmlWriterSettings settings = new XmlWriterSettings()
			{
				CheckCharacters = true,
				CloseOutput = true,
				OmitXmlDeclaration = true
			};

			using (XmlWriter xmlWriter = XmlWriter.Create(strBuilder, settings))
			{
				int regionIndex = 0;
				int rowIndex = 0;
				int colIndex = 0;


				// OmitXmlDeclaration in the settings means no declaration is emitted despite this
				// call.
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("G");
				
				if (regions != null)
				{
					foreach (Region region in regions)
					{
						rowIndex = 0;
						colIndex = 0;

						xmlWriter.WriteStartElement("S");
						if (!string.IsNullOrEmpty(region.Name))
						{
							xmlWriter.WriteAttributeString("n", region.Name);
						}

						// A zero or null style id is omitted, so it reads back as null.
						if (region.SiteStyleId.HasValue && region.SiteStyleId.Value > 0)
						{
							xmlWriter.WriteAttributeString("s", region.SiteStyleId.Value.ToString("d"));
						}

						xmlWriter.WriteAttributeString("tab", region.TabRef.ToString("d"));
						// Only the first region can be written as fixed, and every later region
						// gets "0" whatever its Fixed value.
						xmlWriter.WriteAttributeString("fixed", regionIndex == 0 && region.Fixed ? "1" : "0");
						xmlWriter.WriteAttributeString("fullWidth", region.FullWidth ? "1" : "0");

						if (region.Rows != null && region.Rows.Count > 0)
						{
							foreach (Row row in region.Rows)
							{
								colIndex = 0;

								xmlWriter.WriteStartElement("R");
								if (row.SiteStyleId.HasValue && row.SiteStyleId.Value > 0)
								{
									xmlWriter.WriteAttributeString("s", row.SiteStyleId.Value.ToString("d"));
								}
								if (row.SpyMenuItemId.HasValue && row.SpyMenuItemId.Value > 0)
								{
									xmlWriter.WriteAttributeString("spy", row.SpyMenuItemId.Value.ToString("d"));
								}

								// O holds the 1-based row position within the region, because
								// rowIndex is reset for each region.
								xmlWriter.WriteStartElement("O");
								xmlWriter.WriteValue((rowIndex + 1));
								xmlWriter.WriteEndElement();

								if (row.Columns != null && row.Columns.Count > 0)
								{
									foreach (Column col in row.Columns)
									{
										xmlWriter.WriteStartElement("C");
										xmlWriter.WriteAttributeString("o", col.Offset.ToString());
										xmlWriter.WriteValue(col.Size);
										xmlWriter.WriteEndElement();

										colIndex++;
									}
								}
								xmlWriter.WriteEndElement();

								rowIndex++;
							}
						}

						xmlWriter.WriteEndElement(); //S

						regionIndex++;
					}
				}
				
				xmlWriter.WriteEndElement(); // G
				xmlWriter.WriteEndDocument();

				xmlWriter.Close();
			}

			return strBuilder.ToString();
		}
		/// <summary>
		/// Produces &lt;blocks&gt; with one &lt;block&gt; per content block, or an empty string
		/// when regions is null. isPageRegion adds site_content_area_id, picks
		/// content_block_settings over layout_block_settings, and marks panels as "page" rather
		/// than "layout".
		/// </summary>
		public static string CreateBlockXmlFromRegions(List<Region> regions, bool isPageRegion)
		{
			StringBuilder strBuilder = new StringBuilder();
			if (regions != null)
			{

				XmlWriterSettings settings = new XmlWriterSettings()
				{
					CheckCharacters = true,
					CloseOutput = true,
					OmitXmlDeclaration = true
				};

				using (XmlWriter xmlWriter = XmlWriter.Create(strBuilder, settings))
				{
					int regionIndex = 0;
					int rowIndex = 0;
					int colIndex = 0;
					// cellIndex is the block's position inside its column and is reset for every
					// column. For example, the second block in the first column of the third row
					// of the first region gets region_index 0, row_index 2, col_index 0 and
					// cell_index 1.
					int cellIndex = 0;

					xmlWriter.WriteStartDocument();

					xmlWriter.WriteStartElement("blocks");

					foreach (Region region in regions)
					{
						rowIndex = 0;
						colIndex = 0;
						cellIndex = 0;

						if (region.Rows != null && region.Rows.Count > 0)
						{
							foreach (Row row in region.Rows)
							{
								colIndex = 0;
								
								if (row.Columns != null && row.Columns.Count > 0)
								{
									foreach (Column col in row.Columns)
									{
										cellIndex = 0;

										if (col.ContentBlocks != null && col.ContentBlocks.Count > 0)
										{
											foreach (ContentBlock block in col.ContentBlocks)
											{
												// Options and style options become JSON strings only
												// when non-empty, and the matching attribute is
												// skipped otherwise.
												string blockSettingsStr = string.Empty;
												if (block.Options != null && block.Options.Count > 0)
												{
													blockSettingsStr = JsonConvert.SerializeObject(block.Options);
												}

												string styleOptionsStr = string.Empty;
												if (block.StyleOptions != null && block.StyleOptions.Count > 0)
												{
													styleOptionsStr = JsonConvert.SerializeObject(block.StyleOptions);
												}

												xmlWriter.WriteStartElement("block");

												if (isPageRegion)
													xmlWriter.WriteAttributeString("site_content_area_id", region.Id.ToString());

												xmlWriter.WriteAttributeString("block_id", block.Id.ToString());
												xmlWriter.WriteAttributeString("region_index", regionIndex.ToString());
												xmlWriter.WriteAttributeString("row_index", rowIndex.ToString());
												xmlWriter.WriteAttributeString("col_index", colIndex.ToString());
												xmlWriter.WriteAttributeString("cell_index", cellIndex.ToString());
												xmlWriter.WriteAttributeString("tab_ref", region.TabRef.ToString());
												xmlWriter.WriteAttributeString("content_category_id", block.ContentPk.ToString());
												xmlWriter.WriteAttributeString("content_id", block.ContentTypeId.ToString("d"));
												xmlWriter.WriteAttributeString("background_carousel_ind", block.BackgroundCarouselInd ? "1" : "0");

												if (block.SiteStyleId.HasValue && block.SiteStyleId.Value > 0)
												{
													xmlWriter.WriteAttributeString("site_style_id", block.SiteStyleId.Value.ToString("d"));
												}

												if (!string.IsNullOrEmpty(blockSettingsStr))
												{
													if (isPageRegion)
														xmlWriter.WriteAttributeString("content_block_settings", blockSettingsStr);
													else
														xmlWriter.WriteAttributeString("layout_block_settings",blockSettingsStr);
												}

												if (!string.IsNullOrEmpty(styleOptionsStr))
												{
													xmlWriter.WriteAttributeString("content_style_settings", styleOptionsStr);
												}

												// Each PanelIndex entry maps a menu item id (key) to
												// a panel id (value).
												if (block.PanelIndex != null && block.PanelIndex.Count > 0)
												{
													xmlWriter.WriteStartElement("block_panels");
													foreach (KeyValuePair<int, int> item in block.PanelIndex)
													{
														xmlWriter.WriteStartElement("block_panel");
														xmlWriter.WriteAttributeString("type", isPageRegion ? "page" : "layout");
														xmlWriter.WriteAttributeString("menu_item_id", item.Key.ToString());
														xmlWriter.WriteAttributeString("panel_id", item.Value.ToString());
														xmlWriter.WriteEndElement(); //block_panel
													}
													
													xmlWriter.WriteEndElement(); //block_panels
												}

												xmlWriter.WriteEndElement(); //block
												cellIndex++;
											}
										}
										else
										{
											// An empty column in a page region still yields a
											// block carrying only the area id. An empty column in
											// a layout region yields nothing but still advances
											// col_index.
											if (isPageRegion)
											{
												xmlWriter.WriteStartElement("block");
												xmlWriter.WriteAttributeString("site_content_area_id", region.Id.ToString());
												xmlWriter.WriteEndElement(); //block
											}
										}
										colIndex++;
									}
								}
								rowIndex++;
							}
						}

						regionIndex++;
					}
					xmlWriter.WriteEndElement(); // blocks
					xmlWriter.WriteEndDocument();

					xmlWriter.Close();
				}
			}
			return strBuilder.ToString();
		}
		#endregion

		/// <summary>
		/// Looks up a column by zero-based row and column index and returns null when either index
		/// is past the end or Rows is null.
		/// </summary>
		public Column FindColumn(int rowIndex, int colIndex)
		{
			Column foundColumn = null;
			if (Rows != null && Rows.Count > rowIndex)
			{
				Row foundRow = Rows[rowIndex];
				if (foundRow != null && foundRow.Columns.Count > colIndex)
				{
					foundColumn = foundRow.Columns[colIndex];
				}
			}
			return foundColumn;
		}
	}

	/// <summary>
	/// A region tied to a layout block through LayoutBlockId.
	/// </summary>
	public class PageRegion : Region
	{
		#region Properties
		[DataMember]
		public int LayoutBlockId { get; set; }

		#endregion

		#region "Constructors"

		/// <summary>
		/// The base constructor runs first, so InUse is false and Rows stays null.
		/// </summary>
		public PageRegion()
		{

		}
		/// <summary>
		/// Unlike the parameterless form, this allocates an empty Rows list ready for rows to be
		/// added.
		/// </summary>
		public PageRegion(int id, int layoutBlockId, int tabRef)
		{
			Id = id;
			LayoutBlockId = layoutBlockId;
			TabRef = tabRef;
			Rows = new List<Row>();

		}

		#endregion
	}
}
