/*
 * Keeps a school's featured search links, each with a priority, a title, an address and
 * comma-separated keywords, and turns lists of them into XML for the search data provider. Saving
 * goes through FeaturedLinkSave, which rebuilds KeywordXML first and then creates or updates
 * depending on whether the link already has a positive id. FeatureLinksPrioritySave writes the
 * priorities of many links in one batch. Lookups fill objects from provider results, and search
 * accepts either raw text or an already parsed cQueryParser. The nested comparer sorts lists in
 * memory using the SortColumns and SortType enums.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using nBusObjInterfaces = quateBex.nBusObjInterfaces;
using System.Xml;

namespace sellaRel.nSearch
{
    [Serializable]
    [DataContract]
    public class cFeaturedLink : BaseObj, nBusObjInterfaces.nSearch.IFeaturedLink
    {
        /// <summary>
        /// Member names must match cFeaturedLink property names, because the comparer looks
        /// properties up through reflection by the enum member's name.
        /// </summary>
        public enum SortColumns
        {
            Priority = 1,
            ShortDescription = 2,
            Url = 3,
        }

        public enum SortType
        {
            ASC = 0,
            DESC = 1
        }

        public enum Priorities
        {
            All = -1,
            Low = 0,
            Medium = 1,
            High = 2
        }

        [DataMember]
        [DALColumn("search_link_id")]
        public int FeaturedLinkID { get; set; }

        /// <summary>
        /// Has no DALColumn attribute. GetPriorityXML writes it out, and the comparer sorts on it
        /// as an integer.
        /// </summary>
        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("link_url")]
        public string Url { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("search_words")]
        public string Keywords { get; set; }

        /// <summary>
        /// Rebuilt from Keywords by BuildKeywordXML on every FeaturedLinkSave. It is an empty
        /// string when Keywords is null or empty.
        /// </summary>
        public string KeywordXML { get; set; }

        /// <summary>
        /// Create and update make the same FeaturedLinkSave provider call with the whole object.
        /// The provider is chosen by _school_id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            ((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(this._school_id.Value))).FeaturedLinkSave(this, loggedInUserId);
            return 0; //automatic increment 
        }


        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(this._school_id.Value))).FeaturedLinkDelete(this.FeaturedLinkID, loggedInUserId);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(this._school_id.Value))).FeaturedLinkSave(this, loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Deletes a featured link
        /// </summary>
        public void FeaturedLinkDelete()
        {
            // Passes last_modify_user_id, cast to int, as the acting user, so it must be set
            // before this is called.
            this.DeleteObject((int)this.last_modify_user_id);
        }

        /// <summary>
        /// Saves a featured link
        /// </summary>
        public void FeaturedLinkSave()
        {
            // Runs before either branch so the saved object always carries keyword XML that
            // matches Keywords.
            this.BuildKeywordXML();
            if (this.FeaturedLinkID > 0)
            {
                this.UpdateObject((int)this.last_modify_user_id);
            }
            else
            {
                // Any id of zero or below counts as new and is replaced with cNull.NullInteger
                // before CreateObject.
                this.FeaturedLinkID = quateBex.cNull.NullInteger;
                this.CreateObject((int)this.last_modify_user_id);
            }
        }
        public static void FeatureLinksPrioritySave(int schoolID, List<cFeaturedLink> links, int lastModifyUserID)
        {
            // All links reach the provider in a single XML call; GetPriorityXML defines its shape.
            string priorityXML = GetPriorityXML(links);
            ((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(schoolID))).FeaturedLinksPrioritySave(priorityXML, lastModifyUserID);
        }

        /// <summary>
        /// Returns all featured links ordered by priority and if the priorties are the same then the links are ordered alphabetically desc.
        /// </summary>
        /// <param name="schoolID">school id</param>
        /// <param name="userID">user id</param>
        /// <returns>list of featured links ordered by priority</returns>
        public static List<cFeaturedLink> FeaturedLinksGet(int schoolID, int userID, int priority, string keywords)
        {
            return cCBO.FillList<cFeaturedLink>(((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(schoolID))).FeaturedLinksGet(userID, priority, keywords));
        }


        /// <summary>
        /// Returns the featured link object for the provided id
        /// </summary>
        /// <param name="schoolID">school id</param>
        /// <param name="userID">user id</param>
        /// <param name="featuredLinkID">featured link id</param>
        /// <returns>cFeaturedLink object</returns>
        public static cFeaturedLink FeaturedLinkGet(int schoolID, int userID, int featuredLinkID)
        {
            return cCBO.FillType<cFeaturedLink>(((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(schoolID))).FeaturedLinkGet(userID, featuredLinkID));
        }

        /// <summary>
        /// Returns a list of featured links afer all security checks and trimmings are applied to search.
        /// </summary>
        /// <param name="schoolID">school id</param>
        /// <param name="queryString">unparsed search</param>
        /// <returns>list of featured links</returns>
        public static List<cFeaturedLink> FeaturedLinkSearchGet(int schoolID, string queryString)
        {
            // Null or empty text returns null without parsing or touching the database, so callers
            // must handle a null result as well as an empty list.
            if (string.IsNullOrEmpty(queryString))
                return null;

            var parser = new cQueryParser(queryString);

            return FeaturedLinkSearchGet(schoolID, parser);
        }


        public static List<cFeaturedLink> FeaturedLinkSearchGet(int schoolID, cQueryParser queryParser)
        {
            // A null parser also returns null instead of querying.
            if (queryParser == null)
                return null;

            // The provider searches with the XML produced by the parser's QueryXml.
            return cCBO.FillList<cFeaturedLink>(((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(schoolID))).FeaturedLinkSearchGet(queryParser.QueryXml()));
        }

        /// <summary>
        /// Writes one link element per item with its id and priority, in list order. Links with ids
        /// 4 and 9 at priorities 2 and 0 give a links root with two link elements carrying those
        /// pairs. A null list throws NullReferenceException at the loop, and an empty one gives a
        /// bare links element.
        /// </summary>
        private static string GetPriorityXML(List<cFeaturedLink> links)
        {
            var s = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            StringBuilder sb = new StringBuilder("");
            using (var xw = XmlWriter.Create(sb, s))
            {
                xw.WriteStartDocument();
                xw.WriteStartElement("links");
                foreach (var link in links)
                {
                    xw.WriteStartElement("link");
                    xw.WriteAttributeString("search_link_id", link.FeaturedLinkID.ToString());
                    xw.WriteAttributeString("priority", link.Priority.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// generate xml for keywords for the search system
        /// </summary>
        private void BuildKeywordXML()
        {
            // Splits on commas, trims each piece and skips blank ones, so the Keywords "a, ,b"
            // produce word elements for a and b only. Duplicate words are kept. Null or empty
            // Keywords set KeywordXML to an empty string instead.
            if (!string.IsNullOrEmpty(this.Keywords))
            {
                var s = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
                StringBuilder sb = new StringBuilder("");
                using (var xw = XmlWriter.Create(sb, s))
                {
                    xw.WriteStartDocument();
                    xw.WriteStartElement("words");

                    // The expression yields a one-element character array holding the comma.
                    foreach (string keyword in this.Keywords.Split(','.ToString().ToCharArray()))
                    {
                        if (keyword.Trim().Length > 0)
                        {
                            xw.WriteStartElement("word");
                            xw.WriteAttributeString("search_word", keyword.Trim());
                            xw.WriteEndElement();
                        }
                    }
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                    xw.Close();
                }
                this.KeywordXML = sb.ToString();
            }
            else
                this.KeywordXML = string.Empty;
        }

        /// <summary>
        /// Comparer for sorting search results
        /// </summary>
        public class FeaturedLinkComparer : System.Collections.Generic.IComparer<cFeaturedLink>
        {
            /// <summary>
            /// Direction and column are fixed at construction and used by every Compare call.
            /// </summary>
            private SortType lSort;
            private SortColumns lProperty;
            public FeaturedLinkComparer(SortColumns sortColumn, SortType sort)
            {
                this.lSort = sort;
                this.lProperty = sortColumn;
            }

            public int Compare(cFeaturedLink x, cFeaturedLink y)
            {
                return this.Compare(x, y, this.lProperty, this.lSort);
            }

            private int Compare(cFeaturedLink x, cFeaturedLink y, SortColumns column, SortType sort)
            {
                switch (column)
                {
                    // Priority is compared as a number. Ties fall back to ShortDescription
                    // ascending, whatever direction was requested. With Priority DESC, the links
                    // (2,b), (2,a) and (1,z) sort as (2,a), (2,b), (1,z).
                    case SortColumns.Priority:
                        int r = this.CompareInteger(x, y, column, sort);
                        return r == 0 ? this.Compare(x, y, SortColumns.ShortDescription, SortType.ASC) : r;
                    default:
                        // Other columns are read through reflection by the enum name and compared
                        // lowercased, so Url and ShortDescription sort without regard to case. A
                        // null property value throws NullReferenceException at ToString.
                        string xval = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString().ToLower();
                        string yval = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString().ToLower();
                        if (xval == yval)
                            return 0;
                        // string.CompareTo uses the current culture, so the order follows that
                        // culture's rules.
                        if (xval.CompareTo(yval) < 0)
                        {
                            if (sort == SortType.ASC)
                                return -1;
                            else if (sort == SortType.DESC)
                                return 1;
                        }
                        else
                        {
                            if (sort == SortType.ASC)
                                return 1;
                            else if (sort == SortType.DESC)
                                return -1;
                        }
                        break;
                }
                // Reached only when sort is neither ASC nor DESC, and then the two links compare
                // as equal.
                return 0;
            }
            private int CompareInteger(cFeaturedLink x, cFeaturedLink y, SortColumns column, SortType sort)
            {
                // Reads the property by the enum name and converts it with Convert.ToInt32, so
                // only numeric columns such as Priority belong here.
                int xval = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int yval = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));
                if (xval == yval)
                    return 0;
                if (xval < yval)
                {
                    if (sort == SortType.ASC)
                        return -1;
                    else if (sort == SortType.DESC)
                        return 1;
                }
                else
                {
                    if (sort == SortType.ASC)
                        return 1;
                    else if (sort == SortType.DESC)
                        return -1;
                }
                return 0;
            }
        }
    }
}
