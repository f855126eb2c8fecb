/*
 * Converts a page layout between a compact XML form and an in-memory tree of Region objects, each
 * holding rows of columns. CreateRegionsFromXml reads S, R and C elements in document order,
 * keeping a running current region and current row that later elements attach to.
 * CreateRegionXmlFromRegions writes the same tree back out as S, R and C elements, plus an O
 * element per row. CreateBlockXmlFromRegions flattens the content blocks inside every column into
 * one flat blocks document, tagging each block with its region, row, column and cell positions.
 * PageRegion adds a layout block id on top of the base region fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;

using Newtonsoft.Json;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// A layout section made of ordered rows, each row holding columns; the list order of Rows and
    /// of each row's Columns is what the XML writers turn into indices.
    /// </summary>
    public class Region
    {

        /// <summary>
        /// Leaves Rows null, so a region made this way cannot take rows until Rows is assigned.
        /// </summary>
        public Region()
        {
            this.InUse = false;
        }

        /// <summary>
        /// Used by the XML reader, where id is the region's zero-based position in the document
        /// rather than a stored key.
        /// </summary>
        public Region(int id)
        {
            this.Id = id;
            this.InUse = false;

            this.Rows = new List<Row>();
        }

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

        /// <summary>
        /// Written as the tab attribute of the region XML and copied onto every block as tab_ref.
        /// </summary>
        [DataMember]
        public int TabRef { get; set; }

        /// <summary>
        /// On write, fixed="1" is emitted only for the first region in the list; any later region
        /// is written as not fixed.
        /// </summary>
        [DataMember]
        public bool Fixed { get; set; }

        [DataMember]
        public bool FullWidth { get; set; }

        /// <summary>
        /// Single forward pass over the XML: each S starts a new current region, each R starts a
        /// new current row in that region, and each C element adds a column to the current row.
        /// Other elements, such as the root G and the O row markers, are skipped.
        /// </summary>
        public static List<Region> CreateRegionsFromXml(string xmlStructure)
        {
            // Parses the string as an element fragment rather than a full document, so no XML
            // declaration or single-root check is required.
            XmlTextReader reader = new XmlTextReader(xmlStructure, XmlNodeType.Element, null);
            // A null resolver stops the reader from fetching external resources referenced by the
            // XML.
            reader.XmlResolver = null;

            List<Region> regions = new List<Region>();
            int regionCnt = 0;

            // Placeholders until the first S and R arrive. This region has a null Rows list, so an
            // R before any S throws when the row is added.
            Region rRegion = new Region();
            Row rRow = new Row();

            while (reader.Read())
            {
                //look for section (region), rows and cells
                if ((reader.Name == "S") && (reader.NodeType == XmlNodeType.Element))
                {
                    //create a new page region
                    rRegion = new Region(regionCnt);

                    //name
                    rRegion.Name = reader.GetAttribute("n");
                    //style
                    if (reader.GetAttribute("s") != null)
                    {
                        // int.Parse throws FormatException on a non-numeric s or tab value, which
                        // aborts the whole parse.
                        rRegion.SiteStyleId = int.Parse(reader.GetAttribute("s"));
                    }
                    //tab ref
                    if (reader.GetAttribute("tab") != null)
                    {
                        rRegion.TabRef = int.Parse(reader.GetAttribute("tab"));
                    }
                    //fixed
                    if (reader.GetAttribute("fixed") != null)
                    {
                        // Any value other than the exact string "1", such as "true", reads as
                        // false.
                        rRegion.Fixed = (reader.GetAttribute("fixed") == "1");
                    }
                    //size
                    if (reader.GetAttribute("fullWidth") != null)
                    {
                        rRegion.FullWidth = (reader.GetAttribute("fullWidth") == "1");
                    }

                    // Regions get ids 0, 1, 2 in document order, so reading saved XML back
                    // renumbers them by position.
                    regions.Add(rRegion);
                    regionCnt++;
                }

                //look for row
                if ((reader.Name == "R") && (reader.NodeType == XmlNodeType.Element))
                {
                    // Replaces the current row, so following C elements attach here and not to the
                    // previous row.
                    rRow = new Row();

                    //set style
                    if (reader.GetAttribute("s") != null)
                    {
                        rRow.SiteStyleId = int.Parse(reader.GetAttribute("s"));
                    }

                    if (reader.GetAttribute("spy") != null)
                    {
                        rRow.SpyMenuItemId = int.Parse(reader.GetAttribute("spy"));
                    }

                    // Attaches to whichever S came last; rows are never matched to regions by id.
                    rRegion.Rows.Add(rRow);
                }

                //look for cell, get total columns
                if (reader.Name.StartsWith("C") && (reader.NodeType == XmlNodeType.Element))
                {
                    Column rColumn;

                    // Offset defaults to 0 when the o attribute is absent, so <C>6</C> gives size
                    // 6, offset 0.
                    int offset = (reader.GetAttribute("o") != null) ? int.Parse(reader.GetAttribute("o")) : 0;
                    // The element's text is the column size and must parse as an integer.
                    int columnSize = int.Parse(reader.ReadString());

                    rColumn = new Column(columnSize, offset);

                    rRow.Columns.Add(rColumn);
                }
            }

            return regions;
        }

        /// <summary>
        /// Writes &lt;G&gt; with one &lt;S&gt; per region, one &lt;R&gt; per row and one &lt;C&gt;
        /// per column. A null list yields just the empty root. Example: one region named Top,
        /// TabRef 2, one row with a size 6 column gives &lt;G&gt;&lt;S n="Top" tab="2" fixed="0"
        /// fullWidth="0"&gt;&lt;R&gt;&lt;O&gt;1&lt;/O&gt;&lt;C
        /// o="…"&gt;6&lt;/C&gt;&lt;/R&gt;&lt;/S&gt;&lt;/G&gt;.
        /// </summary>
        public static string CreateRegionXmlFromRegions(List<Region> regions)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settingsXml = new XmlWriterSettings();
            settingsXml.CheckCharacters = true;
            settingsXml.CloseOutput = true;
            // With the declaration omitted, WriteStartDocument emits nothing, so the string starts
            // directly at <G>.
            settingsXml.OmitXmlDeclaration = true;

            XmlWriter wDoc = XmlWriter.Create(sb, settingsXml);

            // regionCnt counts regions written and only gates the fixed flag. z counts rows within
            // the current region.
            int regionCnt = 0;
            int w = 0;
            int z = 0;

            wDoc.WriteStartDocument();
            wDoc.WriteStartElement("G");

            if (regions != null)
            {
                foreach (Region sRegion in regions)
                {
                    // Row numbering restarts for each region, so every region's first row gets
                    // O=1.
                    z = 0;
                    w = 0;

                    wDoc.WriteStartElement("S");
                    if (!string.IsNullOrEmpty(sRegion.Name))
                    {
                        wDoc.WriteAttributeString("n", sRegion.Name);
                    }
                    // A null or non-positive style id is left out, and reading it back then leaves
                    // SiteStyleId null.
                    if (sRegion.SiteStyleId.HasValue && sRegion.SiteStyleId.Value > 0)
                    {
                        wDoc.WriteAttributeString("s", ((int)sRegion.SiteStyleId).ToString("d"));
                    }
                    // tab is always written, even when it is 0.
                    wDoc.WriteAttributeString("tab", ((int)sRegion.TabRef).ToString("d"));

                    // Only position 0 can be saved as fixed, whatever the Fixed value of later
                    // regions.
                    if (regionCnt == 0 && sRegion.Fixed)
                    {
                        wDoc.WriteAttributeString("fixed", "1");
                    }
                    else
                    {
                        wDoc.WriteAttributeString("fixed", "0");
                    }

                    if (sRegion.FullWidth)
                    {
                        wDoc.WriteAttributeString("fullWidth", "1");
                    }
                    else
                    {
                        wDoc.WriteAttributeString("fullWidth", "0");
                    }

                    // A region with null or empty Rows is still written as an empty S element.
                    if (sRegion.Rows != null && sRegion.Rows.Count > 0)
                    {
                        foreach (Row sRow in sRegion.Rows)
                        {
                            w = 0;

                            wDoc.WriteStartElement("R");

                            //SiteStyleId
                            if (sRow.SiteStyleId.HasValue && sRow.SiteStyleId.Value > 0)
                            {
                                wDoc.WriteAttributeString("s", ((int)sRow.SiteStyleId).ToString("d"));
                            }

                            //SpyMenuItemId
                            if (sRow.SpyMenuItemId.HasValue && sRow.SpyMenuItemId.Value > 0)
                            {
                                wDoc.WriteAttributeString("spy", ((int)sRow.SpyMenuItemId).ToString("d"));
                            }

                            // The O element carries the row's one-based position in its region
                            // (second row writes 2). The reader ignores it.
                            wDoc.WriteStartElement("O");
                            wDoc.WriteValue(z + 1);
                            wDoc.WriteEndElement();

                            //columns
                            if (sRow.Columns != null && sRow.Columns.Count > 0)
                            {
                                foreach (Column sCol in sRow.Columns)
                                {
                                    wDoc.WriteStartElement("C");

                                    // The o attribute is written whenever the offset's text form
                                    // is non-blank. The value comes from Offset.ToString().
                                    if (!string.IsNullOrWhiteSpace(sCol.Offset.ToString()))
                                    {
                                        wDoc.WriteAttributeString("o", sCol.Offset.ToString());
                                    }

                                    // The column size is written as element text, which the reader
                                    // parses back with ReadString.
                                    wDoc.WriteValue(sCol.Size);

                                    wDoc.WriteEndElement();

                                    //continue
                                    w++;
                                }
                            }

                            wDoc.WriteEndElement();

                            //continue
                            z++;


                        }
                    }

                    wDoc.WriteEndElement();

                    //continue
                    regionCnt++;

                }
            }

            wDoc.WriteEndElement();
            wDoc.WriteEndDocument();

            // Closing flushes the writer into the StringBuilder. Reading sb before this could
            // return incomplete XML.
            wDoc.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Emits one &lt;block&gt; per content block under a &lt;blocks&gt; root, carrying its
        /// region, row, column and cell positions. For page regions, an empty column produces a
        /// placeholder block. With null regions the result is an empty string with no root element.
        /// </summary>
        public static string CreateBlockXmlFromRegions(List<Region> regions, bool isPageRegion)
        {
            StringBuilder sb = new StringBuilder();

            // No writer is created for null input, which is why the empty-string result has no
            // root element.
            if (regions != null)
            {
                XmlWriterSettings settingsXml = new XmlWriterSettings();
                settingsXml.CheckCharacters = true;
                settingsXml.CloseOutput = true;
                settingsXml.OmitXmlDeclaration = true;

                XmlWriter wDoc = XmlWriter.Create(sb, settingsXml);

                int regionCnt = 0;
                int w = 0;
                int z = 0;
                // p is the block's position within its column and becomes cell_index. w is the
                // column position (col_index), and z is the row position (row_index).
                int p = 0;

                wDoc.WriteStartDocument();
                wDoc.WriteStartElement("blocks");

                foreach (Region sRegion in regions)
                {
                    z = 0;
                    w = 0;
                    // All positions restart per region, so the indices are relative to the region,
                    // not to the page.
                    p = 0;

                    if (sRegion.Rows != null && sRegion.Rows.Count > 0)
                    {
                        foreach (Row sRow in sRegion.Rows)
                        {
                            w = 0;

                            if (sRow.Columns != null && sRow.Columns.Count > 0)
                            {
                                foreach (Column sCol in sRow.Columns)
                                {
                                    // cell_index restarts in every column. Two blocks in one
                                    // column get cell_index 0 and 1.
                                    p = 0;

                                    if (sCol.ContentBlocks != null && sCol.ContentBlocks.Count > 0)
                                    {
                                        foreach (ContentBlock sBlock in sCol.ContentBlocks)
                                        {
                                            string blockSettings = string.Empty;
                                            if (sBlock.Options != null && sBlock.Options.Count > 0)
                                            {
                                                // Options and StyleOptions are serialized to JSON
                                                // with Json.NET. When written as attributes, the
                                                // XmlWriter escapes the JSON quotes.
                                                blockSettings = JsonConvert.SerializeObject(sBlock.Options);
                                            }

                                            string styleSettings = string.Empty;
                                            if (sBlock.StyleOptions != null && sBlock.StyleOptions.Count > 0)
                                            {
                                                styleSettings = JsonConvert.SerializeObject(sBlock.StyleOptions);
                                            }

                                            wDoc.WriteStartElement("block");

                                            //site_content_area_id
                                            if (isPageRegion == true)
                                            {
                                                // The region's own Id, not its list position, goes
                                                // here. region_index below is the position.
                                                wDoc.WriteAttributeString("site_content_area_id", sRegion.Id.ToString());
                                            }

                                            //block_id
                                            wDoc.WriteAttributeString("block_id", sBlock.Id.ToString());

                                            //region_index
                                            wDoc.WriteAttributeString("region_index", regionCnt.ToString());

                                            //row_index
                                            wDoc.WriteAttributeString("row_index", z.ToString());

                                            //col_index
                                            wDoc.WriteAttributeString("col_index", w.ToString());

                                            //cell_index
                                            wDoc.WriteAttributeString("cell_index", p.ToString());

                                            //tab_ref
                                            wDoc.WriteAttributeString("tab_ref", sRegion.TabRef.ToString());

                                            //content_category_id
                                            wDoc.WriteAttributeString("content_category_id", sBlock.ContentPk.ToString());

                                            //content_id
                                            wDoc.WriteAttributeString("content_id", sBlock.ContentTypeId.ToString("d"));

                                            //background_carousel_ind
                                            wDoc.WriteAttributeString("background_carousel_ind", (sBlock.BackgroundCarouselInd == true ? "1" : "0"));

                                            //site_style_id
                                            if (sBlock.SiteStyleId.HasValue && sBlock.SiteStyleId.Value > 0)
                                            {
                                                // Like the region writer, this skips a null or
                                                // non-positive style.
                                                wDoc.WriteAttributeString("site_style_id", ((int)sBlock.SiteStyleId).ToString("d"));
                                            }

                                            //content_block_settings or layout_block_settings
                                            if (!string.IsNullOrEmpty(blockSettings))
                                            {
                                                // The same JSON lands under a different attribute
                                                // name depending on whether the blocks belong to a
                                                // page or a layout.
                                                if (isPageRegion == true)
                                                {
                                                    wDoc.WriteAttributeString("content_block_settings", blockSettings);
                                                }
                                                else
                                                {
                                                    wDoc.WriteAttributeString("layout_block_settings", blockSettings);
                                                }
                                            }

                                            //content_style_settings
                                            if (!string.IsNullOrEmpty(styleSettings))
                                            {
                                                wDoc.WriteAttributeString("content_style_settings", styleSettings);
                                            }

                                            //block_panels
                                            if (sBlock.PanelIndex != null && sBlock.PanelIndex.Count > 0)
                                            {
                                                wDoc.WriteStartElement("block_panels");

                                                // Each PanelIndex entry becomes one block_panel,
                                                // with the key as menu_item_id and the value as
                                                // panel_id.
                                                foreach (KeyValuePair<int, int> panel in sBlock.PanelIndex)
                                                {
                                                    wDoc.WriteStartElement("block_panel");
                                                    wDoc.WriteAttributeString("type", (isPageRegion) ? "page" : "layout");
                                                    wDoc.WriteAttributeString("menu_item_id", panel.Key.ToString());
                                                    wDoc.WriteAttributeString("panel_id", panel.Value.ToString());
                                                    wDoc.WriteEndElement();

                                                }

                                                wDoc.WriteEndElement();
                                            }

                                            wDoc.WriteEndElement();

                                            //continue
                                            p++;
                                        }
                                    }
                                    else
                                    {
                                        // For page regions, an empty column still yields a block
                                        // carrying only site_content_area_id. For layout regions
                                        // it yields nothing.
                                        if (isPageRegion == true)
                                        {
                                            wDoc.WriteStartElement("block");

                                            wDoc.WriteAttributeString("site_content_area_id", sRegion.Id.ToString());

                                            wDoc.WriteEndElement();
                                        }
                                    }

                                    // Increments for empty columns too, so col_index reflects the
                                    // column's real position in the row.
                                    w++;
                                }
                            }

                            //continue
                            z++;

                        }
                    }


                    //continue
                    regionCnt++;

                }

                wDoc.WriteEndElement();
                wDoc.WriteEndDocument();

                wDoc.Close();
            }

            // Returns string.Empty when regions is null, and otherwise the document closed above.
            return sb.ToString();
        }

        /// <summary>
        /// given a row index and a column index, return the region's column at the indices
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="colIndex"></param>
        /// <returns></returns>
        public Column FindColumn(int rowIndex, int colIndex)
        {
            Column column = null;

            // Returns null when Rows is null, the row index is at or past Rows.Count, the row
            // entry is null, or the column index is past the row's columns. Indices must be
            // non-negative, because a negative value passes these Count checks and then makes the
            // list indexer throw.
            if (this.Rows != null && this.Rows.Count > rowIndex)
            {
                Row row = this.Rows[rowIndex];
                if (row != null)
                {
                    if (row.Columns.Count > colIndex)
                    {
                        column = row.Columns[colIndex];
                    }
                }
            }

            return column;
        }
    }

    /// <summary>
    /// A region tied to a layout block through LayoutBlockId. The XML methods above handle it only
    /// through its base Region fields.
    /// </summary>
    public class PageRegion : Region
    {
        [DataMember]
        public int LayoutBlockId { get; set; }

        public PageRegion()
        {

        }

        /// <summary>
        /// The base parameterless constructor runs first, so InUse starts false here too, and Rows
        /// is then set to an empty list ready for rows.
        /// </summary>
        public PageRegion(int id, int layoutBlockId, int tabRef)
        {
            this.Id = id;
            this.LayoutBlockId = layoutBlockId;
            this.TabRef = tabRef;

            this.Rows = new List<Row>();
        }

    }
}
