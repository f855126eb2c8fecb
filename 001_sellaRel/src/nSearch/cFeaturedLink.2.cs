/*
 * Represents a search featured link: a URL with a short description, a priority and
 * comma-separated keywords. Links are saved, deleted and queried through the school's
 * IDbDataProviderForSearch. Before each save, the keyword string is turned into an XML word list
 * held in KeywordXML. Priority changes for many links are sent at once as one XML document.
 * Searches take either a raw query string, which cQueryParser converts, or an existing parser
 * whose QueryXml goes to the provider. A nested comparer sorts lists of links by priority, short
 * description or URL, reading the property named by the chosen SortColumns value through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;


using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nDalInterfaces;
using clEnum;


namespace sellaRel.nSearch
{
    [Serializable]
    public class cFeaturedLink : BaseObj, IFeaturedLink
    {
        #region private properties
        private int _FeaturedLinkID;
        private int _Priority;
        private string _ShortDescription;
        private string _Url;
        private string _Description;
        private string _Keywords;
        private string _KeywordXML;
        #endregion

        #region properties
        [DALColumn("search_link_id")]
        public int FeaturedLinkID { get { return _FeaturedLinkID; } set { _FeaturedLinkID = value; } }
        /// <summary>
        /// Priority, Description and KeywordXML have no DALColumn tag, unlike the other properties.
        /// Priority is written in bulk through GetPriorityXML, and KeywordXML is rebuilt from
        /// Keywords on every FeaturedLinkSave.
        /// </summary>
        public int Priority { get { return _Priority; } set { _Priority = value; } }
        [DALColumn("short_description")]
        public string ShortDescription { get { return _ShortDescription; } set { _ShortDescription = value; } }
        [DALColumn("link_url")]
        public string Url { get { return _Url; } set { _Url = value; } }
        public string Description { get { return _Description; } set { _Description = value; } }
        [DALColumn("search_words")]
        public string Keywords { get { return _Keywords; } set { _Keywords = value; } }
        public string KeywordXML { get { return _KeywordXML; } set { _KeywordXML = value; } }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Create and update both hand the whole object to the provider's FeaturedLinkSave and use
        /// the inherited _school_id, which must have a value. The return is 0 whenever nothing
        /// throws.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(_school_id.Value);
            provider.FeaturedLinkSave(this, loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Only the link id and the acting user are sent for deletion.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(_school_id.Value);
            provider.FeaturedLinkDelete(_FeaturedLinkID, loggedInUserId);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(_school_id.Value);
            provider.FeaturedLinkSave(this, loggedInUserId);
            return 0;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Uses last_modify_user_id as the acting user, so it must be set before this call; .Value
        /// throws InvalidOperationException if it is empty.
        /// </summary>
        public void FeaturedLinkDelete()
        {
            DeleteObject(last_modify_user_id.Value);
        }

        /// <summary>
        /// BuildKeywordXML runs first so that KeywordXML matches Keywords at save time. A positive
        /// FeaturedLinkID means an existing link and goes to update. Zero or negative ids are reset
        /// to cNull.NullInteger and created. As with delete, last_modify_user_id must have a value.
        /// </summary>
        public void FeaturedLinkSave()
        {
            BuildKeywordXML();
            if (FeaturedLinkID > 0)
            {
                UpdateObject(last_modify_user_id.Value);
            }
            else
            {
                FeaturedLinkID = cNull.NullInteger;
                CreateObject(last_modify_user_id.Value);
            }
        }

        /// <summary>
        /// Writes the priorities for the whole list in one provider call. The XML carries only each
        /// link's id and priority, and schoolID picks the provider.
        /// </summary>
        public static void FeatureLinksPrioritySave(int schoolID, List<cFeaturedLink> links, int lastModifyUserID)
        {
            string priorityXml = GetPriorityXML(links);
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(schoolID);
            provider.FeaturedLinksPrioritySave(priorityXml, lastModifyUserID);
        }

        public static List<cFeaturedLink> FeaturedLinksGet(int schoolID, int userID, int priority, string keywords)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(schoolID);
            return cCBO.FillList<cFeaturedLink>(provider.FeaturedLinksGet(userID, priority, keywords));
        }

        public static cFeaturedLink FeaturedLinkGet(int schoolID, int userID, int featuredLinkID)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(schoolID);
            return cCBO.FillType<cFeaturedLink>(provider.FeaturedLinkGet(userID, featuredLinkID));
        }

        /// <summary>
        /// A null or empty query returns null rather than an empty list, so callers must check for
        /// null.
        /// </summary>
        public static List<cFeaturedLink> FeaturedLinkSearchGet(int schoolID, string queryString)
        {
            if (string.IsNullOrEmpty(queryString))
            {
                return null;
            }

            cQueryParser queryParser = new cQueryParser(queryString);
            return FeaturedLinkSearchGet(schoolID, queryParser);
        }

        /// <summary>
        /// A null parser also returns null. Otherwise the parser's QueryXml output is the only
        /// search input the provider receives.
        /// </summary>
        public static List<cFeaturedLink> FeaturedLinkSearchGet(int schoolID, cQueryParser queryParser)
        {
            if (queryParser == null)
            {
                return null;
            }

            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(schoolID);
            return cCBO.FillList<cFeaturedLink>(provider.FeaturedLinkSearchGet(queryParser.QueryXml()));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For two links, id 5 at priority 2 and id 9 at priority 0, the output is
        /// &lt;links&gt;&lt;link search_link_id="5" priority="2" /&gt;&lt;link search_link_id="9"
        /// priority="0" /&gt;&lt;/links&gt;. OmitXmlDeclaration keeps the XML declaration out even
        /// though WriteStartDocument is called. An empty list gives an empty links element, and a
        /// null list throws at the foreach.
        /// </summary>
        private static string GetPriorityXML(List<cFeaturedLink> links)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder output = new StringBuilder("");
            XmlWriter writer = XmlWriter.Create(output, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("links");
            foreach (cFeaturedLink link in links)
            {
                writer.WriteStartElement("link");
                writer.WriteAttributeString("search_link_id", link.FeaturedLinkID.ToString());
                writer.WriteAttributeString("priority", link.Priority.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes the writer into the StringBuilder; reading output before this could
            // miss buffered text.
            writer.Close();

            return output.ToString();
        }

        /// <summary>
        /// Null or empty Keywords gives an empty KeywordXML. Otherwise words are split on commas,
        /// trimmed, and blank entries dropped, so "ball, ,track " gives &lt;words&gt;&lt;word
        /// search_word="ball" /&gt;&lt;word search_word="track" /&gt;&lt;/words&gt;. Duplicates are
        /// kept. With CheckCharacters set, characters that are invalid in XML make the writer throw
        /// ArgumentException.
        /// </summary>
        private void BuildKeywordXML()
        {
            if (string.IsNullOrEmpty(_Keywords))
            {
                _KeywordXML = string.Empty;
                return;
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder output = new StringBuilder("");
            XmlWriter writer = XmlWriter.Create(output, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("words");
            foreach (string word in _Keywords.Split(','))
            {
                if (word.Trim().Length > 0)
                {
                    writer.WriteStartElement("word");
                    writer.WriteAttributeString("search_word", word.Trim());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();

            _KeywordXML = output.ToString();
        }
        #endregion

        #region Comparer
        /// <summary>
        /// Finds the property to sort on by reflection, using the SortColumns member name. If no
        /// property has that name, GetProperty returns null and the GetValue call throws
        /// NullReferenceException.
        /// </summary>
        public class FeaturedLinkComparer : IComparer<cFeaturedLink>
        {
            private SortType lSort;
            private SortColumns lProperty;

            public FeaturedLinkComparer(SortColumns sortColumn, SortType sort)
            {
                lSort = sort;
                lProperty = sortColumn;
            }

            public int Compare(cFeaturedLink x, cFeaturedLink y)
            {
                return Compare(x, y, lProperty, lSort);
            }

            private int Compare(cFeaturedLink x, cFeaturedLink y, SortColumns column, SortType sort)
            {
                // Priority is compared numerically in the chosen direction. Equal priorities fall
                // back to ShortDescription ascending, whatever direction was requested.
                if (column == SortColumns.Priority)
                {
                    int result = CompareInteger(x, y, column, sort);
                    if (result == 0)
                    {
                        return Compare(x, y, SortColumns.ShortDescription, SortType.ASC);
                    }
                    return result;
                }

                // Other columns are compared as lowercased text with culture-sensitive CompareTo,
                // and a null property value throws on ToString. Equal text returns 0 with no
                // further tie-break.
                string xValue = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString().ToLower();
                string yValue = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString().ToLower();

                if (xValue == yValue)
                {
                    return 0;
                }
                if (xValue.CompareTo(yValue) < 0)
                {
                    if (sort == SortType.ASC) return -1;
                    if (sort == SortType.DESC) return 1;
                }
                else
                {
                    if (sort == SortType.ASC) return 1;
                    if (sort == SortType.DESC) return -1;
                }
                // Reached only when sort is neither ASC nor DESC.
                return 0;
            }

            private int CompareInteger(cFeaturedLink x, cFeaturedLink y, SortColumns column, SortType sort)
            {
                // Convert.ToInt32 reads the property as an integer; only Priority is routed to
                // this method.
                int xValue = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int yValue = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                if (xValue == yValue)
                {
                    return 0;
                }
                if (xValue < yValue)
                {
                    if (sort == SortType.ASC) return -1;
                    if (sort == SortType.DESC) return 1;
                }
                else
                {
                    if (sort == SortType.ASC) return 1;
                    if (sort == SortType.DESC) return -1;
                }
                return 0;
            }
        }
        #endregion

        #region enums
        public enum Priorities
        {
            All = -1,
            Low = 0,
            Medium = 1,
            High = 2
        }

        public enum SortColumns
        {
            Priority = 1,
            ShortDescription = 2,
            Url = 3
        }

        public enum SortType
        {
            ASC = 0,
            DESC = 1
        }
        #endregion
    }
}
