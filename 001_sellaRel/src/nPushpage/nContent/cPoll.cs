/*
 * Loads poll records for a school's page content through that school's database provider and maps
 * each returned row onto cPoll objects with cCBO.FillList, matching columns by the DALColumn names
 * on the properties. The three overloads select polls by category, by a context label and value,
 * or by the XML data of a click-through. Each one picks the provider with
 * DbProviderFactory.GetDbProvider(SchoolID) before it queries.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;
using quateBex;

#endregion

namespace sellaRel.nPushpage.nContent
{
    [DataContract]
    public class cPoll : cBase
    {
        int  _PollID;
        int  _PollIndexID;
        int  _SortOrder;
        string  _Question;
        /// <summary>
        /// Nullable, so a poll row without a publish or expire date keeps null here instead of a
        /// default date.
        /// </summary>
        DateTime? _PublishDate;
        DateTime? _ExpireDate;

        #region Properties
	[DataMember]
        [DALColumn("poll_id")]
        public int PollID { 
			get {return _PollID;} 
			set {_PollID = value;} 
		} 
	[DataMember]
        [DALColumn("poll_index_id")]
        public int PollIndexID { 
			get {return _PollIndexID;} 
			set {_PollIndexID = value;} 
		} 
	[DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { 
			get {return _SortOrder;} 
			set {_SortOrder = value;} 
		} 
	[DataMember]
        [DALColumn("question")]
        public string Question { 
			get {return _Question;} 
			set {_Question = value;} 
		} 
	[DataMember]
        [DALColumn("publish_date")]
        public DateTime? PublishDate { 
			get {return _PublishDate;} 
			set {_PublishDate = value;} 
		} 
	[DataMember]
        [DALColumn("expire_date")]
        public DateTime? ExpireDate { 
			get {return _ExpireDate;} 
			set {_ExpireDate = value;} 
		} 
        #endregion


  public static List<cPoll> PushpagePollsGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate)
    {
        return cCBO.FillList<cPoll>(DbProviderFactory.GetDbProvider(SchoolID).PushpagePollsGet(CategoryID, StartDate, EndDate));
    }

    public static List<cPoll> PushpagePollsGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
    {
        return cCBO.FillList<cPoll>(DbProviderFactory.GetDbProvider(SchoolID).PushpagePollsGet(ContextLabelID, ContextValue, StartDate, EndDate));
    }

    /// <summary>
    /// Only the XML produced by ClickThru.GetDataXML reaches the provider. When that XML is null or
    /// empty no query runs and the method returns null, not an empty list, so callers must check
    /// for null.
    /// </summary>
    public static List<cPoll> PushpagePollsGet(int SchoolID, cClickThru ClickThru)
    {

        string cXml = ClickThru.GetDataXML();

        if (!String.IsNullOrEmpty(cXml))
        {
            return cCBO.FillList<cPoll>(DbProviderFactory.GetDbProvider(SchoolID).PushpagePollsGet(ClickThru.GetDataXML()));
        }
        return null;

    }
  #region Contructor

        public cPoll()
        { }

        #endregion
    }
    }
