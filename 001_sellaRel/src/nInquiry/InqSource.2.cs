/*
 * Loads a school's inquiry sources and saves an edited list back in one batch. InqSourceGet fills
 * InqSource objects from the school's data provider. ListUpdate logs the update, turns the whole
 * list into one XML string through GenerateSourceXml, and passes that string with the user id to
 * the provider's InqSourceListUpdate.
 */
using System;
using System.Collections.Generic;
using quateBex;
using sellaRel.nTools;
using sellaRel.nSite;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nDalInterfaces;

namespace sellaRel.nInquiry
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// Inquiry.InqSource generated from entity type.
    /// </summary>
    public class InqSource : BaseObj, IInqSource
	{
        #region Properties
		[DataMember]
		[DALColumn("pk")]
		public int?  InqSourceId {get; set;}
		[DataMember]
		[DALColumn("short_description")]
		public string InqSourceLabel {get; set;}
		[DALColumn("web_ind")]
		[DataMember]
		public int?  WebInd {get; set;}
		[DALColumn("sort_order")]
		[DataMember]
		public int?  SortOrder {get; set;}
		[DALColumn("lock_ind")]
		[DataMember]
		public int LockInd {get; set;}
		/// <summary>
		/// Unlike the fields above, DeleteInd has no DALColumn attribute; GenerateSourceXml writes
		/// it out as the Delete attribute.
		/// </summary>
		[DataMember]
		public int DeleteInd {get; set;}
		
		#endregion	        
        #region GetList Functions

        public static List<InqSource> InqSourceGet(int schoolId, int loggedInUserId)
        {
            List<InqSource> returningList = cCBO.FillList<InqSource>(DbProviderFactory.GetDbProvider(schoolId).InqSourceGet(null));
            return returningList;
        }

        #endregion

        public static void ListUpdate(int schoolId, int loggedInUserId, List<InqSource> sources)
        {
            // An empty list returns at once, before the log entry or any database call.
            if (sources.Count <= 0) return;
            cLogger.LogBLAction(schoolId, loggedInUserId, "InqSource.InqSourceListSave", clEnum.cEnum.ActionType.Update);     

            DbProviderFactory.GetDbProvider(schoolId).InqSourceListUpdate(GenerateSourceXml(sources), loggedInUserId);
        }

        private static string GenerateSourceXml(List<InqSource> sources)
        {
            XElement root = new XElement("SOURCES");
            foreach (InqSource source in sources)
			{
                XElement srcElm = new XElement("SOURCE");
                // Missing values leave their attribute out, so a new source with label "Fair", no
                // id, no web flag and DeleteInd 0 becomes <SOURCE SName="Fair" Delete="0" />.
                if (source.InqSourceId.HasValue)
                    srcElm.SetAttributeValue("SID", source.InqSourceId);
                srcElm.SetAttributeValue("SName", source.InqSourceLabel);
                if (source.WebInd.HasValue)
                    srcElm.SetAttributeValue("Web", source.WebInd);
                srcElm.SetAttributeValue("Delete", source.DeleteInd);
                root.Add(srcElm);
            }
            return root.ToString();
        }
	}
}
