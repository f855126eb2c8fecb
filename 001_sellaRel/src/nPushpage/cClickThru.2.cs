/*
 * Models the click-throughs of a push page content region. Each cClickThru carries a list of
 * content items (cClickThruData) and a list of named arguments (cClickThruOption), and each of
 * these types is loaded by template issue through the school's data provider. Lookups scan the
 * lists in order and return the first match or null. UpdateOption inserts or overwrites an option
 * by name, GetDataXML serializes the content list into a content_data fragment, and
 * GetNextClickThruDataSortOrder gives the sort value for appending content.
 */
using System.Collections.Generic;
using System.Text;
using clEnum;
using System.Data.SqlClient;
using System.IO;
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces.Administration;
using System.Xml;
using System.Xml.Serialization;
using quateBex.nDalInterfaces;
using sellaRel.Administration;
namespace sellaRel.nPushpage
{
    public class cClickThru : BaseObj
    {
        int _ClickThruID;
        int _ClickThruIndex;
        int _ContentRegionID;
        cEnum.ContentEnum _ContentType;
        List<cClickThruData> _Data;
        List<cClickThruOption> _Options;

        [DALColumn("ti_cr_ct_id")]
        public int ClickThruID
        {
            get { return _ClickThruID; }
            set { _ClickThruID = value; }
        }

        [DALColumn("click_thru_index")]
        public int ClickThruIndex
        {
            get { return _ClickThruIndex; }
            set { _ClickThruIndex = value; }
        }

        [DALColumn("ti_cr_id")]
        public int ContentRegionID
        {
            get { return _ContentRegionID; }
            set { _ContentRegionID = value; }
        }

        [DALColumn("content_type")]
        public cEnum.ContentEnum ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        /// <summary>
        /// This property has no column attribute and may be null; every method below checks for
        /// null before scanning it.
        /// </summary>
        public List<cClickThruData> Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public List<cClickThruOption> Options
        {
            get { return _Options; }
            set { _Options = value; }
        }

        public static List<cClickThru> PushpageClickThrusGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillList<cClickThru>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageClickThrusGet(TemplateIssueID));
        }

        /// <summary>
        /// Scans the list in order and returns true at the first item whose ContentIndexID matches;
        /// a null or empty list gives false.
        /// </summary>
        public bool HasClickThruData(int ContentIndexID)
        {
            bool bReturn = false;

            if ((Data != null) && (Data.Count > 0))
            {
                foreach (cClickThruData item in Data)
                {
                    if (item.ContentIndexID == ContentIndexID)
                    {
                        bReturn = true;
                        break;
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Uses the same scan as HasClickThruData but returns the first matching item, or null when
        /// nothing matches.
        /// </summary>
        public cClickThruData FindClickThruData(int ContentIndexID)
        {
            cClickThruData data = null;

            if ((Data != null) && (Data.Count > 0))
            {
                foreach (cClickThruData item in Data)
                {
                    if (item.ContentIndexID == ContentIndexID)
                    {
                        data = item;
                        break;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Returns an empty string when Data is null or empty; otherwise it writes one content
        /// element per item in list order. Example: items (id 4, sort 1) and (id 9, sort 2) give a
        /// content_data element holding two content elements with pk 4 and 9, sort_order 1 and 2,
        /// and lock_level 0.
        /// </summary>
        public string GetDataXML()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // No XML declaration is written, so the result is a bare fragment that can be embedded
            // in other text.
            settings.OmitXmlDeclaration = true;
            StringBuilder sbXML = new StringBuilder(string.Empty);

            if ((Data != null) && (Data.Count > 0))
            {
                XmlWriter xw = XmlWriter.Create(sbXML, settings);
                xw.WriteStartElement("content_data");

                foreach (cClickThruData item in Data)
                {
                    xw.WriteStartElement("content");
                    xw.WriteAttributeString("pk", item.ContentIndexID.ToString());
                    xw.WriteAttributeString("sort_order", item.ContentSort.ToString());
                    // Every item is written with lock level 0, whatever its data holds.
                    xw.WriteAttributeString("lock_level", "0");
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
                // Closing flushes the writer into sbXML; without this the builder could lack the
                // end of the output.
                xw.Close();
            }

            return sbXML.ToString();
        }

        /// <summary>
        /// Matches ArgRef by ordinal, case-sensitive string equality. Returns null for a null or
        /// empty list or when nothing matches.
        /// </summary>
        public cClickThruOption FindOption(string ArgRef)
        {
            cClickThruOption option = null;

            if ((Options != null) && (Options.Count > 0))
            {
                foreach (cClickThruOption item in Options)
                {
                    if (item.ArgRef == ArgRef)
                    {
                        option = item;
                        break;
                    }
                }
            }

            return option;
        }

        /// <summary>
        /// Creates the list if needed, reuses an existing option with the same ArgRef or appends a
        /// new one, then sets both values. Calling it twice with the same ArgRef leaves one option
        /// holding the later value.
        /// </summary>
        public void UpdateOption(string ArgRef, string ArgValue)
        {
            if (Options == null)
            {
                Options = new List<cClickThruOption>();
            }

            cClickThruOption option = FindOption(ArgRef);
            if (option == null)
            {
                option = new cClickThruOption();
                Options.Add(option);
            }

            option.ArgRef = ArgRef;
            option.ArgValue = ArgValue;
        }

        /// <summary>
        /// Returns the highest ContentSort plus one, counting up from 0. Example: sorts 2 and 5
        /// give 6. A null or empty list gives 1, and so does a list whose sorts are all zero or
        /// negative.
        /// </summary>
        public int GetNextClickThruDataSortOrder()
        {
            int iReturn = 0;

            if ((Data != null) && (Data.Count > 0))
            {
                foreach (cClickThruData item in Data)
                {
                    if (item.ContentSort > iReturn)
                    {
                        iReturn = item.ContentSort;
                    }
                }
            }

            return iReturn + 1;
        }
    }

    /// <summary>
    /// One content item attached to a click-through, identified by content id and ordered by
    /// ContentSort.
    /// </summary>
    public class cClickThruData : BaseObj
    {
        int _ClickThruID;
        int _ClickThruIndex;
        int _ContentRegionID;
        int _ContentIndexID;
        int _ContentSort;

        [DALColumn("ti_cr_ct_id")]
        public int ClickThruID
        {
            get { return _ClickThruID; }
            set { _ClickThruID = value; }
        }

        [DALColumn("click_thru_index")]
        public int ClickThruIndex
        {
            get { return _ClickThruIndex; }
            set { _ClickThruIndex = value; }
        }

        [DALColumn("ti_cr_id")]
        public int ContentRegionID
        {
            get { return _ContentRegionID; }
            set { _ContentRegionID = value; }
        }

        [DALColumn("content_id")]
        public int ContentIndexID
        {
            get { return _ContentIndexID; }
            set { _ContentIndexID = value; }
        }

        [DALColumn("click_thru_data_sort")]
        public int ContentSort
        {
            get { return _ContentSort; }
            set { _ContentSort = value; }
        }

        /// <summary>
        /// Loads every content row for the template issue as one flat list; the rows are not
        /// grouped by click-through here.
        /// </summary>
        public static List<cClickThruData> PushpageClickThruDataGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillList<cClickThruData>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageClickThruDataGet(TemplateIssueID));
        }
    }

    /// <summary>
    /// A named argument of a click-through; ArgRef is the key that FindOption and UpdateOption
    /// match on.
    /// </summary>
    public class cClickThruOption : BaseObj
    {
        int _ClickThruID;
        int _ClickThruIndex;
        int _ContentRegionID;
        string _ArgRef;
        string _ArgValue;

        [DALColumn("ti_cr_ct_id")]
        public int ClickThruID
        {
            get { return _ClickThruID; }
            set { _ClickThruID = value; }
        }

        [DALColumn("click_thru_index")]
        public int ClickThruIndex
        {
            get { return _ClickThruIndex; }
            set { _ClickThruIndex = value; }
        }

        /// <summary>
        /// This property is mapped from content_region_id, whereas cClickThru and cClickThruData
        /// read ContentRegionID from ti_cr_id.
        /// </summary>
        [DALColumn("content_region_id")]
        public int ContentRegionID
        {
            get { return _ContentRegionID; }
            set { _ContentRegionID = value; }
        }

        [DALColumn("arg_ref")]
        public string ArgRef
        {
            get { return _ArgRef; }
            set { _ArgRef = value; }
        }

        [DALColumn("arg_value")]
        public string ArgValue
        {
            get { return _ArgValue; }
            set { _ArgValue = value; }
        }

        /// <summary>
        /// Loads every option row for the template issue as one flat list.
        /// </summary>
        public static List<cClickThruOption> PushpageClickThruOptionsGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillList<cClickThruOption>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageClickThruOptionsGet(TemplateIssueID));
        }
    }
}
