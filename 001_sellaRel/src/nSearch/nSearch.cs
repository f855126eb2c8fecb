/*
 * Splits a free-text search into four term groups (required words, one quoted phrase, OR
 * alternatives and excluded words), then uses them to query the search provider and present the
 * results. cQueryParser fills the groups in ParseQuery. FullQuery renders them back as query text
 * and QueryXml as the XML the provider receives, while HightlightText and ShortenText use the same
 * groups to mark and trim result text. cSearchResult.SearchResultsGet sends QueryXml to the
 * school's provider, can log both renderings with the hit count, and stamps the school id on each
 * row so ImageFileUrl can build paths. cSuggestWord passes a query of at least three characters to
 * the provider's word suggestions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDALExceptions;
using sellaRel.nBlConstants;
using clEnum;
using Microsoft.VisualBasic;

namespace sellaRel.nSearch
{
    /// <summary>
    /// Each group is held as space-separated words and is replaced on every ParseQuery call, so an
    /// instance reflects only its most recent query.
    /// </summary>
    public class cQueryParser
    {
        /// <summary>
        /// Every setter below routes through CleanWords, so asterisks are stripped even from the +=
        /// appends that ParseQuery makes to NoneWords.
        /// </summary>
        private string _AllWords;
        public string AllWords
        {
            get { return _AllWords; }
            set { _AllWords = CleanWords(value); }
        }

        private string _ExactPhrase;
        public string ExactPhrase
        {
            get { return _ExactPhrase; }
            set { _ExactPhrase = CleanWords(value); }
        }

        private string _OrWords;
        public string OrWords
        {
            get { return _OrWords; }
            set { _OrWords = CleanWords(value); }
        }

        private string _NoneWords;
        public string NoneWords
        {
            get { return _NoneWords; }
            set { _NoneWords = CleanWords(value); }
        }

        /// <summary>
        /// Set by ParseQuery; it is empty unless the whole query was a lone asterisk.
        /// </summary>
        private string _ErrorMessage;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
        }

        /// <summary>
        /// Parses at once, so the groups are ready as soon as the object exists; SearchQuery must
        /// not be null because ParseQuery calls Trim on it.
        /// </summary>
        public cQueryParser(string SearchQuery)
        {
            ParseQuery(SearchQuery);
        }

        /// <summary>
        /// Peels groups off a working copy in a fixed order: the quoted phrase first, so dashes or
        /// " or " inside quotes stay in the phrase, then dash words, then lone symbols, then the OR
        /// run, and whatever is left becomes AllWords. Example: 'red "big box" -old apple or pear
        /// tree' gives ExactPhrase 'big box', NoneWords 'old', OrWords 'apple pear', and AllWords
        /// 'red' and 'tree' separated by three spaces.
        /// </summary>
        public void ParseQuery(string SearchQuery)
        {
            string sTemp = SearchQuery;
            _ErrorMessage = string.Empty;

            // Check for single asterisk
            if (sTemp.Trim() == "*") {
                // An emptied text leaves every group empty, so FullQuery returns "" and
                // SearchResultsGet returns without querying.
                sTemp = string.Empty;
                _ErrorMessage = "\"*\" is not a valid search character.";
            }

            // Cleared first because the dash loop appends to NoneWords; without this, a reused
            // parser would keep terms from its previous query.
            AllWords = string.Empty;
            ExactPhrase = string.Empty;
            OrWords = string.Empty;
            NoneWords = string.Empty;

            // Check for and remove exact phrases
            Match oMatch = Regex.Match(sTemp, "\"([^\"]*)\"");
            // Only the first quoted span is taken. Its inner text becomes ExactPhrase, and every
            // copy of the whole quoted match is removed from the text; a lone unmatched quote
            // stays in the text.
            if (oMatch != null && oMatch.Success)
            {
                ExactPhrase = oMatch.Groups[1].Value;
                sTemp = sTemp.Replace(oMatch.Value, "");
            }

            // Check for and remove words starting with dash
            foreach (Match oForeachMatch in Regex.Matches(sTemp, @"\s-\S*"))
            {
                // The pattern needs whitespace before the dash, so a dash word at the very start
                // of the query is not excluded; a bare " -" carries no word and is skipped.
                if (oForeachMatch.Value != " -")
                {
                    if (!string.IsNullOrEmpty(NoneWords))
                    {
                        NoneWords += " ";
                    }

                    // Strips the marker, so " -old" adds "old".
                    NoneWords += oForeachMatch.Value.Replace(" -", "");
                    // The matches were collected from the text as it was before the loop, so
                    // reassigning sTemp does not disturb the iteration. The (?!\S) guard removes "
                    // -old" only where the word ends, which leaves " -older" intact.
                    sTemp = Regex.Replace(sTemp, Regex.Escape(oForeachMatch.Value) + @"(?!\S)", "");
                }
            }


            // Remove single non-alphanumeric characters standing between spaces
            sTemp = Regex.Replace(sTemp, @" [^a-zA-Z0-9$ ] ", " ", RegexOptions.Multiline | RegexOptions.IgnoreCase);

            string sBeforeOR;
            string sOR;
            string sAfterOR;
            string[] sSplit;
            // The OR run spans from the word before the first " or " to the word after the last
            // one, matched case-insensitively. Example: for 'red apple or pear or plum tree', iOR1
            // is 9 and iOR2 is 17. sBeforeOR 'red apple ' yields 'apple', sOR is ' or pear or ',
            // and sAfterOR 'plum tree' yields 'plum'.
            if (sTemp.ToLower().IndexOf(" or ") > -1)
            {
                int iOR1 = sTemp.ToLower().IndexOf(" or ");
                int iOR2 = sTemp.ToLower().LastIndexOf(" or ");

                // Keeps the space after the preceding word. After trimming, the last token is that
                // word, or empty when " or " opens the remaining text.
                sBeforeOR = sTemp.Substring(0, iOR1 + 1);
                // The length (4 + iOR2) - iOR1 reaches through the final " or ", so with a single
                // OR this is just " or ".
                sOR = sTemp.Substring(iOR1, (4 + iOR2) - (iOR1));
                sAfterOR = sTemp.Substring(iOR2 + 4);

                if (!string.IsNullOrEmpty(sBeforeOR))
                {
                    sSplit = sBeforeOR.Trim().Split(' ');
                    sBeforeOR = sSplit[sSplit.Length - 1];
                }

                if (!string.IsNullOrEmpty(sAfterOR))
                {
                    sSplit = sAfterOR.Trim().Split(' ');
                    sAfterOR = sSplit[0];
                }

                OrWords = sBeforeOR + sOR + sAfterOR;
                // The removal uses the text before the ORs are stripped, so it still matches what
                // sits in sTemp.
                sTemp = sTemp.Replace(OrWords, "");

                OrWords = Regex.Replace(OrWords, @"\sOR\s", " ", RegexOptions.IgnoreCase);
                // Example: "x or or y" becomes "x or y" after the first pass, because the space
                // between the two ORs is consumed by the first match; the second pass gives "x y".
                OrWords = Regex.Replace(OrWords, @"\sOR\s", " ", RegexOptions.IgnoreCase); //RepalceAll doesn't handle odd number ends - " or test or test or"
            }

            // The leftover may contain runs of spaces; QueryXml, HightlightText and ShortenText
            // skip the empty tokens these runs produce.
            AllWords = sTemp.Trim();
        }

        /// <summary>
        /// Query String sent to the search engine
        /// </summary>
        /// <returns></returns>
        public string FullQuery()
        {
            // Rebuilds query text in a fixed order: required words, the quoted phrase, OR words
            // joined by " OR ", then each excluded word with a leading "-". Example: 'red', 'big
            // box', 'apple pear' and 'old' give 'red "big box" apple OR pear -old'. Callers treat
            // the "" returned for all-empty groups as no query.
            string sQuery = string.Empty;

            if (!string.IsNullOrEmpty(AllWords))
            {
                sQuery = AllWords;
            }

            if (!string.IsNullOrEmpty(ExactPhrase))
            {
                if (!string.IsNullOrEmpty(sQuery)) sQuery += " ";
                sQuery += "\"" + ExactPhrase + "\"";
            }

            if (!string.IsNullOrEmpty(OrWords))
            {
                if (!string.IsNullOrEmpty(sQuery))
                {
                    sQuery += " ";
                }

                sQuery += OrWords.Replace(" ", " OR ");
            }

            if (!string.IsNullOrEmpty(NoneWords))
            {
                if (!string.IsNullOrEmpty(sQuery)) sQuery += " ";
                sQuery += "-" + NoneWords.Replace(" ", " -");
            }

            return sQuery;
        }

        /// <summary>
        /// Query String sent to the search engine
        /// </summary>
        /// <returns></returns>
        public string QueryXml()
        {
            // Writes one <type> element per non-empty group, with t set to "a", "e", "o" or "n",
            // each holding a <w v=...> element per word; the phrase is a single <w>. Example: 'red
            // apple or pear' yields <search><type t="a"><w v="red" /></type><type t="o"><w
            // v="apple" /><w v="pear" /></type></search>.
            XmlWriterSettings oSettings = new XmlWriterSettings();
            // Makes the writer throw on characters that XML does not allow, rather than emit them.
            oSettings.CheckCharacters = true;
            oSettings.CloseOutput = true;
            oSettings.OmitXmlDeclaration = true;

            System.Text.StringBuilder oBuilder = new System.Text.StringBuilder(string.Empty);
            XmlWriter oXmlWriter = XmlWriter.Create(oBuilder, oSettings);
            oXmlWriter.WriteStartElement("search");

            if (!string.IsNullOrEmpty(AllWords))
            {
                oXmlWriter.WriteStartElement("type");
                oXmlWriter.WriteAttributeString("t", "a");

                foreach (string sWord in AllWords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    oXmlWriter.WriteStartElement("w");
                    oXmlWriter.WriteAttributeString("v", sWord);
                    oXmlWriter.WriteEndElement();
                }

                oXmlWriter.WriteEndElement();
            }

            if (!string.IsNullOrEmpty(ExactPhrase))
            {
                oXmlWriter.WriteStartElement("type");
                oXmlWriter.WriteAttributeString("t", "e");
                oXmlWriter.WriteStartElement("w");
                oXmlWriter.WriteAttributeString("v", ExactPhrase);
                oXmlWriter.WriteEndElement();
                oXmlWriter.WriteEndElement();
            }

            if (!string.IsNullOrEmpty(OrWords))
            {
                oXmlWriter.WriteStartElement("type");
                oXmlWriter.WriteAttributeString("t", "o");

                foreach (string sWord in OrWords.Split(' '))
                {
                    oXmlWriter.WriteStartElement("w");
                    oXmlWriter.WriteAttributeString("v", sWord);
                    oXmlWriter.WriteEndElement();
                }

                oXmlWriter.WriteEndElement();
            }

            if (!string.IsNullOrEmpty(NoneWords))
            {
                oXmlWriter.WriteStartElement("type");
                oXmlWriter.WriteAttributeString("t", "n");

                foreach (string sWord in NoneWords.Split(' '))
                {
                    oXmlWriter.WriteStartElement("w");
                    oXmlWriter.WriteAttributeString("v", sWord);
                    oXmlWriter.WriteEndElement();
                }

                oXmlWriter.WriteEndElement();
            }

            oXmlWriter.WriteEndElement();
            // Close flushes the writer into oBuilder; reading the builder earlier could return
            // incomplete XML.
            oXmlWriter.Close();

            return oBuilder.ToString();
        }

        private string CleanWords(string input)
        {
            // Removes every asterisk, so "cat*" becomes "cat"; input must not be null.
            return input.Replace("*", "");
        }

        /// <summary>
        /// Highlight the given text with the bold tag
        /// </summary>
        /// <param name="input">Text to highlight</param>
        /// <returns></returns>
        public string HightlightText(string input)
        {
            // Wraps each case-insensitive hit in <b>…</b>, and $1 keeps the text's own casing. The
            // lookahead (?![^<]*>) rejects a hit that is followed by '>' with no '<' in between,
            // meaning text inside a tag. Example: word 'cat' and text 'Cat <a href="cat">' give
            // '<b>Cat</b> <a href="cat">'.
            string sReturn = input;
            string sWord;

            // Split out words
            if (!string.IsNullOrEmpty(AllWords))
            {
                // "b" is highlighted here once and skipped in the loop below, so it is applied a
                // single time however often it is listed.
                string b_pattern = @"(?![^<]*>)(" + Regex.Escape("b") + ")";
                if (AllWords.Split(' ').Any(w => w.ToLower() == "b"))
                    sReturn = Regex.Replace(sReturn, b_pattern, "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);

                foreach (string word in AllWords.Split(' '))
                {
                    sWord = word;

                    // The split keeps empty tokens from space runs, and the length check skips
                    // them.
                    if (sWord.ToLower() != "b" && sWord.Length > 0)
                    {
                        string pattern = @"(?![^<]*>)(" + Regex.Escape(sWord) + ")";
                        sReturn = Regex.Replace(sReturn, pattern, "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    }
                }
            }

            if (!string.IsNullOrEmpty(OrWords))
            {
                var b_pattern = @"(?![^<]*>)(" + Regex.Escape("b") + ")";
                if (OrWords.Split(' ').Any(w => w.ToLower() == "b"))
                    sReturn = Regex.Replace(sReturn, b_pattern, "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);

                foreach (string word in OrWords.Split(' '))
                {
                    sWord = word;
                    if (sWord.ToLower() != "b" && sWord.Length > 0)
                    {
                        string pattern = @"(?![^<]*>)(" + Regex.Escape(sWord) + ")";
                        sReturn = Regex.Replace(sReturn, pattern, "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    }
                }
            }

            if (!string.IsNullOrEmpty(ExactPhrase))
            {
                // The phrase is matched as one whole string, after the single words.
                var pattern = @"(?![^<]*>)(" + Regex.Escape(ExactPhrase) + ")";
                sReturn = Regex.Replace(sReturn, pattern, "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            }
            return sReturn;
        }

        public string ShortenText(string input)
        {
            // Builds a plain-text excerpt of about 300 characters around the first search hit.
            string sReturn = input;
            int iIndex = -1;
            // Tags become spaces before searching, so tag text cannot count as a hit; whitespace
            // runs then collapse to single spaces.
            sReturn = Regex.Replace(sReturn, @"<.*?>", " ", RegexOptions.Multiline);
            sReturn = sReturn.Replace("&nbsp;", " ");
            sReturn = Regex.Replace(sReturn, @"\s{2,}", " ", RegexOptions.Multiline);

            string sWord;

            // Split out words
            if (!string.IsNullOrEmpty(AllWords))
            {
                // Takes the first word in list order that occurs anywhere in the text, as a
                // case-insensitive substring, so "cat" also hits "catalog".
                foreach (string word in AllWords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    sWord = word;
                    iIndex = sReturn.ToLower().IndexOf(sWord.ToLower());
                    if (iIndex > -1)
                    {
                        break;
                    }
                }
            }

            // OR words, and then the phrase, are tried only when nothing earlier matched.
            if (iIndex == -1)
            {
                if (!string.IsNullOrEmpty(OrWords))
                {
                    foreach (string word in OrWords.Split(' '))
                    {
                        sWord = word;
                        iIndex = sReturn.ToLower().IndexOf(sWord.ToLower());
                        if (iIndex > -1)
                        {
                            break;
                        }
                    }
                }
            }



            if (iIndex == -1)
            {
                if (!string.IsNullOrEmpty(ExactPhrase))
                {
                    iIndex = sReturn.ToLower().IndexOf(ExactPhrase.ToLower());
                }
            }

            int iMax = 300;

            // Example with 1000 characters: a hit at 400 keeps the text from position 350 behind
            // "... ", cuts it to 300 characters and appends " ...". A hit at 20, or no hit (-1),
            // keeps the start of the text. A hit at 800, past 700, takes "..." plus the last 300
            // characters, and this 303-character result is then cut to 300 and given " ...". Text
            // of 300 characters or fewer comes back cleaned but uncut.
            if (sReturn.Length > iMax)
            {
                if (iIndex > sReturn.Length - iMax)
                {
                    sReturn = "..." + Strings.Right(sReturn, iMax);
                }
                else if (iIndex > 50)
                {
                    sReturn = "... " + sReturn.Substring(iIndex - 50);
                }

                if (sReturn.Length > iMax)
                {
                    sReturn = Strings.Left(sReturn, iMax) + " ...";
                }
            }
            return sReturn;
        }
    }

    /// <summary>
    /// One row returned by the search provider; each DALColumn attribute names the result column
    /// its property is filled from.
    /// </summary>
    public class cSearchResult : BaseObj
    {
        private int _ItemKey;
        [DALColumn("obj_key")]
        public int ItemKey
        {
            get { return _ItemKey; }
            set { _ItemKey = value; }
        }

        private int _TotalResultCount;
        /// <summary>
        /// SearchResultsGet logs the first row's value as the overall hit count.
        /// </summary>
        [DALColumn("total_count")]
        public int TotalResultCount
        {
            get { return _TotalResultCount; }
            set { _TotalResultCount = value; }
        }

        private int _ItemIndex;
        [DALColumn("object_number")]
        public int ItemIndex
        {
            get { return _ItemIndex; }
            set { _ItemIndex = value; }
        }

        private int _ContentID;
        [DALColumn("content_id")]
        public int ContentID
        {
            get { return _ContentID; }
            set { _ContentID = value; }
        }

        private int _ContentResultCount;
        [DALColumn("total_rows")]
        public int ContentResultCount
        {
            get { return _ContentResultCount; }
            set { _ContentResultCount = value; }
        }

        private int _ContentItemIndex;
        [DALColumn("seq")]
        public int ContentItemIndex
        {
            get { return _ContentItemIndex; }
            set { _ContentItemIndex = value; }
        }

        private int _ItemDetailID;
        [DALColumn("search_full_item_id")]
        public int ItemDetailID
        {
            get { return _ItemDetailID; }
            set { _ItemDetailID = value; }
        }

        private string _Field0;
        [DALColumn("field_0")]
        public string Field0
        {
            get { return _Field0; }
            set { _Field0 = value; }
        }

        private string _Field1;
        [DALColumn("field_1")]
        public string Field1
        {
            get { return _Field1; }
            set { _Field1 = value; }
        }

        private string _Field2;
        [DALColumn("field_2")]
        public string Field2
        {
            get { return _Field2; }
            set { _Field2 = value; }
        }

        private string _Field3;
        [DALColumn("field_3")]
        public string Field3
        {
            get { return _Field3; }
            set { _Field3 = value; }
        }

        private string _Field4;
        [DALColumn("field_4")]
        public string Field4
        {
            get { return _Field4; }
            set { _Field4 = value; }
        }

        private DateTime? _PublishDate;
        [DALColumn("publish_date")]
        public DateTime? PublishDate
        {
            get { return _PublishDate; }
            set { _PublishDate = value; }
        }

        private DateTime? _ExpireDate;
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return _ExpireDate; }
            set { _ExpireDate = value; }
        }

        private string _ImageFilename;
        [DALColumn("filename")]
        public string ImageFilename
        {
            get { return _ImageFilename; }
            set { _ImageFilename = value; }
        }

        /// <summary>
        /// Empty names, names containing "/999/" and names starting with "/" are returned as
        /// stored. Otherwise news items and photo albums get a /ftpimages/{school_id}/news/ or
        /// /photo/ prefix, using the school_id that SearchResultsGet assigns. Example: school 12, a
        /// news item and "a.jpg" give "/ftpimages/12/news/a.jpg".
        /// </summary>
        public string ImageFileUrl
        {
            get
            {
                if (string.IsNullOrEmpty(ImageFilename)
                    || ImageFilename.Contains("/999/")
                    || ImageFilename.StartsWith("/"))
                {
                    return ImageFilename;
                }

                switch ((cEnum.ContentEnum)ContentID)
                {
                    case cEnum.ContentEnum.NewsItems:
                        return "/ftpimages/" + school_id + "/news/" + ImageFilename;
                    case cEnum.ContentEnum.PhotoAlbums:
                        return "/ftpimages/" + school_id + "/photo/" + ImageFilename;
                    default:
                        return ImageFilename;
                }
            }
        }

        
        private int _ImageWidth;
        [DALColumn("width")]
        public int ImageWidth
        {
            get { return _ImageWidth; }
            set { _ImageWidth = value; }
        }

        private int _ImageHeight;
        [DALColumn("height")]
        public int ImageHeight
        {
            get { return _ImageHeight; }
            set { _ImageHeight = value; }
        }

        private string _PageData;
        [DALColumn("page_data")]
        public string PageData
        {
            get { return _PageData; }
            set { _PageData = value; }
        }

        private int _AlbumID;
        [DALColumn("album_id")]
        public int AlbumID
        {
            get { return _AlbumID; }
            set { _AlbumID = value; }
        }

        private string _AlbumName;
        [DALColumn("album_name")]
        public string AlbumName
        {
            get { return _AlbumName; }
            set { _AlbumName = value; }
        }
        private int _AssociationID;
        [DALColumn("association_id")]
        public int AssociationID
        {
            get { return _AssociationID; }
            set { _AssociationID = value; }
        }

        private bool _PublishGroupToUser;
        [DALColumn("publish_group_to_user")]
        public bool PublishGroupToUser
        {
            get { return _PublishGroupToUser; }
            set { _PublishGroupToUser = value; }
        }

        private string _CategoryGroupName;
        [DALColumn("content_group_category")]
        public string CategoryGroupName
        {
            get { return _CategoryGroupName; }
            set { _CategoryGroupName = value; }
        }
        /// <summary>
        /// " | " and " | ..." count as empty; otherwise the result is true when a '|' appears after
        /// the first character. Example: "Gym | Library" has '|' at index 4, so true; "Gym" gives
        /// false.
        /// </summary>
        public bool MultipleLocations
        {
            get
            {
                var categoryGroupName = _CategoryGroupName ?? string.Empty;
                if (categoryGroupName == " | " || categoryGroupName == " | ...")
                {
                    categoryGroupName = string.Empty;
                }

                return (categoryGroupName.IndexOf('|') > 0);
            }
        }
        /// <summary>
        /// The same two markers give ""; otherwise each " |" becomes ",", so "Gym | Library" reads
        /// "Gym, Library".
        /// </summary>
        public string CategoryGroupNameFormatted
        {
            get
            {
                var categoryGroupString = _CategoryGroupName ?? string.Empty;
                if (categoryGroupString == " | " || categoryGroupString == " | ...")
                {
                    return string.Empty;
                }
                else
                {
                    if (categoryGroupString.Contains(" |"))
                        return categoryGroupString.Replace(" |", ",");
                    else
                        return categoryGroupString;
                }
            }
        }

        private bool _LinkNewBrowser;
        [DALColumn("links_new_browser")]
        public bool LinkNewBrowser
        {
            get { return _LinkNewBrowser; }
            set { _LinkNewBrowser = value; }
        }

        private string _PageCustomUrl;
        [DALColumn("custom_url")]
        public string PageCustomUrl
        {
            get { return _PageCustomUrl; }
            set { _PageCustomUrl = value; }
        }

        private string _PageUrl;
        [DALColumn("page_url")]
        public string PageUrl
        {
            get { return _PageUrl; }
            set { _PageUrl = value; }
        }

        private string _MenuPath;
        [DALColumn("menu_path")]
        public string MenuPath
        {
            get { return _MenuPath; }
            set { _MenuPath = value; }
        }

        /// <summary>
        /// Returns null, not an empty list, for an empty query or one that parses to nothing, such
        /// as "*".
        /// </summary>
        public static List<cSearchResult> SearchResultsGet(int SchoolID, int UserID, cEnum.ContentEnum ContentType, string queryString, string IPAddress, bool LogSearch)
        {
            if (string.IsNullOrEmpty(queryString))
                return null;

            cQueryParser oParser = new cQueryParser(queryString);
            if (string.IsNullOrEmpty(oParser.FullQuery()))
                return null;

            return SearchResultsGet(SchoolID, UserID, ContentType, oParser, IPAddress, LogSearch);
        }

        public static List<cSearchResult> SearchResultsGet(int SchoolID, int UserID, cEnum.ContentEnum ContentType, cQueryParser queryParser, string IPAddress, bool LogSearch)
        {
            // Supplies SiteId null, application "podium", serverLevel 2 and thisYearOnly false.
            return SearchResultsGet(SchoolID, UserID, ContentType, queryParser, IPAddress, LogSearch, null, "podium", 2, false);
        }

        /// <summary>
        /// Unlike the string overload, a null parser or an empty query yields an empty list.
        /// </summary>
        public static List<cSearchResult> SearchResultsGet(int SchoolID, int UserID, cEnum.ContentEnum ContentType, cQueryParser queryParser, string IPAddress, bool LogSearch, int? SiteId, string application, int serverLevel, bool thisYearOnly)
        {
            if (queryParser == null || string.IsNullOrEmpty(queryParser.FullQuery()))
                return new List<cSearchResult>();

            // Execute query
            var oTempResults = cCBO.FillList<cSearchResult>(((IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolID)).SearchResultsGet(UserID, (int)ContentType, queryParser.QueryXml(), SiteId, application, serverLevel, thisYearOnly));

            // Log Search
            if (LogSearch)
            {
                int iResultCount;
                if (oTempResults != null && oTempResults.Count > 0)
                {
                    // The log records the FullQuery text, the XML actually sent and this count,
                    // which is 0 when no rows came back.
                    iResultCount = oTempResults[0].TotalResultCount;
                }
                else
                {
                    iResultCount = 0;
                }
                ((IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolID)).SearchResultsLog(queryParser.FullQuery(), queryParser.QueryXml(), (int)ContentType, iResultCount, IPAddress, UserID);
            }
                
            // Each row needs school_id for ImageFileUrl; a null list is returned as null.
            oTempResults?.ForEach(result => result.school_id = SchoolID);

            return oTempResults;
        }
    }

    public class cSuggestWord
    {
        private string _Word;
        public string Word
        {
            get { return _Word; }
            set { _Word = value; }
        }

        /// <summary>
        /// Throws for null or empty queries and for those under three characters ("ab" throws,
        /// "abc" proceeds) before passing Query and NumberResults to the provider.
        /// </summary>
        public static List<cSuggestWord> SuggestWordsGet(int SchoolId, string Query, int NumberResults)
        {
            if (string.IsNullOrEmpty(Query))
            {
                throw new Exception("Invalid Query");
            }

            if (Query.Length < 3)
            {
                throw new Exception("Invalid Query Length");
            }

            var returnData = ((IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolId)).SuggestWordsGet(Query, NumberResults);

            return cCBO.FillList<cSuggestWord>(returnData);
        }
    }
}
