/*
 * Holds one named argument of a click-through as a pair of strings, ArgRef and ArgValue.
 * PushpageClickThruOptionsGet returns all options for a template issue as one flat list, and
 * cClickThru.FindOption and UpdateOption find options by ArgRef.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
	[DataContract()]
	public class cClickThruOption : BaseObj
	{
		#region "Properties"
		private int _ClickThruID = 0;
		private int _ClickThruIndex = 0;
		private int _ContentRegionID = 0;
		private string _ArgRef;
		private string _ArgValue;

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

		/// <summary>
		/// cClickThru and cClickThruData read ContentRegionID from ti_cr_id, but this class reads
		/// it from content_region_id.
		/// </summary>
		[DALColumn("content_region_id")]
		[DataMember()]
		public int ContentRegionID {
			get { return _ContentRegionID; }
			set { _ContentRegionID = value; }
		}

		[DALColumn("arg_ref")]
		[DataMember()]
		public string ArgRef {
			get { return _ArgRef; }
			set { _ArgRef = value; }
		}

		[DALColumn("arg_value")]
		[DataMember()]
		public string ArgValue {
			get { return _ArgValue; }
			set { _ArgValue = value; }
		}
		#endregion

		#region "DB Calls"
		public static List<cClickThruOption> PushpageClickThruOptionsGet(int SchoolID, int TemplateIssueID)
		{
			IDataReader drClickThruOption = DbProviderFactory.GetDbProvider(SchoolID).PushpageClickThruOptionsGet(TemplateIssueID);
			return cCBO.FillList<cClickThruOption>(drClickThruOption);
		}
		#endregion
	}
}
