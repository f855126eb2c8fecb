/*
 * Holds one content entry of a click-through: the content item in ContentIndexID and its position
 * in ContentSort. PushpageClickThruDataGet returns all entries for a template issue as one flat
 * list. ClickThruID, ClickThruIndex and ContentRegionID link each entry to a cClickThru, whose
 * Data list and GetDataXML use these objects.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
	[DataContract()]
	public class cClickThruData : BaseObj
	{
		#region "Properties"
		private int _ClickThruID = 0;
		private int _ClickThruIndex = 0;
		private int _ContentRegionID = 0;
		private int _ContentIndexID = 0;
		private int _ContentSort = 0;

		[DALColumn("ti_cr_ct_id")]
		[DataMember()]
		public int ClickThruID {
			get { return _ClickThruID; }
			set { _ClickThruID = value; }
		}

		[DALColumn("click_thru_index")]
		[DataMember()]
		public int ClickThruIndex {
			get { return _ClickThruIndex; }
			set { _ClickThruIndex = value; }
		}

		[DALColumn("ti_cr_id")]
		[DataMember()]
		public int ContentRegionID {
			get { return _ContentRegionID; }
			set { _ContentRegionID = value; }
		}

		[DALColumn("content_id")]
		[DataMember()]
		public int ContentIndexID {
			get { return _ContentIndexID; }
			set { _ContentIndexID = value; }
		}

		/// <summary>
		/// cClickThru.GetNextClickThruDataSortOrder takes the largest of these plus one, and
		/// GetDataXML writes this value as sort_order.
		/// </summary>
		[DALColumn("click_thru_data_sort")]
		[DataMember()]
		public int ContentSort {
			get { return _ContentSort; }
			set { _ContentSort = value; }
		}
		#endregion

		#region "DB Calls"
		public static List<cClickThruData> PushpageClickThruDataGet(int SchoolID, int TemplateIssueID)
		{
			IDataReader drClickThruData = DbProviderFactory.GetDbProvider(SchoolID).PushpageClickThruDataGet(TemplateIssueID);
			return cCBO.FillList<cClickThruData>(drClickThruData);
		}
		#endregion
	}
}
